using System;

using Autodesk.AutoCAD.Interop; //AutoCAD is required to create new block definition.
using Autodesk.AutoCAD.Interop.Common;

using AE = Autodesk.AEC.Interop.Details;
using Del = System.Delegate;

using static System.Math;
using Autodesk.AutoCAD.DatabaseServices;

namespace AecDetailsUK
{
    public partial class AecDtlUK
    {
        public static void AecDtlRcpWHMJoistHangerSection(object acadObj)
        {
            /* These blocks were designed as sections, with the section plane being the centerline. */
            double[] InsPt = new double[] { 0, 0, 0 };
            AcadBlock blockDef;

            try
            {  
                /* Code below adds a new and empty block definition called "bdef_+randomnumber"
                * (Example bdef_10, bdef_8000). The geometry will be added after. */
                AcadApplication TheApp = (AcadApplication)acadObj;

                AE.AecDtlApplication dtlApp = (AE.AecDtlApplication)TheApp.GetInterfaceObject(AecDtlHelper.strInterfaceID);
                blockDef = AecDtlHelper.CreateEmptyBlockDef(TheApp);

                /* In case of any necessity to place entities on other layers, we need to explicitly 
                 * put entities on the layer 0 (zero - default when new block definition is created).
                 */

                /*
                 * Get the values stored in the recipe table.
                 */
                double Height = dtlApp.Database.GetFieldValueDoubleUnitDep("HEIGHT");
                double Base = dtlApp.Database.GetFieldValueDoubleUnitDep("BASE");
                double Flange = dtlApp.Database.GetFieldValueDoubleUnitDep("FLANGE");
                double DGauge = dtlApp.Database.GetFieldValueDoubleUnitDep("DGAUGE");
                long NumNails = dtlApp.Database.GetFieldValueLong("NUM_NAILS");
                double NailDia = dtlApp.Database.GetFieldValueDoubleUnitDep("NAIL_DIA");
                double NailSpace = dtlApp.Recipe.GetDataValueDoubleUnitDep("boundary", "NailSpace");
                

                InsPt = new double[] { 0, 0, 0 };
                double[] pt1 = (double[])InsPt.Clone();
                double[] pt2 = (double[])InsPt.Clone();
                pt1[0] = -Flange;

                blockDef.AddLine(pt1, pt2);

                pt2 = (double[])pt1.Clone();
                pt2[1] = pt2[1] + DGauge;
                blockDef.AddLine(pt1, pt2);

                pt1 = (double[])pt2.Clone();
                pt2[0] = pt2[0] + Flange + DGauge;
                blockDef.AddLine(pt1, pt2);

                pt1 = (double[])pt2.Clone();
                // This lip runs down two thirds of Flange. The WP version runs the full Flange,
                // and everything else is drawn the same way.
                pt2[1] = pt2[1] - Flange * 0.6666666666666666;
                blockDef.AddLine(pt1, pt2);

                pt1 = (double[])pt2.Clone();
                pt2[0] = pt2[0] - DGauge;
                blockDef.AddLine(pt1, pt2);

                pt1 = (double[])pt2.Clone();
                pt2[1] = 0;
                blockDef.AddLine(pt1, pt2);

                //Add a line to form the hangers base
                pt1 = (double[])InsPt.Clone();
                pt1[0] = DGauge;
                pt2 = (double[])InsPt.Clone();
                pt2[0] = DGauge + Base;
                blockDef.AddLine(pt1, pt2);

                pt1 = (double[])pt2.Clone();
                // The hanger side drops Height + DGauge below the seat, so the metal wraps past
                // the joist underside at -Height.
                pt2[1] = pt2[1] - Height - DGauge;
                blockDef.AddLine(pt1, pt2);

                pt1 = (double[])pt2.Clone();
                pt2[0] = pt2[0] - Base;
                blockDef.AddLine(pt1, pt2);

                pt1 = (double[])pt2.Clone();
                pt2[1] = 0;
                blockDef.AddLine(pt1, pt2);

                //Adds hide line
                pt1[0] = DGauge;
                pt1[1] = -Height;
                pt2[0] = Base + DGauge;
                pt2[1] = -Height;
                // The joist underside line sits on the hidden-line style, since in this section it
                // lies behind the hanger face.
                dtlApp.Recipe.SetEntityProperties("hide", (AcadEntity)blockDef.AddLine(pt1, pt2));

                //Add the nails
                pt1[0] = DGauge + Base * 0.75;
                pt1[1] = -Height * 0.7;

                long i;
                for (i = 0; i < NumNails; i++)
                {
                    // AddCircle takes a radius, half the catalogue diameter.
                    blockDef.AddCircle(pt1, NailDia * 0.5);
                    pt1[1] = pt1[1] + NailSpace;
                }

                //Add this block def to drawing
                // The jig's prompt status goes back to the recipe so a cancelled placement is
                // reported and not taken as success.
                dtlApp.Recipe.ReturnStatus = dtlApp.Jig.StampBlock(blockDef);

            }
            catch (Autodesk.AutoCAD.Runtime.Exception aiexError)
            {
                throw;
            }
        }


        public static void AecDtlRcpWPJoistHangerSection(object acadObj)
        {
            /* These blocks were designed as sections, with the section plane being the centerline. */
            double[] InsPt = new double[] { 0, 0, 0 };
            AcadBlock blockDef;

            try
            {  
                /* Code below adds a new and empty block definition called "bdef_+randomnumber"
                * (Example bdef_10, bdef_8000). The geometry will be added after. */

                AcadApplication TheApp = (AcadApplication)acadObj;

                AE.AecDtlApplication dtlApp = (AE.AecDtlApplication)TheApp.GetInterfaceObject(AecDtlHelper.strInterfaceID);
                blockDef = AecDtlHelper.CreateEmptyBlockDef(TheApp);

                /* In case of any necessity to place entities on other layers, we need to explicitly 
                 * put entities on the layer 0 (zero - default when new block definition is created).
                 */


                /* Code below adds the required geometry. Geometry block origin will be the point 0,0 of the active application coordinate system.
                 */

                /*
                 * Get the values stored in the recipe table.
                 */
                double Height = dtlApp.Database.GetFieldValueDoubleUnitDep("HEIGHT");
                double Base = dtlApp.Database.GetFieldValueDoubleUnitDep("BASE");
                double Flange = dtlApp.Database.GetFieldValueDoubleUnitDep("FLANGE");
                // This field is named DGAGE, not DGAUGE as in the WHM recipe. Each name has to
                // match the field in its own catalogue table.
                double DGauge = dtlApp.Database.GetFieldValueDoubleUnitDep("DGAGE");
                long NumNails = dtlApp.Database.GetFieldValueLong("NUM_NAILS");
                double NailDia = dtlApp.Database.GetFieldValueDoubleUnitDep("NAIL_DIA");
                double NailSpace = dtlApp.Recipe.GetDataValueDoubleUnitDep("boundary", "NailSpace");

                InsPt = new double[] { 0, 0, 0 };
                double[] pt1 = (double[])InsPt.Clone();
                double[] pt2 = (double[])InsPt.Clone();
                pt1[0] = -Flange;

                blockDef.AddLine(pt1, pt2);

                pt2 = (double[])pt1.Clone();
                pt2[1] = pt2[1] + DGauge;
                blockDef.AddLine(pt1, pt2);

                pt1 = (double[])pt2.Clone();
                pt2[0] = pt2[0] + Flange + DGauge;
                blockDef.AddLine(pt1, pt2);

                pt1 = (double[])pt2.Clone();
                // Unlike the WHM hanger, this lip runs down the full Flange.
                pt2[1] = pt2[1] - Flange;
                blockDef.AddLine(pt1, pt2);

                pt1 = (double[])pt2.Clone();
                pt2[0] = pt2[0] - DGauge;
                blockDef.AddLine(pt1, pt2);

                pt1 = (double[])pt2.Clone();
                pt2[1] = 0;
                blockDef.AddLine(pt1, pt2);

                //Add a line to form the hangers base
                pt1 = (double[])InsPt.Clone();
                pt1[0] = DGauge;
                pt2 = (double[])InsPt.Clone();
                pt2[0] = DGauge + Base;
                blockDef.AddLine(pt1, pt2);

                pt1 = (double[])pt2.Clone();
                pt2[1] = pt2[1] - Height - DGauge;
                blockDef.AddLine(pt1, pt2);

                pt1 = (double[])pt2.Clone();
                pt2[0] = pt2[0] - Base;
                blockDef.AddLine(pt1, pt2);

                pt1 = (double[])pt2.Clone();
                pt2[1] = 0;
                blockDef.AddLine(pt1, pt2);

                //Adds hide line
                pt1[0] = DGauge;
                pt1[1] = -Height;
                pt2[0] = Base + DGauge;
                pt2[1] = -Height;
                dtlApp.Recipe.SetEntityProperties("hide", (AcadEntity)blockDef.AddLine(pt1, pt2));

                //Add the nails
                pt1[0] = DGauge + Base * 0.75;
                pt1[1] = -Height * 0.7;

                long i;
                for (i = 0; i < NumNails; i++)
                {
                    blockDef.AddCircle(pt1, NailDia * 0.5);
                    pt1[1] = pt1[1] + NailSpace;
                }
                

                //Add this block def to drawing
                dtlApp.Recipe.ReturnStatus = dtlApp.Jig.StampBlock(blockDef);

            }
            catch (Autodesk.AutoCAD.Runtime.Exception aiexError)
            {
                throw;
            }
        }

        public static void AecDtlFlatTileSection(object acadObj)//flat ends rafter tile section
        {
            double TileLen;
            double TileThick;
            double HeadLap;
            double TileHead;
            double LipOver;
            double Factor;
            double BatWid;
            double BatDep;
            double Slope;
            double LipDrop;

            double[] InsPt = new double[] { 0, 0, 0 };
            AcadBlock blockDef1;
            AcadBlock blockDef2;
            AcadBlock blockDef3;

            try
            {
                /* Code below adds a new and empty block definition called "bdef_+randomnumber"
                * (Example bdef_10, bdef_8000). The geometry will be added after. */

                AcadApplication TheApp = (AcadApplication)acadObj;

                AE.AecDtlApplication dtlApp = (AE.AecDtlApplication)TheApp.GetInterfaceObject(AecDtlHelper.strInterfaceID);
                blockDef1 = AecDtlHelper.CreateEmptyBlockDef(TheApp);
                blockDef2 = AecDtlHelper.CreateEmptyBlockDef(TheApp);
                blockDef3 = AecDtlHelper.CreateEmptyBlockDef(TheApp);

                /* In case of any necessity to place entities on other layers, we need to explicitly 
                 * put entities on the layer 0 (zero - default when new block definition is created).
                 */

                /* Code below adds the required geometry. Geometry block origin will be the point 0,0 of the active application coordinate system.
                 */

                /*
                 * The values for the tile dimensions are located on the recipe properties table.
                 * Get the values and store them in the local variables.
                 */
                TileLen = dtlApp.Palette.GetPropertyValueDoubleUnitDep("TileLen");
                TileThick = dtlApp.Palette.GetPropertyValueDoubleUnitDep("TileThick");
                HeadLap = dtlApp.Palette.GetPropertyValueDoubleUnitDep("HeadLap");
                // TileHead is fixed at 0, so the head line at the tile tail has no length and the
                // lip starts right at pt1. Non-zero values would also lengthen the tail and
                // shorten the tile length used on the stepped side.
                TileHead = 0;
                LipOver = dtlApp.Palette.GetPropertyValueDoubleUnitDep("LipOver");
                Factor = dtlApp.Recipe.GetDataValueDoubleUnitDep("Values", "Factor");
                BatWid = dtlApp.Recipe.GetDataValueDoubleUnitDep("Values", "BatWid");
                BatDep = dtlApp.Recipe.GetDataValueDoubleUnitDep("Values", "BatDep");

                // Slope is the run of one exposed course: the hypotenuse of TileThick and the
                // gauge TileLen - HeadLap. Example: TileLen 265, HeadLap 65, TileThick 12 gives a
                // gauge of 200, Slope of about 200.36 and ang1 of about 0.06 rad. If HeadLap
                // equals TileLen, the division by zero makes ang1 and every later point
                // non-finite.
                Slope = Math.Sqrt( TileThick*TileThick + (TileLen - HeadLap)*(TileLen - HeadLap) );
                // ang1 is the tilt each tile takes when it rests its tail on the tile below, so
                // one course climbs exactly TileThick over one gauge length.
                double ang1 = Math.Atan(TileThick/(TileLen - HeadLap));
                
                LipDrop = LipOver * Math.Tan(ang1);

                //Add batten
                double[] pt1;
                double[] pt2;

                pt1 = (double[])InsPt.Clone();
                pt1[0] = Slope*0.5;
                pt1[1] = BatDep;

                // blockDef2 and blockDef3 each get their own timber section, so each batten is its
                // own block. Its insertion point is half a course from the cut line and BatDep
                // above the origin.
                blockDef2.InsertBlock(pt1, AecDtlHelper.CreateTimberSection(TheApp, BatWid, BatDep, "batten").Name,
                    1, 1, 1, 0, null);

                blockDef3.InsertBlock(pt1, AecDtlHelper.CreateTimberSection(TheApp, BatWid, BatDep, "batten").Name,
                    1, 1, 1, 0, null);

                pt2 = (double[])pt1.Clone();
                pt2[0] = pt2[0] + BatWid;

                // Start the tile at the batten's top outer corner and step LipDrop down the slope, so
                // the lip of length LipOver hangs over the batten face by the rise that TileThick
                // over (TileLen - HeadLap) gives.
                pt1 = AecDtlHelper.CDLPolar(pt2, -ang1, LipDrop);
                pt2 = AecDtlHelper.CDLPolar(pt1, Math.PI - ang1, TileLen - TileHead);

                double[] IntPt = new double[3];
                // IntPt is where the tile's lower edge crosses x = 0, the shared cut line between
                // the start block and the repeating block. The same point later closes the tile
                // outline in blockDef2 and blockDef3.
                AecDtlHelper.CDLIntLineLine(pt2, pt1, new double[] { 0, 0, 0 }, new double[] { 0, 1, 0 }, ref IntPt);

                double[] ptStart = (double[])IntPt.Clone();
                double[] ptEnd = (double[])pt2.Clone();

                // Both ends move right by |pt2.x| so the tile that runs off past x = 0 in
                // blockDef2 is drawn again in blockDef1, starting at x = 0.
                ptStart[0] = ptStart[0] + Math.Abs(pt2[0]);
                ptEnd[0] = ptEnd[0] + Math.Abs(pt2[0]);

                //Add tile
                AcadLine tempLine;
                tempLine = blockDef1.AddLine(ptStart, ptEnd);
                dtlApp.Recipe.SetEntityProperties("tile", (AcadEntity)tempLine);

                double[] ptTemp = AecDtlHelper.CDLPolar(ptEnd, Math.PI / 2 - ang1, TileThick);
                tempLine = blockDef1.AddLine(ptEnd, ptTemp);
                dtlApp.Recipe.SetEntityProperties("tile", (AcadEntity)tempLine);

                double[] ptTemp2 = AecDtlHelper.CDLPolar(ptTemp, -ang1, TileLen);
                double[] IntPt2 = new double[3];
                // Cut the upper face at x = ptStart.x, which is IntPt's x, so the start block
                // closes on a vertical line.
                AecDtlHelper.CDLIntLineLine(ptTemp, ptTemp2, new double[] { ptStart[0], 0, 0 }, new double[] { ptStart[0], 1, 0 }, ref IntPt2);
                tempLine = blockDef1.AddLine(ptTemp, IntPt2);
                dtlApp.Recipe.SetEntityProperties("tile", (AcadEntity)tempLine);

                tempLine = blockDef2.AddLine(IntPt, pt1);
                dtlApp.Recipe.SetEntityProperties("tile", (AcadEntity)tempLine);

                ptStart = AecDtlHelper.CDLPolar(pt1, -Math.PI/2 - ang1, TileHead);
                tempLine = blockDef2.AddLine(pt1, ptStart);
                dtlApp.Recipe.SetEntityProperties("tile", (AcadEntity)tempLine);

                ptEnd = AecDtlHelper.CDLPolar(ptStart, -ang1, LipOver);
                tempLine = blockDef2.AddLine(ptStart, ptEnd);
                dtlApp.Recipe.SetEntityProperties("tile", (AcadEntity)tempLine);

                ptTemp = AecDtlHelper.CDLPolar(ptEnd, Math.PI / 2 - ang1, TileHead + TileThick);
                tempLine = blockDef2.AddLine(ptEnd, ptTemp);
                dtlApp.Recipe.SetEntityProperties("tile", (AcadEntity)tempLine);

                ptTemp2 = AecDtlHelper.CDLPolar(ptTemp, Math.PI - ang1, TileLen);
                AecDtlHelper.CDLIntLineLine(ptTemp, ptTemp2, new double[] { 0, 0, 0 }, new double[] { 0, 1, 0 }, ref IntPt2);
                tempLine = blockDef2.AddLine(ptTemp, IntPt2);
                dtlApp.Recipe.SetEntityProperties("tile", (AcadEntity)tempLine);

                tempLine = blockDef3.AddLine(IntPt, pt1);
                dtlApp.Recipe.SetEntityProperties("tile", (AcadEntity)tempLine);

                tempLine = blockDef3.AddLine(pt1, ptStart);
                dtlApp.Recipe.SetEntityProperties("tile", (AcadEntity)tempLine);

                tempLine = blockDef3.AddLine(ptStart, ptEnd);
                dtlApp.Recipe.SetEntityProperties("tile", (AcadEntity)tempLine);

                tempLine = blockDef3.AddLine(ptEnd, ptTemp);
                dtlApp.Recipe.SetEntityProperties("tile", (AcadEntity)tempLine);

                tempLine = blockDef3.AddLine(ptTemp, IntPt2);
                dtlApp.Recipe.SetEntityProperties("tile", (AcadEntity)tempLine);

                ptTemp2 = AecDtlHelper.CDLPolar(ptTemp, -ang1, TileLen);
                // Cut the next tile's upper edge at x = Slope, the right edge of the repeating
                // block. This overwrites ptEnd, so blockDef3 must already have used the lip end
                // point before this line runs.
                AecDtlHelper.CDLIntLineLine(ptTemp, ptTemp2, new double[] { Slope, 0, 0 }, new double[] { Slope, 1, 0 }, ref ptEnd);
                tempLine = blockDef2.AddLine(ptTemp, ptEnd);
                dtlApp.Recipe.SetEntityProperties("tile", (AcadEntity)tempLine);

                //Adding tile by stamping
                ptTemp2 = AecDtlHelper.CDLPolar(ptTemp, Math.PI - ang1, HeadLap);
                ptEnd = AecDtlHelper.CDLPolar(ptTemp2, Math.PI / 2 - ang1, TileThick);
                tempLine = blockDef2.AddLine(ptTemp2, ptEnd);
                dtlApp.Recipe.SetEntityProperties("tile", (AcadEntity)tempLine);

                ptTemp2 = AecDtlHelper.CDLPolar(ptEnd, -ang1, HeadLap);
                AecDtlHelper.CDLIntLineLine(ptEnd, ptTemp2, new double[] { Slope, 0, 0 }, new double[] { Slope, 1, 0 }, ref ptTemp);
                tempLine = blockDef2.AddLine(ptTemp, ptEnd);
                dtlApp.Recipe.SetEntityProperties("tile", (AcadEntity)tempLine);

                // blockDef1 and blockDef3 are passed as the two end pieces and blockDef2 as the
                // part that repeats between them. Each block holds one Slope-wide course, so the
                // pieces only line up if that width stays the same in all three.
                dtlApp.Recipe.ReturnStatus = dtlApp.Jig.BookendsBlock(blockDef1, blockDef3, blockDef2);
            }
            catch (Autodesk.AutoCAD.Runtime.Exception aiexError)
            {
                throw;
            }
        }

        public static void AecDtlRidgeTileSection(object acadObj)
        {
            double[] InsPt = new double[] { 0, 0, 0 };
            AcadBlock blockDef;

            double[] pt;
            double[] pt2;
            double[] pt3;
            double[] pt4;

            try
            {
                /* Code below adds a new and empty block definition called "bdef_+randomnumber"
                * (Example bdef_10, bdef_8000). The geometry will be added after. */

                AcadApplication TheApp = (AcadApplication)acadObj;

                AE.AecDtlApplication dtlApp = (AE.AecDtlApplication)TheApp.GetInterfaceObject(AecDtlHelper.strInterfaceID);
                blockDef = AecDtlHelper.CreateEmptyBlockDef(TheApp);

                /* In case of any necessity to place entities on other layers, we need to explicitly 
                 * put entities on the layer 0 (zero - default when new block definition is created).
                 */

                /* Code below adds the required geometry. Geometry block origin will be the point 0,0 of the active application coordinate system.
                 */

                double RidgeAngle = dtlApp.Database.GetFieldValueDouble("Angle");
                double TileWidth = dtlApp.Database.GetFieldValueDoubleUnitDep("Width");
                double TileThickness = dtlApp.Database.GetFieldValueDoubleUnitDep("Thickness");

                pt = (double[])InsPt.Clone();

                // The apex has to be TileThickness / sin(RidgeAngle/2) above the inner apex to
                // keep both legs TileThickness thick measured square to their faces. Example:
                // RidgeAngle 90 and TileThickness 10 give 14.14. RidgeAngle is read without unit
                // scaling because it is in degrees.
                pt[1] = TileThickness / Math.Sin(0.5 * RidgeAngle * AecDtlHelper.DegToRad);

                // Each leg drops at half the angle left over from 180°. Its length TileWidth/2 ÷
                // cos of that angle makes the horizontal spread exactly TileWidth/2, so the two
                // legs span TileWidth. At RidgeAngle 0 the cosine is 0 and the leg length is not
                // finite.
                pt2 = AecDtlHelper.CDLPolar(pt, Math.PI + (180 - RidgeAngle) * 0.5 * AecDtlHelper.DegToRad,
                                            TileWidth * 0.5 / Math.Cos((180 - RidgeAngle) * 0.5 * AecDtlHelper.DegToRad));

                pt3 = (double[])InsPt.Clone();
                pt4 = AecDtlHelper.CDLPolar(pt3, Math.PI + (180 - RidgeAngle) * 0.5 * AecDtlHelper.DegToRad,
                            TileWidth * 0.5 / Math.Cos((180 - RidgeAngle) * 0.5 * AecDtlHelper.DegToRad));

                AcadLine tempLine;

                tempLine = blockDef.AddLine(pt, pt2);
                dtlApp.Recipe.SetEntityProperties("tile", (AcadEntity)tempLine);

                tempLine = blockDef.AddLine(pt3, pt4);
                dtlApp.Recipe.SetEntityProperties("tile", (AcadEntity)tempLine);

                tempLine = blockDef.AddLine(pt2, pt4);
                dtlApp.Recipe.SetEntityProperties("tile", (AcadEntity)tempLine);

                // Mirror the ends of the left leg in x to draw the right leg. This only holds
                // because the apex points lie on x = 0.
                pt2[0] = -pt2[0];
                pt4[0] = -pt4[0];

                tempLine = blockDef.AddLine(pt, pt2);
                dtlApp.Recipe.SetEntityProperties("tile", (AcadEntity)tempLine);

                tempLine = blockDef.AddLine(pt3, pt4);
                dtlApp.Recipe.SetEntityProperties("tile", (AcadEntity)tempLine);

                tempLine = blockDef.AddLine(pt2, pt4);
                dtlApp.Recipe.SetEntityProperties("tile", (AcadEntity)tempLine);

                dtlApp.Recipe.ReturnStatus = dtlApp.Jig.StampBlock(blockDef);

            }
            catch (Autodesk.AutoCAD.Runtime.Exception aiexError)
            {
                throw;
            }
        }

    }

    

}
