/*
 * Draws a floor section detail as three block definitions and passes them to the jig: a column
 * piece with a spacer block, a piece with beam sections at both ends of one block, and a piece
 * with one mirrored beam section. Both methods take the AutoCAD application object and fetch the
 * details interface from it. They read sizes from the database, palette and recipe, and scale
 * fixed offsets by the recipe's Factor. The first method adds side insulation set in by the pins
 * thickness and inserts a rotated floor block above the insulation. The second lays an unrotated
 * floor directly on the insulation. The jig's result becomes the recipe's return status.
 */
using System;
using System.Xml.XPath;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AEC.Interop.Details;
using Autodesk.AutoCAD.Interop;

using AutoCADEntity = Autodesk.AutoCAD.Interop.Common.AcadEntity;
using AutoCADBlock = Autodesk.AutoCAD.Interop.Common.AcadBlock;
using Autodesk.AutoCAD.Interop.Common;

public partial class AecDtlUK
{
    /// <summary>
    /// Fills three empty block definitions one after another; all three must be complete before the
    /// final jig call, which receives them as column piece, single-beam piece, two-beam piece.
    /// </summary>
    public static void AecDtlBeamBlockCFlrUKSection(Object acadObj)
    {
        try
        {
            // The host passes the application as a plain object, so a wrong type makes this cast
            // throw, and the exception leaves through the rethrowing catch.
            AcadApplication _acadApp = (Autodesk.AutoCAD.Interop.AcadApplication)acadObj;
            AecDtlApplication _aecApp = (AecDtlApplication)_acadApp.GetInterfaceObject(AecDetailsUK.AecDtlHelper.strInterfaceID);
            AutoCADBlock tmpDBlk1 = AecDetailsUK.AecDtlHelper.CreateEmptyBlockDef(_acadApp);
            AutoCADBlock tmpDBlk2 = AecDetailsUK.AecDtlHelper.CreateEmptyBlockDef(_acadApp);
            AutoCADBlock tmpDBlk3 = AecDetailsUK.AecDtlHelper.CreateEmptyBlockDef(_acadApp);
            // BLOCK_THICK is the height reference for everything below: DPC lines sit FlrRebate
            // above it, and insulation starts FlrDistBlk above it.
            double _Thick = _aecApp.Database.GetFieldValueDoubleUnitDep("BLOCK_THICK");
            double _Length = _aecApp.Database.GetFieldValueDoubleUnitDep("BLOCK_SIZE");
            double _PinsThk = _aecApp.Database.GetFieldValueDoubleUnitDep("PINS_THICK");
            bool _bHatchBlock = _aecApp.Palette.GetPropertyValueBool("doBlockHatch");
            bool _bHatchFloor = _aecApp.Palette.GetPropertyValueBool("doFloorHatch");
            // A non-numeric BeamType throws here. The catch below passes it on to the host
            // without setting ReturnStatus.
            int beamType = System.Convert.ToInt32(_aecApp.Palette.GetPropertyValueStr("BeamType"));
            double _FlrThick = _aecApp.Palette.GetPropertyValueDouble("FloorThick");
            double _InsThick = _aecApp.Palette.GetPropertyValueDouble("InsThick"); 
            double _ColGap = _aecApp.Palette.GetPropertyValueDouble("SpacerGap");
            double _ColProj = _aecApp.Palette.GetPropertyValueDouble("SpacerProj");
            double factor = _aecApp.Recipe.GetDataValueDoubleUnitDep("Values", "Factor");
            // Every fixed offset scales with the recipe factor; with factor 1 they are 5, 10, 15
            // and 49 (40.5 for beam type 0). A factor of 0 makes them all zero, and the bend line
            // of the DPC then has zero length.
            double FlrRebate = 5.0 * factor;
            double FlrDistBlk = 10.0 * factor;
            double fIns2 = 15.0 * factor;
            double BeamToCenter = 49.0 * factor;
            // Beam type 0 uses a shorter face-to-center distance; for example, factor 2 gives 81
            // instead of 98.
            if (beamType == 0)
                BeamToCenter = 40.5 * factor;

            double[] tmpPt = { 0.0, 0.0, 0.0 };

            /*
            **  Column Block
            */
            tmpPt[0] = _ColProj + _ColGap;
            // Column piece: the beam section sits just past the spacer, at x = ColProj + ColGap,
            // and the spacer block filling x from 0 to that point is inserted next.
            tmpDBlk1.InsertBlock(tmpPt,
                AecDetailsUK.AecDtlHelper.CreateBeamSection(_acadApp, beamType, _Thick).Name,
                1.0, 1.0, 1.0, 0);

            // tmpPt is shared by every insertion, so x has to go back to 0 before the spacer block
            // is placed at the origin.
            tmpPt[0] = 0.0;
            tmpDBlk1.InsertBlock(tmpPt,
                AecDetailsUK.AecDtlHelper.CreateBlock(_acadApp, _ColProj + _ColGap, _Thick, _bHatchBlock, "block", "blockinfill", true, true, true, true).Name,
                1.0, 1.0, 1.0, 0);

            /*
            **  DPC
            */

            double[] pt = tmpPt.Clone() as double[];
            pt[0] = tmpPt[0];
            pt[1] = tmpPt[1];
            pt[2] = tmpPt[2];

            // The DPC is four lines forming a raised step: along the spacer at Thick + FlrRebate,
            // a bend of FlrRebate both ways, across to BeamToCenter + ColProj + ColGap, then the
            // lower level back from the bend foot. Example with factor 1, ColProj 100, ColGap 10,
            // Thick 150 and beam type 1: (0,155)-(100,155), (100,155)-(105,160),
            // (105,160)-(159,160), (105,155)-(159,155).
            pt[1] = _Thick + FlrRebate;
            double[] pt2 = pt.Clone() as double[];
            pt2[0] = pt2[0] + _ColProj;

            AcadLine dpcLine = tmpDBlk1.AddLine(pt, pt2);
            _aecApp.Recipe.SetEntityProperties("dpc", dpcLine as AcadEntity);
            // pt is built from the end of the first line, so the bend line starts exactly where
            // the first line stops.
            pt = pt2.Clone() as double[];
            pt[0] = pt[0] + FlrRebate;
            pt[1] = pt[1] + FlrRebate;

            dpcLine = tmpDBlk1.AddLine(pt2, pt);
            _aecApp.Recipe.SetEntityProperties("dpc", dpcLine as AcadEntity);
            pt2 = pt.Clone() as double[];
            pt2[0] = BeamToCenter + _ColProj + _ColGap;

            dpcLine = tmpDBlk1.AddLine(pt, pt2);
            _aecApp.Recipe.SetEntityProperties("dpc", dpcLine as AcadEntity);
            // Lowering pt2 by FlrRebate keeps its x, so the lower line ends directly under the end
            // of the upper one.
            pt2[1] = pt2[1] - FlrRebate;
            pt = pt2.Clone() as double[];
            pt[0] = _ColProj + FlrRebate;

            dpcLine = tmpDBlk1.AddLine(pt, pt2);
            _aecApp.Recipe.SetEntityProperties("dpc", dpcLine as AcadEntity);

            /* 
            ** Insulation
            */

            pt[0] = _PinsThk + _ColProj;
            pt[1] = _Thick + FlrDistBlk;
            tmpDBlk1.InsertBlock(pt,
                AecDetailsUK.AecDtlHelper.CreateInsulation(_acadApp, _FlrThick + _InsThick - FlrDistBlk, _PinsThk, "insulation", "", false, false).Name,
                1.0, 1.0, 1.0,
                0);

            /*
            ** Insulation Side
            */
            tmpDBlk1.InsertBlock(pt,
                AecDetailsUK.AecDtlHelper.CreateInsulation(_acadApp, _ColGap + BeamToCenter - _PinsThk, _InsThick - fIns2, "insulation", "dpc", true, false).Name,
                1.0, 1.0, 1.0,
                -Math.PI / 2.0);

            /*
            ** Floor
            */

            pt[1] = _Thick + _InsThick + _FlrThick;
            tmpDBlk1.InsertBlock(pt,
                AecDetailsUK.AecDtlHelper.CreateBlock(_acadApp, _FlrThick, _ColGap + BeamToCenter - _PinsThk, _bHatchFloor, "floor", "concretefloor", true, false, true, true).Name,
                1.0, 1.0, 1.0,
                -Math.PI / 2.0);
 
            // Two-beam piece: a mirrored beam section (x scale -1) at BeamToCenter and an
            // unmirrored one at BeamToCenter + Length, with the block of width Length starting at
            // BeamToCenter. The overall span is Length + 2 × BeamToCenter; for example, 440 + 98 =
            // 538.
            tmpPt[0] = BeamToCenter;
            tmpDBlk2.InsertBlock(tmpPt,
                AecDetailsUK.AecDtlHelper.CreateBeamSection(_acadApp, beamType, _Thick).Name,
                -1.0, 1.0, 1.0, 0);

            /*
            **  Right Block
            */
            tmpPt[0] = BeamToCenter + _Length;
            tmpDBlk2.InsertBlock(tmpPt,
            AecDetailsUK.AecDtlHelper.CreateBeamSection(_acadApp, beamType, _Thick).Name,
                1.0, 1.0, 1.0,
                0);

            tmpPt[0] = BeamToCenter;
            tmpDBlk2.InsertBlock(tmpPt,
                AecDetailsUK.AecDtlHelper.CreateBlock(_acadApp, _Length, _Thick, _bHatchBlock, "block", "blockinfill", true, true, true, true).Name,
                1.0, 1.0, 1.0,
                0);

           /*
            ** DPC
            */
            pt[0] = 0.0;
            pt[1] = _Thick + FlrRebate;
            pt2 = pt.Clone() as double[];
            pt2[0] = _Length + BeamToCenter * 2;
            dpcLine = tmpDBlk2.AddLine(pt, pt2);
            _aecApp.Recipe.SetEntityProperties("dpc", dpcLine as AcadEntity);

            // Insulation and floor use the same heights and rotation as in the column piece, but
            // they start at x 0 and cover the full span.
            pt[1] = _Thick + FlrDistBlk;
            tmpDBlk2.InsertBlock(pt,
                AecDetailsUK.AecDtlHelper.CreateInsulation(_acadApp, _Length + BeamToCenter * 2, _InsThick - fIns2, "insulation", "dpc", true, false).Name,
                1.0, 1.0, 1.0,
                -Math.PI / 2.0);

            /*
            ** Floor
            */

            pt[1] = _Thick + _InsThick + _FlrThick;
            tmpDBlk2.InsertBlock(pt,
                AecDetailsUK.AecDtlHelper.CreateBlock(_acadApp, _FlrThick, _Length + BeamToCenter * 2, _bHatchFloor, "floor", "concretefloor", true, false, true, false).Name,
                1.0, 1.0, 1.0,
                -Math.PI / 2.0);


            /*
            **  Left Block
            */
 
            tmpPt[0] = BeamToCenter;
            // Single-beam piece: only the mirrored section at BeamToCenter, so its DPC, insulation
            // and floor span Length + BeamToCenter, one BeamToCenter shorter than in the two-beam
            // piece.
            tmpDBlk3.InsertBlock(tmpPt,
                AecDetailsUK.AecDtlHelper.CreateBeamSection(_acadApp, beamType, _Thick).Name,
                -1.0, 1.0, 1.0, 0);

            // tmpPt still has x = BeamToCenter from the insertion above, so the block starts at
            // the mirrored beam section's insertion point.
            tmpDBlk3.InsertBlock(tmpPt,
                AecDetailsUK.AecDtlHelper.CreateBlock(_acadApp, _Length, _Thick, _bHatchBlock, "block", "blockinfill", true, true, true, true).Name,
                1.0, 1.0, 1.0,
                0);

           /*
            ** DPC
            */
            pt[0] = 0.0;
            pt[1] = _Thick + FlrRebate;
            pt2 = pt.Clone() as double[];
            pt2[0] = _Length + BeamToCenter;
            dpcLine = tmpDBlk3.AddLine(pt, pt2);
            _aecApp.Recipe.SetEntityProperties("dpc", dpcLine as AcadEntity);

            pt[1] = _Thick + FlrDistBlk;
            tmpDBlk3.InsertBlock(pt,
                AecDetailsUK.AecDtlHelper.CreateInsulation(_acadApp, _Length + BeamToCenter, _InsThick - fIns2, "insulation", "dpc", true, false).Name,
                1.0, 1.0, 1.0,
                -Math.PI / 2.0);

            /*
            ** Floor
            */

            pt[1] = _Thick + _InsThick + _FlrThick;
            tmpDBlk3.InsertBlock(pt,
                AecDetailsUK.AecDtlHelper.CreateBlock(_acadApp, _FlrThick, _Length + BeamToCenter, _bHatchFloor, "floor", "concretefloor", true, false, true, false).Name,
                1.0, 1.0, 1.0,
                -Math.PI / 2.0);


            /*
            **  Return
            */

            _aecApp.Recipe.ReturnStatus = _aecApp.Jig.BookendsBlock(tmpDBlk1, tmpDBlk3, tmpDBlk2);
        }
        catch { throw; }

    }
 
    /// <summary>
    /// A variant without pins thickness or floor hatch: the insulation starts at the spacer face
    /// and the floor is laid unrotated on the insulation. The column piece and its four-line DPC
    /// are built as in the method above.
    /// </summary>
    public static void AecDtlBeamBlockTFlrUKSection(Object acadObj)
    {
        try
        {
            AcadApplication _acadApp = (Autodesk.AutoCAD.Interop.AcadApplication)acadObj;
            AecDtlApplication _aecApp = (AecDtlApplication)_acadApp.GetInterfaceObject(AecDetailsUK.AecDtlHelper.strInterfaceID);
            double[] tmpPt = { 0.0, 0.0, 0.0 };
            AutoCADBlock tmpDBlk1 = AecDetailsUK.AecDtlHelper.CreateEmptyBlockDef(_acadApp);
            AutoCADBlock tmpDBlk2 = AecDetailsUK.AecDtlHelper.CreateEmptyBlockDef(_acadApp);
            AutoCADBlock tmpDBlk3 = AecDetailsUK.AecDtlHelper.CreateEmptyBlockDef(_acadApp);
            double _Thick = _aecApp.Database.GetFieldValueDoubleUnitDep("BLOCK_THICK");
            double _Length = _aecApp.Database.GetFieldValueDoubleUnitDep("BLOCK_SIZE");
            bool _bHatchBlock = _aecApp.Palette.GetPropertyValueBool("doBlockHatch");
            int beamType = System.Convert.ToInt32(_aecApp.Palette.GetPropertyValueStr("BeamType"));
            double _FlrThick = _aecApp.Palette.GetPropertyValueDouble("FloorThick");
            double _InsThick = _aecApp.Palette.GetPropertyValueDouble("InsThick"); 
            double _ColGap = _aecApp.Palette.GetPropertyValueDouble("SpacerGap");
            double _ColProj = _aecApp.Palette.GetPropertyValueDouble("SpacerProj");
            double factor = _aecApp.Recipe.GetDataValueDoubleUnitDep("Values", "Factor");
            double FlrRebate = 5.0 * factor;
            double FlrDistBlk = 10.0 * factor;
            double fIns2 = 15.0 * factor;
            double BeamToCenter = 49.0 * factor;

            if (beamType == 0)
                BeamToCenter = 40.5 * factor;

            // dpcLine is declared up front and reassigned for every DPC line in all three pieces.
            AcadLine dpcLine = null;

            /*
            **  Column Block
            */

            tmpPt[0] = _ColProj + _ColGap;
            tmpDBlk1.InsertBlock(tmpPt,
                AecDetailsUK.AecDtlHelper.CreateBeamSection(_acadApp, beamType, _Thick).Name,
                1.0, 1.0, 1.0, 0);

            tmpPt[0] = 0.0;
            tmpDBlk1.InsertBlock(tmpPt,
                AecDetailsUK.AecDtlHelper.CreateBlock(_acadApp, _ColProj + _ColGap, _Thick, _bHatchBlock, "block", "blockinfill", true, true, true, true).Name,
                1.0, 1.0, 1.0, 0);

            /*
            **  DPC
            */

            double[] pt = tmpPt.Clone() as double[];
            pt[1] = _Thick + FlrRebate;
            double[] pt2 = pt.Clone() as double[];
            pt2[0] = pt2[0] + _ColProj;
            dpcLine = tmpDBlk1.AddLine(pt, pt2);
            _aecApp.Recipe.SetEntityProperties("dpc", dpcLine as AcadEntity);
            pt = pt2.Clone() as double[];
            pt[0] = pt[0] + FlrRebate;
            pt[1] = pt[1] + FlrRebate;

            dpcLine = tmpDBlk1.AddLine(pt2, pt);
            _aecApp.Recipe.SetEntityProperties("dpc", dpcLine as AcadEntity);
            pt2 = pt.Clone() as double[];
            pt2[0] = BeamToCenter + _ColProj + _ColGap;

            dpcLine = tmpDBlk1.AddLine(pt, pt2);
            _aecApp.Recipe.SetEntityProperties("dpc", dpcLine as AcadEntity);
            pt2[1] = pt2[1] - FlrRebate;
            pt = pt2.Clone() as double[];
            pt[0] = _ColProj + FlrRebate;

            dpcLine = tmpDBlk1.AddLine(pt, pt2);
            _aecApp.Recipe.SetEntityProperties("dpc", dpcLine as AcadEntity);


            /*
            ** Insulation
            */

            pt[0] = _ColProj;
            pt[1] = _Thick + FlrDistBlk;
            tmpDBlk1.InsertBlock(pt,
                AecDetailsUK.AecDtlHelper.CreateInsulation(_acadApp, _ColGap + BeamToCenter, _InsThick - FlrDistBlk, "insulation", "", false, false).Name,
                1.0, 1.0, 1.0,
                -Math.PI / 2.0);

            /*
            ** Floor
            */

            pt[1] = pt[1] + _InsThick - FlrDistBlk;
            tmpDBlk1.InsertBlock(pt,
                AecDetailsUK.AecDtlHelper.CreateBlock(_acadApp, _ColGap + (BeamToCenter), _FlrThick, false, "floor", "", true, true, false, true).Name,
                1.0, 1.0, 1.0, 0);

            // Two-beam piece, as in the first method: mirrored section at BeamToCenter, plain
            // section at BeamToCenter + Length, and the block starting at BeamToCenter.
            tmpPt[0] = BeamToCenter;
            tmpDBlk2.InsertBlock(tmpPt,
                        AecDetailsUK.AecDtlHelper.CreateBeamSection(_acadApp, beamType, _Thick).Name,
                        -1.0, 1.0, 1.0, 0);
            tmpPt[0] = BeamToCenter + _Length;
            tmpDBlk2.InsertBlock(tmpPt,
                AecDetailsUK.AecDtlHelper.CreateBeamSection(_acadApp, beamType, _Thick).Name,
                1.0, 1.0, 1.0,
                0);

            tmpPt[0] = BeamToCenter;
            tmpDBlk2.InsertBlock(tmpPt,
                AecDetailsUK.AecDtlHelper.CreateBlock(_acadApp, _Length, _Thick, _bHatchBlock, "block", "blockinfill", true, true, true, true).Name,
                1.0, 1.0, 1.0,
                0);
            /*
            **  DPC
            */

            tmpPt[0] = 0.0;
            // tmpPt's x was cleared just before this clone, so pt starts at x 0 for the full-span
            // DPC line.
            pt = tmpPt.Clone() as double[];
            pt[0] = 0.0;
            pt[1] = _Thick + FlrRebate;
            pt2 = pt.Clone() as double[];
            pt2[0] = _Length + BeamToCenter * 2;
            dpcLine = tmpDBlk2.AddLine(pt, pt2);
            _aecApp.Recipe.SetEntityProperties("dpc", dpcLine as AcadEntity);

            /*
            ** Insulation
            */

            pt[0] = 0.0;
            pt[1] = _Thick + FlrDistBlk;
            tmpDBlk2.InsertBlock(pt,
                AecDetailsUK.AecDtlHelper.CreateInsulation(_acadApp, _Length + BeamToCenter * 2, _InsThick - FlrDistBlk, "insulation", "", false, false).Name,
                1.0, 1.0, 1.0,
            -Math.PI / 2.0);

           /*
            ** Floor
            */
            pt[1] = pt[1] + _InsThick - FlrDistBlk;
            // The same height step as in the column piece, with the floor spanning Length + 2 ×
            // BeamToCenter.
            tmpDBlk2.InsertBlock(pt,
                AecDetailsUK.AecDtlHelper.CreateBlock(_acadApp, _Length + (BeamToCenter) * 2, _FlrThick, false, "floor", "", false, true, false, true).Name,
                1.0, 1.0, 1.0, 0);

            // Single-beam piece: the mirrored section and the block both go at BeamToCenter, and
            // its DPC, insulation and floor span Length + BeamToCenter.
            tmpPt[0] = BeamToCenter;

            tmpDBlk3.InsertBlock(tmpPt,
                AecDetailsUK.AecDtlHelper.CreateBeamSection(_acadApp, beamType, _Thick).Name,
                -1.0, 1.0, 1.0, 0);

            tmpDBlk3.InsertBlock(tmpPt,
                AecDetailsUK.AecDtlHelper.CreateBlock(_acadApp, _Length, _Thick, _bHatchBlock, "block", "blockinfill", true, true, true, true).Name,
                1.0, 1.0, 1.0,
                0);


            /*
            **  DPC
            */

            tmpPt[0] = 0.0;
            pt[0] = 0.0;
            pt[1] = _Thick + FlrRebate;
            pt2 = pt.Clone() as double[];
            pt2[0] = _Length + BeamToCenter;
            dpcLine = tmpDBlk3.AddLine(pt, pt2);
            _aecApp.Recipe.SetEntityProperties("dpc", dpcLine as AcadEntity);

            /*
            ** Insulation
            */

            pt[0] = 0.0;
            pt[1] = _Thick + FlrDistBlk;
            tmpDBlk3.InsertBlock(pt,
                AecDetailsUK.AecDtlHelper.CreateInsulation(_acadApp, _Length + BeamToCenter, _InsThick - FlrDistBlk, "insulation", "", false, false).Name,
                1.0, 1.0, 1.0,
                -Math.PI / 2.0);

           /*
            ** Floor
            */
            pt[1] = pt[1] + _InsThick - FlrDistBlk;
            tmpDBlk3.InsertBlock(pt,
                AecDetailsUK.AecDtlHelper.CreateBlock(_acadApp, _Length + (BeamToCenter), _FlrThick, false, "floor", "", false, true, false, true).Name,
                1.0, 1.0, 1.0, 0);


            /* 
            **  Return
            */

            _aecApp.Recipe.ReturnStatus = _aecApp.Jig.BookendsBlock(tmpDBlk1, tmpDBlk3, tmpDBlk2);
        }
        catch { throw; }

    }
}
