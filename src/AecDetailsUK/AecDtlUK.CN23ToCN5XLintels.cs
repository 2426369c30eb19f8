/*
 * Draws 2D cross-sections of steel lintel profiles into a new block and stamps that block into the
 * drawing. Each method follows the same path. It casts the passed object to the AutoCAD
 * application and gets the details application from it. It reads unit-dependent sizes from the
 * details database, and sometimes from the recipe's "boundary" data. It then draws one face of
 * each steel leaf as a polyline, rounds chosen corners with bulges, offsets the polyline by the
 * plate thickness to get the other face, and caps the two open ends with lines. Any exception is
 * rethrown to the caller.
 */
using System;
using A = Autodesk.AutoCAD.Interop;
using AD = Autodesk.AEC.Interop.Details;
using AC = Autodesk.AutoCAD.Interop.Common;
namespace AecDetailsUK
{
    public partial class AecDtlUK
    {
        /// <summary>
        /// Draws two separate parts. The main profile has a sloping middle run between two curved
        /// bends, and its thickness is f. The stand back profile has its own thickness, base_thick.
        /// </summary>
        public static void AecDtlRcpSteelCN23LintelSection(Object acadObj)
        {
            try
            {
                A.AcadApplication appObj = (A.AcadApplication)acadObj;
                // The details application supplies the catalogue Database, the Recipe data and the
                // Jig that each method uses.
                AD.AecDtlApplication aecApp = (AD.AecDtlApplication)appObj.GetInterfaceObject(AecDtlHelper.strInterfaceID);
                double[] dPtOrg = new double[] { 0, 0, 0 };
                // Every polyline and line below is added to this block, and the finished block is
                // what gets stamped at the end.
                AC.AcadBlock blk = AecDtlHelper.CreateEmptyBlockDef(appObj);

                // -------------------- GET DATA --------------------
                double h = aecApp.Database.GetFieldValueDoubleUnitDep("HEIGHT");
                double a = aecApp.Database.GetFieldValueDoubleUnitDep("CAT_A");
                double b = aecApp.Database.GetFieldValueDoubleUnitDep("CAT_B");
                double c = aecApp.Database.GetFieldValueDoubleUnitDep("CAT_C");
                double d = aecApp.Database.GetFieldValueDoubleUnitDep("CAT_D");
                double e = aecApp.Database.GetFieldValueDoubleUnitDep("CAT_E");
                double f = aecApp.Database.GetFieldValueDoubleUnitDep("CAT_F");
                double g = aecApp.Database.GetFieldValueDoubleUnitDep("CAT_G");
                // These two sizes come from the recipe's "boundary" data, not from catalogue
                // fields.
                double toplip = aecApp.Recipe.GetDataValueDoubleUnitDep("boundary", "TopLip");
                double base_thick = aecApp.Recipe.GetDataValueDoubleUnitDep("boundary", "BaseThick");

                // -------------------- DRAWING --------------------
                // MAIN 2D SECTION
                double s0 = -(d + c);
                double t0 = -e;
                double[] pt1 = new double[] { s0 + d + c, t0 + e + f * 0.75, 0 };
                // pt1 is (0, 0.75f) and pt3 is (b - base_thick - 1.75f, h - base_thick - f - a -
                // toplip). The line between them sets the slope of the middle run.
                double[] pt3 = new double[] { s0 + d + c + b - base_thick - f * 1.75, t0 + e + h - base_thick - f - a - toplip, 0 };
                double lip_L = f * 0.75;
                double lip_H = f * 0.75;
                double ang = AecDtlHelper.CDLAngle(pt1, pt3);
                // bang is the pt1-to-pt3 direction turned by -90°. Shifting both pt1 and pt3 by
                // 0.75f along it gives pt2 and pt4, so pt2→pt4 runs parallel to pt1→pt3.
                double bang = -90 * AecDtlHelper.DegToRad + ang;

                // points dividing top lip line
                double[] pt2 = AecDtlHelper.CDLPolar(pt1, bang, lip_L);
                double[] pt1top = AecDtlHelper.CDLPolar(pt1, 270 * AecDtlHelper.DegToRad, lip_H);
                double[] pt4 = AecDtlHelper.CDLPolar(pt3, bang, lip_L);
                double[] pt3top = AecDtlHelper.CDLPolar(pt3, 90 * AecDtlHelper.DegToRad, lip_H);

                // bulges
                bang = Math.Abs(270 * AecDtlHelper.DegToRad - AecDtlHelper.CDLAngle(pt1, pt2));
                double ang2 = 360 * AecDtlHelper.DegToRad - AecDtlHelper.CDLAngle(pt3, pt4);

                // There are seven vertices, so segment 2 is pt12→pt2, segment 3 is the sloping run
                // pt2→pt4, segment 4 is pt4→pt44, and the last segment rises straight up by a from
                // pt44 to pt42.
                double[] terapoints = new double[] { s0, t0, 0,                                                   // pt0
                                             s0 + d, t0 + e, 0,                                           // pt11
                                             s0 + d + c, t0 + e, 0,                                       // pt12
                                             pt2[0], pt2[1], 0,                                          // pt21
                                             pt4[0], pt4[1], 0,                                          // pt31
                                             s0 + d + c + b - base_thick - f,                              // pt44
                                             t0 + e + h - base_thick - f - toplip - a,                       // pt43
                                             0,
                                             s0 + d + c + b - base_thick - f,                              // pt42
                                             t0 + e + h - base_thick - f - toplip,                           // pt41
                                             0            
                                              };
                AC.AcadPolyline poly = blk.AddPolyline(terapoints);
                // A bulge index names the segment that starts at that vertex. A bulge of tan(θ/4)
                // makes that segment an arc with included angle θ.
                poly.SetBulge(2, Math.Tan(bang * 0.25));
                poly.SetBulge(4, Math.Tan(ang2 * 0.25));
                // Offsetting by the thickness f gives the second face of the plate. The first
                // entry of the returned array is used as that face.
                object[] terapolys = poly.Offset(f) as object[];
                AC.AcadPolyline polyoffset = terapolys[0] as AC.AcadPolyline;
                // These lines close the plate at its two open ends. The vertex count is
                // Coordinates.Length / 3, because each vertex holds x, y and z. For seven vertices
                // that is 21 / 3 - 1 = index 6.
                blk.AddLine(poly.get_Coordinate(0), polyoffset.get_Coordinate(0));
                blk.AddLine(poly.get_Coordinate(((double[])poly.Coordinates).Length / 3 - 1), polyoffset.get_Coordinate(((double[])polyoffset.Coordinates).Length / 3 - 1));

                // STAND BACK
                terapoints = new double[] { s0 + d + g, t0 + e - f,  0,                                          // pt22
                                               s0 + d + c + b - base_thick * 1.75,  t0 + e - f, 0,                                   // pt32
                                               s0 + d + c + b - base_thick,  t0 + e - f + base_thick * 0.75, 0,                             // pt33
                                               s0 + d + c + b - base_thick,  t0 + e - f + h,  0   };                             // pt34
                                               
                poly = blk.AddPolyline(terapoints);
                // tan(22.5°) equals tan(90°/4), so segment 1 becomes a quarter arc. Its chord is
                // 0.75·base_thick across and 0.75·base_thick up, which gives a radius of
                // 0.75·base_thick.
                poly.SetBulge(1, Math.Tan(90 * AecDtlHelper.DegToRad * 0.25));
                // The stand back is offset by its own thickness, base_thick, and its ends are
                // capped the same way as the main profile.
                terapolys = poly.Offset(base_thick) as object[];
                polyoffset = terapolys[0] as AC.AcadPolyline;
                blk.AddLine(poly.get_Coordinate(0), polyoffset.get_Coordinate(0));
                blk.AddLine(poly.get_Coordinate(((double[])poly.Coordinates).Length / 3 - 1), polyoffset.get_Coordinate(((double[])polyoffset.Coordinates).Length / 3 - 1));

                // Stamping it
                aecApp.Recipe.ReturnStatus = aecApp.Jig.StampBlock(blk);
            }

            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Draws one folded plate of thickness f. It runs along the bottom, turns up a vertical
        /// side and returns along the top, with a rounded corner at each bend.
        /// </summary>
        public static void AecDtlRcpSteelCN48LintelSection(Object acadObj)
        {
            try
            {
                A.AcadApplication appObj = (A.AcadApplication)acadObj;
                AD.AecDtlApplication aecApp = (AD.AecDtlApplication)appObj.GetInterfaceObject(AecDtlHelper.strInterfaceID);
                double[] dPtOrg = new double[] { 0, 0, 0 };
                AC.AcadBlock blk = AecDtlHelper.CreateEmptyBlockDef(appObj);

                // -------------------- GET DATA --------------------
                double h = aecApp.Database.GetFieldValueDoubleUnitDep("HEIGHT");
                double b = aecApp.Database.GetFieldValueDoubleUnitDep("CAT_B");
                double c = aecApp.Database.GetFieldValueDoubleUnitDep("CAT_C");
                double f = aecApp.Database.GetFieldValueDoubleUnitDep("CAT_F");

                // -------------------- DRAWING --------------------
                // MAIN 2D SECTION
                double teraX0 = -(c + b - f);
                double terayH = - f * 0.75;

                // Example with f = 4: vertex 2 is (-3, -3), vertex 3 is (0, 0), vertex 4 is (0, h
                // - 14) and vertex 5 is (-3, h - 11). Each bend is a 3-by-3 diagonal step.
                double[] terapoints = new double[] { teraX0, terayH, 0,                                              // 1
                                                    teraX0 + c + b - f * 1.75, terayH, 0,                           // 2
                                                    teraX0 + c + b - f, terayH + f * 0.75, 0,                 // 3
                                                    teraX0 + c + b - f, terayH + h - f * 2.75, 0,           // 4
                                                    teraX0 + c + b - f * 1.75, terayH + h - f * 2, 0,    // 5
                                                    teraX0 + c, terayH + h - f * 2, 0     }; // 6
                AC.AcadPolyline poly = blk.AddPolyline(terapoints);
                // Segments 1 and 3 are the two diagonal steps. A bulge of tan(22.5°) turns each
                // into a quarter arc of radius 0.75f.
                poly.SetBulge(1, Math.Tan(22.5 * AecDtlHelper.DegToRad));
                poly.SetBulge(3, Math.Tan(22.5 * AecDtlHelper.DegToRad));

                object[] terapolys = poly.Offset(f) as object[];
                AC.AcadPolyline polyoffset = terapolys[0] as AC.AcadPolyline;
                blk.AddLine(poly.get_Coordinate(0), polyoffset.get_Coordinate(0));
                blk.AddLine(poly.get_Coordinate(((double[])poly.Coordinates).Length / 3 - 1), polyoffset.get_Coordinate(((double[])polyoffset.Coordinates).Length / 3 - 1));

                // Stamping it
                aecApp.Recipe.ReturnStatus = aecApp.Jig.StampBlock(blk);
            }

            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Draws two separate L-shaped legs, each of thickness f, one on each side of a vertical
        /// gap.
        /// </summary>
        public static void AecDtlRcpSteelCN50LintelSection(Object acadObj)
        {
            try
            {
                A.AcadApplication appObj = (A.AcadApplication)acadObj;
                AD.AecDtlApplication aecApp = (AD.AecDtlApplication)appObj.GetInterfaceObject(AecDtlHelper.strInterfaceID);
                double[] dPtOrg = new double[] { 0, 0, 0 };
                AC.AcadBlock blk = AecDtlHelper.CreateEmptyBlockDef(appObj);

                // -------------------- GET DATA --------------------
                double h = aecApp.Database.GetFieldValueDoubleUnitDep("HEIGHT");
                double a = aecApp.Database.GetFieldValueDoubleUnitDep("CAT_A");
                double f = aecApp.Database.GetFieldValueDoubleUnitDep("CAT_F");

                // -------------------- DRAWING --------------------
                // MAIN 2D SECTION
                double teraX0 = -a / 2 + f;
                double terayH = - f * 0.75;

                double[] terapoints = new double[] { teraX0, terayH, 0,                                              // 1
                                                    teraX0 + a / 2 - f * 1.75, terayH, 0,                           // 2
                                                    teraX0 + a / 2 - f, terayH + f * 0.75, 0,                 // 3
                                                    teraX0 + a / 2 - f, terayH + h - f, 0}; // 4
                AC.AcadPolyline poly = blk.AddPolyline(terapoints);
                poly.SetBulge(1, Math.Tan(22.5 * AecDtlHelper.DegToRad));

                object[] terapolys = poly.Offset(f) as object[];
                AC.AcadPolyline polyoffset = terapolys[0] as AC.AcadPolyline;
                blk.AddLine(poly.get_Coordinate(0), polyoffset.get_Coordinate(0));
                blk.AddLine(poly.get_Coordinate(((double[])poly.Coordinates).Length / 3 - 1), polyoffset.get_Coordinate(((double[])polyoffset.Coordinates).Length / 3 - 1));

                // The second leg starts at (2f, h - 1.75f) and goes down to (2f, 0). It bends to
                // (2.75f, -0.75f) and ends at (a/2 + f, -0.75f). Across both legs the outer ends
                // span from -a/2 + f to a/2 + f, a total width of a.
                terapoints = new double[] { teraX0 + a / 2 + f, terayH + h - f, 0,                                              // 1
                                                    teraX0 + a / 2 + f, terayH + f * 0.75, 0,                           // 2
                                                    teraX0 + a / 2 + f * 1.75, terayH, 0,                 // 3
                                                    teraX0 + a, terayH, 0};

                poly = blk.AddPolyline(terapoints);
                // The bend is segment 1 (vertex 2 to vertex 3), made a quarter arc just like the
                // first leg.
                poly.SetBulge(1, Math.Tan(22.5 * AecDtlHelper.DegToRad));

                terapolys = poly.Offset(f) as object[];
                polyoffset = terapolys[0] as AC.AcadPolyline;
                blk.AddLine(poly.get_Coordinate(0), polyoffset.get_Coordinate(0));
                blk.AddLine(poly.get_Coordinate(((double[])poly.Coordinates).Length / 3 - 1), polyoffset.get_Coordinate(((double[])polyoffset.Coordinates).Length / 3 - 1));

                // Stamping it
                aecApp.Recipe.ReturnStatus = aecApp.Jig.StampBlock(blk);
            }

            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Draws two nested channel profiles. The outer one spans the catalogue width a. The inner
        /// one's depth comes from the recipe's "boundary" TopLen value.
        /// </summary>
        public static void AecDtlRcpSteelCN5XLintelSection(Object acadObj)
        {
            try
            {
                A.AcadApplication appObj = (A.AcadApplication)acadObj;
                AD.AecDtlApplication aecApp = (AD.AecDtlApplication)appObj.GetInterfaceObject(AecDtlHelper.strInterfaceID);
                double[] dPtOrg = new double[] { 0, 0, 0 };
                AC.AcadBlock blk = AecDtlHelper.CreateEmptyBlockDef(appObj);

                // -------------------- GET DATA --------------------
                double h = aecApp.Database.GetFieldValueDoubleUnitDep("HEIGHT");
                double a = aecApp.Database.GetFieldValueDoubleUnitDep("CAT_A");
                double f = aecApp.Database.GetFieldValueDoubleUnitDep("CAT_F");
                double toplen = aecApp.Recipe.GetDataValueDoubleUnitDep("boundary", "TopLen");

                // -------------------- DRAWING --------------------
                // MAIN 2D SECTION
                double zeroX = 0; 
                double zeroY = 0;

                // The outer channel starts at (a, h - f), runs left to x = f, goes down to y = f
                // and runs back out to (a, f). Its two corners are cut by 0.75f diagonal steps.
                double[] terapoints = new double[] { zeroX + a, zeroY + h - f, 0,                                              // 1
                                                    zeroX + f * 1.75, zeroY + h - f, 0,                           // 2
                                                    zeroX + f, zeroY + h - f * 1.75, 0,                 // 3
                                                    zeroX + f, zeroY + f * 1.75, 0,                 // 4
                                                    zeroX + f * 1.75, zeroY + f,  0,                 // 5
                                                    zeroX + a, zeroY + f, 0     }; // 6

                // Segments 1 and 3 are the two corner steps. Each becomes a quarter arc, and the
                // open ends are capped after the offset by f.
                AC.AcadPolyline poly = blk.AddPolyline(terapoints);
                poly.SetBulge(1, Math.Tan(22.5 * AecDtlHelper.DegToRad));
                poly.SetBulge(3, Math.Tan(22.5 * AecDtlHelper.DegToRad));

                object[] terapolys = poly.Offset(f) as object[];
                AC.AcadPolyline polyoffset = terapolys[0] as AC.AcadPolyline;
                blk.AddLine(poly.get_Coordinate(0), polyoffset.get_Coordinate(0));
                blk.AddLine(poly.get_Coordinate(((double[])poly.Coordinates).Length / 3 - 1), polyoffset.get_Coordinate(((double[])polyoffset.Coordinates).Length / 3 - 1));

                zeroX = 0;
                zeroY = 0;
                // The inner channel sits 2f inside the top and bottom, one thickness clear of the
                // outer channel's steel. It runs from a − toplen to a.
                terapoints = new double[] { zeroX + a, zeroY + h - f * 2, 0,                                              // 1
                                                    zeroX + a - toplen + f * 0.75, zeroY + h - f * 2, 0,                           // 2
                                                    zeroX + a - toplen, zeroY + h - f * 2.75, 0,    // 3
                                                    zeroX + a - toplen, zeroY + f * 2.75, 0,                 // 4
                                                    zeroX + a - toplen + f * 0.75, zeroY + f * 2,  0,                 // 5
                                                    zeroX + a, zeroY + f * 2, 0     }; // 6
                // Like the outer channel, the inner one rounds segments 1 and 3 into quarter arcs
                // of radius 0.75f and is offset by f. Its back edge lies at x = a - toplen.
                poly = blk.AddPolyline(terapoints);
                poly.SetBulge(1, Math.Tan(22.5 * AecDtlHelper.DegToRad));
                poly.SetBulge(3, Math.Tan(22.5 * AecDtlHelper.DegToRad));

                terapolys = poly.Offset(f) as object[];
                polyoffset = terapolys[0] as AC.AcadPolyline;
                blk.AddLine(poly.get_Coordinate(0), polyoffset.get_Coordinate(0));
                blk.AddLine(poly.get_Coordinate(((double[])poly.Coordinates).Length / 3 - 1), polyoffset.get_Coordinate(((double[])polyoffset.Coordinates).Length / 3 - 1));

                // Stamping it
                aecApp.Recipe.ReturnStatus = aecApp.Jig.StampBlock(blk);
            }

            catch
            {
                throw;
            }
        }
    }
}
