/*
 * Builds three block definitions of a wall section from database dimensions and palette switches,
 * then passes them to the bookends jig: a brick leaf, a cavity, and a timber stud with optional
 * plywood, dry lining and insulation. Every part is placed by cloning the zero origin into baseP1
 * and shifting it. x runs from the brick face through brickThick and cavityThick to the stud, and
 * y runs upward from the mortar bed. One course is height + jointThick tall. The third block
 * stacks noStudsTop courses and scales the stud, lining and insulation lengths by that count.
 */
using System;
using Autodesk.AEC.Interop.Details;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
namespace AecDetailsUK
{
	public partial class AecDtlUK
	{
		
		/// <summary>
		/// Builds three variants of a brick and timber-frame wall section and hands them to the
		/// bookends jig. All three share one origin at the bottom-left of the mortar bed, so their
		/// layers line up when placed together. Any COM failure is passed on to the host and
		/// ReturnStatus is left unset.
		/// </summary>
		public static void AecDtlBrickTimberSection(
			object acadObj)
		{
			try
			{
				AcadApplication acadApplication = (AcadApplication)acadObj;
				// Both casts throw if the object is of another type, and the rethrowing catch
				// passes that failure on to the caller.
				AecDtlApplication aecDtlApplication = (AecDtlApplication)acadApplication.GetInterfaceObject(AecDtlHelper.strInterfaceID);

				double[] point = new double[3]
				{
					0,0,0
				};

				// Each part below is added as a block reference inside one of these three
				// definitions, at scale 1 and rotation 0.
				AcadBlock brkBlock = AecDtlHelper.CreateEmptyBlockDef(acadApplication);
				AcadBlock brkBlockFace = AecDtlHelper.CreateEmptyBlockDef(acadApplication);
				AcadBlock brkBlockSimpleFace = AecDtlHelper.CreateEmptyBlockDef(acadApplication);
				// The sizes here come from the database record and are unit dependent, while the
				// on/off switches and the cavity, stud, plywood and dry lining sizes come from the
				// palette.
				double jointThick = aecDtlApplication.Database.GetFieldValueDoubleUnitDep(
					"JOINT");
				double height = aecDtlApplication.Database.GetFieldValueDoubleUnitDep(
					"HEIGHT");
				double brickThick = aecDtlApplication.Database.GetFieldValueDoubleUnitDep(
					"BRICK_THICK");
				double timberThick = aecDtlApplication.Database.GetFieldValueDoubleUnitDep(
					"STUD_THICK");
				bool brickHatch = aecDtlApplication.Palette.GetPropertyValueBool(
					"doBrickHatch");
				bool showInsulation = aecDtlApplication.Palette.GetPropertyValueBool(
					"showInsulation");
				double cavityThick = aecDtlApplication.Palette.GetPropertyValueDoubleUnitDep(
					"CavityThick");
				double studSize = aecDtlApplication.Palette.GetPropertyValueDoubleUnitDep(
					"StudSize");
				// NoStudsTop comes as a string. Convert.ToInt32 throws on non-numeric text, and
				// the catch below passes it on, ending the recipe with nothing drawn.
				int noStudsTop = Convert.ToInt32(
					aecDtlApplication.Palette.GetPropertyValueStr("NoStudsTop"));
				bool showPlywood = aecDtlApplication.Palette.GetPropertyValueBool(
					"showPlywood");
				bool showDry = aecDtlApplication.Palette.GetPropertyValueBool(
					"showDry");
				double plywoodThick = aecDtlApplication.Palette.GetPropertyValueDoubleUnitDep(
					"PlywoodThick");
				double dryThick = aecDtlApplication.Palette.GetPropertyValueDoubleUnitDep(
					"DryThick");


				// Cloning leaves point at the origin, so each group of placements restarts from
				// 0,0,0 instead of inheriting earlier shifts.
				double[] baseP1 = (point.Clone()) as double[];
				brkBlock.InsertBlock(baseP1, (AecDtlHelper.CreateMortar(acadApplication, brickThick, jointThick)).Name,
					1, 1, 1, 0);
				// The brick sits on top of the mortar bed, which is jointThick deep.
				baseP1[1] = jointThick;
				brkBlock.InsertBlock(baseP1, AecDtlHelper.CreateBlock(acadApplication,
					brickThick, height, brickHatch, "block", "infill",
					true, true, true, true).Name,
					1, 1, 1, 0);
        
				baseP1 = (point.Clone()) as double[];
				// The stud's cavity-side face is at brickThick + cavityThick; for example, 102.5 +
				// 50 gives 152.5.
				baseP1[0] = baseP1[0] + brickThick + cavityThick;
				baseP1[1] = studSize;
				brkBlock.InsertBlock(baseP1, AecDtlHelper.CreateTimberSection(acadApplication,
					timberThick, studSize, "stud").Name,
					1, 1, 1, 0);
        
				baseP1 = (point.Clone()) as double[];
				baseP1[0] = baseP1[0] + brickThick + cavityThick;
				baseP1[1] = studSize;
				// The stud block starts at studSize and is height + jointThick - studSize long, so
				// its top meets the top of the course. With height 65, joint 10 and stud 50, it is
				// 25 long and runs from 50 to 75.
				brkBlock.InsertBlock(baseP1, AecDtlHelper.CreateBlock(acadApplication,
					timberThick, height + jointThick - studSize, false, "stud", "",
					true, false, true, false).Name,
					1, 1, 1, 0);

				baseP1 = (point.Clone()) as double[];
				// The plywood is placed plywoodThick to the cavity side of the stud and runs the
				// full course height from y 0.
				baseP1[0] = baseP1[0] + brickThick + cavityThick - plywoodThick;
				if(showPlywood)
				{
					brkBlock.InsertBlock(baseP1, AecDtlHelper.CreateBlock(acadApplication,
						plywoodThick, height + jointThick, false, "stud", "",
						true, false, false, true).Name,
						1, 1, 1, 0);
				}
        
				// This shift runs whether or not plywood is shown, which puts x at the stud's
				// inner face, brickThick + cavityThick + timberThick, for the dry lining.
				baseP1[0] = baseP1[0] + plywoodThick + timberThick;
				if(showDry)
				{
					brkBlock.InsertBlock(baseP1, AecDtlHelper.CreateBlock(acadApplication,
						dryThick, height + jointThick, false, "stud", "",
						false, false, true, true).Name,
						1, 1, 1, 0);
				}

				baseP1 = (point.Clone()) as double[];
				// The insulation starts at the stud's inner face and at studSize, with the same
				// length as the stud block.
				baseP1[0] = baseP1[0] + brickThick + cavityThick + timberThick;
				baseP1[1] = studSize;
				if(showInsulation)
				{
					brkBlock.InsertBlock(baseP1, AecDtlHelper.CreateInsulation(
						acadApplication,
						height + jointThick - studSize, timberThick, "insulation", "",
						false, false).Name,
						1, 1, 1, 0);
				}

				baseP1 = (point.Clone()) as double[];
				// The second block repeats the same brick course but draws the stud from y 0 over
				// the full height + jointThick, with no timber section.
				brkBlockFace.InsertBlock(baseP1, (AecDtlHelper.CreateMortar(acadApplication, brickThick, jointThick)).Name,
					1, 1, 1, 0);
				baseP1[1] = jointThick;
				brkBlockFace.InsertBlock(baseP1, AecDtlHelper.CreateBlock(acadApplication,
					brickThick, height, brickHatch, "block", "infill",
					true, true, true, true).Name,
					1, 1, 1, 0);
        
				baseP1 = (point.Clone()) as double[];
				baseP1[0] = baseP1[0] + brickThick + cavityThick;
				brkBlockFace.InsertBlock(baseP1, AecDtlHelper.CreateBlock(acadApplication,
					timberThick, height + jointThick, false, "stud", "",
					true, false, true, false).Name,
					1, 1, 1, 0);
        
				baseP1[0] = baseP1[0] - plywoodThick;
				if(showPlywood)
				{
					// In this block the plywood is given a width of 0 rather than plywoodThick.
					brkBlockFace.InsertBlock(baseP1, AecDtlHelper.CreateBlock(acadApplication,
						0, height + jointThick, false, "stud", "",
						true, false, false, false).Name,
						1, 1, 1, 0);
				}
        
				baseP1[0] = baseP1[0] + plywoodThick + timberThick;
				if(showDry)
				{
					brkBlockFace.InsertBlock(baseP1, AecDtlHelper.CreateBlock(acadApplication,
						dryThick, height + jointThick, false, "stud", "",
						false, false, true, false).Name,
						1, 1, 1, 0);

				}

				baseP1 = (point.Clone()) as double[];
				baseP1[0] = baseP1[0] + brickThick + cavityThick + timberThick;
				if(showInsulation)
				{
					// The insulation in this block starts at y 0 and spans the full course height.
					brkBlockFace.InsertBlock(baseP1, AecDtlHelper.CreateInsulation(
						acadApplication,
						height + jointThick, timberThick, "insulation", "",
						false, false).Name,
						1, 1, 1, 0);
				}

				baseP1 = (point.Clone()) as double[];
				// The third block begins with the same single course, and the loop adds noStudsTop
				// - 1 more, so a noStudsTop of 0 or 1 both leave one course.
				brkBlockSimpleFace.InsertBlock(baseP1, (AecDtlHelper.CreateMortar(acadApplication, brickThick, jointThick)).Name,
					1, 1, 1, 0);
				baseP1[1] = jointThick;
				brkBlockSimpleFace.InsertBlock(baseP1, AecDtlHelper.CreateBlock(acadApplication,
					brickThick, height, brickHatch, "block", "infill",
					true, true, true, true).Name,
					1, 1, 1, 0);
				// Each further course of the stack places a mortar bed and brick one course
				// higher.
				for(int n = 1; n < noStudsTop; n++)
				{
					// Course n's mortar bed starts at n * (height + jointThick). With height 65
					// and joint 10, the beds are at 75 and 150 and the bricks at 85 and 160.
					baseP1[1] = baseP1[1] + height;
					brkBlockSimpleFace.InsertBlock(baseP1, (AecDtlHelper.CreateMortar(
						acadApplication, brickThick, jointThick)).Name,
						1, 1, 1, 0);
					baseP1[1] = baseP1[1] + jointThick;
					brkBlockSimpleFace.InsertBlock(baseP1, AecDtlHelper.CreateBlock(acadApplication,
						brickThick, height, brickHatch, "block", "infill",
						true, true, true, true).Name,
						1, 1, 1, 0);
				}
        
				baseP1 = (point.Clone()) as double[];
				baseP1[0] = baseP1[0] + brickThick + cavityThick;
				// The first timber section goes at the top of the stack. For example, 75 * 3 =
				// 225, and the later sections step down by studSize to 175 and 125.
				baseP1[1] = (height + jointThick) * noStudsTop;
				// With noStudsTop at 0 or less, no section is drawn and the loop below also does
				// nothing.
				if(noStudsTop > 0)
				{
					brkBlockSimpleFace.InsertBlock(baseP1, AecDtlHelper.CreateTimberSection(
						acadApplication, timberThick, studSize, "stud").Name,
						1, 1, 1, 0);
				}
				for(int n = 1; n < noStudsTop; n++)
				{
					// Each further stud section sits directly below the last, building up the top
					// plate.
					baseP1[1] = baseP1[1] - studSize;
					brkBlockSimpleFace.InsertBlock(baseP1, AecDtlHelper.CreateTimberSection(
						acadApplication, timberThick, studSize, "stud").Name,
						1, 1, 1, 0);
				}
        
				baseP1 = (point.Clone()) as double[];
				baseP1[0] = baseP1[0] + brickThick + cavityThick;
				// The stud length scales with the course count: (65 + 10 - 50) * 3 = 75. With
				// noStudsTop at 0 the length is zero.
				brkBlockSimpleFace.InsertBlock(baseP1, AecDtlHelper.CreateBlock(acadApplication,
					timberThick, (height + jointThick - studSize) * noStudsTop, false, "stud", "",
					true, false, true, false).Name,
					1, 1, 1, 0);
        
				// The plywood again sits plywoodThick to the cavity side of the stud, and in this
				// block it spans the whole stack, (height + jointThick) * noStudsTop.
				baseP1[0] = baseP1[0] - plywoodThick;
				if(showPlywood)
				{
					brkBlockSimpleFace.InsertBlock(baseP1, AecDtlHelper.CreateBlock(acadApplication,
						plywoodThick, (height + jointThick) * noStudsTop, false, "stud", "",
						true, true, false, false).Name,
						1, 1, 1, 0);
				}
        
				// As before, this shift runs regardless of showPlywood and lands on the stud's
				// inner face for the dry lining.
				baseP1[0] = baseP1[0] + plywoodThick + timberThick;
				if(showDry)
				{
					brkBlockSimpleFace.InsertBlock(baseP1, AecDtlHelper.CreateBlock(acadApplication,
						dryThick, (height + jointThick) * noStudsTop, false, "stud", "",
						false, true, true, false).Name,
						1, 1, 1, 0);

				}

				baseP1 = (point.Clone()) as double[];
				baseP1[0] = baseP1[0] + brickThick + cavityThick + timberThick;
				if(showInsulation)
				{
					// The insulation length matches the stacked stud block.
					brkBlockSimpleFace.InsertBlock(baseP1, AecDtlHelper.CreateInsulation(
						acadApplication,
						(height + jointThick - studSize) * noStudsTop, timberThick, "insulation", "",
						false, false).Name,
						1, 1, 1, 0);
				}

				// The blocks go to the jig as section, stacked face, then single-course face,
				// which is not the order they were built in. The jig's result becomes the recipe's
				// return status.
				aecDtlApplication.Recipe.ReturnStatus = aecDtlApplication.Jig.BookendsBlock(brkBlock, brkBlockSimpleFace, brkBlockFace);
			}
			catch { throw; }
		}
	}
}
