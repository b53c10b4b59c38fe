/*
 * Derives variant sign blocks from the block definition behind a selected block reference; each
 * new block is named by replacing the fourth character of the source name. E17 clones every entity
 * into a block with "8" in that position. It then outlines the second-largest closed white
 * polyline between two lines offset 25 from the copy's extents diagonal, rounds two corners, and
 * fills the outline with a red solid hatch. E18 clones only the non-red entities into a block with
 * "7" in that position. Both methods take the caller's transaction and commit it themselves, but
 * only when they create the block; if the target name already exists they return without
 * committing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Colors;

namespace ZWTraffic.Vertical.OppositeSign
{
    class OppositeSignE
    {
        /// <summary>
        /// Resolved on each access, so these always refer to whichever drawing is active at that
        /// moment.
        /// </summary>
        private static ZwSoft.ZwCAD.ApplicationServices.Document doc => ZwSoft.ZwCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
        private static ZwSoft.ZwCAD.DatabaseServices.Database db => doc.Database;
        private static ZwSoft.ZwCAD.EditorInput.Editor ed => doc.Editor;

        /// <summary>
        /// Does nothing if the target block already exists. Otherwise it needs at least two closed
        /// white polylines in the source, and enough crossings with them to give at least four
        /// outline points. The indexing below throws otherwise.
        /// </summary>
        internal static void E17(ZwSoft.ZwCAD.DatabaseServices.BlockReference SV, ZwSoft.ZwCAD.DatabaseServices.Transaction tr)
        {
            // The target name keeps the first three characters and everything after the fourth,
            // and puts "8" in the fourth place, so "ABCDEF" becomes "ABC8EF". A source name
            // shorter than four characters makes Substring throw.
            ZwSoft.ZwCAD.DatabaseServices.BlockTableRecord btr1 = (ZwSoft.ZwCAD.DatabaseServices.BlockTableRecord)tr.GetObject(SV.BlockTableRecord, ZwSoft.ZwCAD.DatabaseServices.OpenMode.ForRead);
            ZwSoft.ZwCAD.DatabaseServices.BlockTable bt = (ZwSoft.ZwCAD.DatabaseServices.BlockTable)tr.GetObject(db.BlockTableId, ZwSoft.ZwCAD.DatabaseServices.OpenMode.ForRead);
            ZwSoft.ZwCAD.DatabaseServices.LayerTable lt = (ZwSoft.ZwCAD.DatabaseServices.LayerTable)tr.GetObject(db.LayerTableId, ZwSoft.ZwCAD.DatabaseServices.OpenMode.ForRead);

            // Tworzenie bloku docelowego
            String targetBlockName = btr1.Name.Substring(0, 3) + "8" + btr1.Name.Substring(4);
            if (bt.Has(targetBlockName))
            {
                return;
            }
            // The block table is upgraded for write only after the existence check, so the early
            // return leaves the database untouched.
            bt.UpgradeOpen();
            ZwSoft.ZwCAD.DatabaseServices.BlockTableRecord btr2 = new ZwSoft.ZwCAD.DatabaseServices.BlockTableRecord
            {
                Name = targetBlockName,
                Origin = btr1.Origin
            };
            bt.Add(btr2);
            tr.AddNewlyCreatedDBObject(btr2, true);

            // Kopiowanie obiektow do bloku docelowego
            foreach (ZwSoft.ZwCAD.DatabaseServices.ObjectId objId in btr1)
            {
                ZwSoft.ZwCAD.DatabaseServices.Entity ent = tr.GetObject(objId, ZwSoft.ZwCAD.DatabaseServices.OpenMode.ForRead) as ZwSoft.ZwCAD.DatabaseServices.Entity;
                if (ent == null) continue;

                // Each entity is cloned into the new block, so later edits to the copy leave the
                // source definition unchanged.
                ZwSoft.ZwCAD.DatabaseServices.Entity newEnt = ent.Clone() as ZwSoft.ZwCAD.DatabaseServices.Entity;
                if (newEnt != null)
                {
                    btr2.AppendEntity(newEnt);
                    tr.AddNewlyCreatedDBObject(newEnt, true);
                }
            }

            // Znajdowanie drugiego najwiekszego bialego polyline
            List<ZwSoft.ZwCAD.DatabaseServices.Polyline> sortedWhitePolylines = findWhitePolylines(btr1, lt, tr)
                .Where(p => p.Closed).OrderByDescending(p => p.Area).ToList();
            // Sorting by area in descending order and taking index 1 selects the second-largest
            // closed white polyline from the source. Index 0, the largest, is skipped.
            ZwSoft.ZwCAD.DatabaseServices.Polyline white = sortedWhitePolylines[1];

            // Znajdowanie Extents biezacego bloku docelowego
            ZwSoft.ZwCAD.DatabaseServices.Extents3d? combinedExtents = null;

            // The union box is built by taking the per-axis min and max over each entity's box.
            // The extents are taken from the copied block, so they match the source geometry.
            foreach (ObjectId objId in btr2)
            {
                ZwSoft.ZwCAD.DatabaseServices.Entity currEnt = tr.GetObject(objId, OpenMode.ForRead) as ZwSoft.ZwCAD.DatabaseServices.Entity;
                if (currEnt == null || currEnt.IsErased)
                    continue;

                try
                {
                    ZwSoft.ZwCAD.DatabaseServices.Extents3d currEntExts = currEnt.GeometricExtents;
                    if (!combinedExtents.HasValue)
                    {
                        combinedExtents = currEntExts;
                    }
                    else
                    {
                        combinedExtents = new ZwSoft.ZwCAD.DatabaseServices.Extents3d(
                        new Point3d(
                            Math.Min(combinedExtents.Value.MinPoint.X, currEntExts.MinPoint.X),
                            Math.Min(combinedExtents.Value.MinPoint.Y, currEntExts.MinPoint.Y),
                            Math.Min(combinedExtents.Value.MinPoint.Z, currEntExts.MinPoint.Z)
                        ),
                        new Point3d(
                            Math.Max(combinedExtents.Value.MaxPoint.X, currEntExts.MaxPoint.X),
                            Math.Max(combinedExtents.Value.MaxPoint.Y, currEntExts.MaxPoint.Y),
                            Math.Max(combinedExtents.Value.MaxPoint.Z, currEntExts.MaxPoint.Z)
                        ));
                    }

                }
                catch
                {
                    // Entities whose GeometricExtents throws, for example those with no measurable
                    // geometry, are left out of the union.
                    continue;
                }

            }

            // Tworzenie dwolinii powystajacych o 25 z extents
            List<ZwSoft.ZwCAD.DatabaseServices.Polyline> moved = null;

            if (combinedExtents.HasValue)
            {
                // Builds the diagonal from the lower-left corner to the upper-right corner of the
                // extents. Z is dropped because the outline is 2D.
                ZwSoft.ZwCAD.DatabaseServices.Polyline core = new ZwSoft.ZwCAD.DatabaseServices.Polyline();
                Point2d startPoint = new Point2d(combinedExtents.Value.MinPoint.X, combinedExtents.Value.MinPoint.Y);
                Point2d endPoint = new Point2d(combinedExtents.Value.MaxPoint.X, combinedExtents.Value.MaxPoint.Y);

                core.AddVertexAt(0, startPoint, 0, 0, 0);
                core.AddVertexAt(1, endPoint, 0, 0, 0);

                // Offsetting the diagonal by +25 and -25 gives two parallel lines, one on each
                // side. FirstOrDefault yields null if an offset produces no polyline.
                ZwSoft.ZwCAD.DatabaseServices.Polyline pl1 = core.GetOffsetCurves(25).OfType<ZwSoft.ZwCAD.DatabaseServices.Polyline>().FirstOrDefault();
                ZwSoft.ZwCAD.DatabaseServices.Polyline pl2 = core.GetOffsetCurves(-25).OfType<ZwSoft.ZwCAD.DatabaseServices.Polyline>().FirstOrDefault();
                moved = new List<ZwSoft.ZwCAD.DatabaseServices.Polyline> { pl1, pl2 };
            }

            // Tworzenie listy z punktami przeciecia dwolinii powystajacych o 25 z extents
            List<Point3d> intersectionPointList = new List<Point3d>();

            foreach (ZwSoft.ZwCAD.DatabaseServices.Polyline extentLine in moved)
            {
                Point3dCollection collection = new Point3dCollection();
                // OnBothOperands keeps only points lying on both the offset segment and the white
                // polyline. Each offset line normally adds two points, so the list holds four
                // points.
                extentLine.IntersectWith(white, Intersect.OnBothOperands, collection, IntPtr.Zero, IntPtr.Zero);
                foreach (Point3d intersectionPoint in collection)
                {
                    intersectionPointList.Add(intersectionPoint);
                }
            }

            // Tworzenie dwolinii przylegajacej do znaku
            ZwSoft.ZwCAD.DatabaseServices.Polyline sign = new ZwSoft.ZwCAD.DatabaseServices.Polyline();
            // Vertices follow the order of the intersection points: first the crossings of the +25
            // line, then those of the -25 line.
            for (int i = 0; i < intersectionPointList.Count; i++)
            {
                Point2d p = new Point2d(intersectionPointList[i].X, intersectionPointList[i].Y);
                sign.AddVertexAt(i, p, 0, 0, 0);
            }

            // The corner point takes X from vertex 3 and Y from vertex 0. Two points 5 units from
            // it, one straight up and one straight right, become the ends of a rounded corner.
            Point2d pnt1 = new Point2d(sign.GetPoint2dAt(3).X, sign.GetPoint2dAt(0).Y);
            Point2d overKeyPnt1 = new Point2d(pnt1.X, pnt1.Y + 5);
            Point2d rightKeyPnt1 = new Point2d(pnt1.X + 5, pnt1.Y);
            // Bulge is tan(angle/4), and the angle comes from the chord of a radius-5 arc. With
            // chord √50 ≈ 7.071: asin(0.7071) = π/4, doubled gives π/2, and tan(π/8) ≈ 0.414. So
            // the segment between the two new points is a quarter circle of radius 5.
            double bulge1 = Math.Tan(2 * Math.Asin(overKeyPnt1.GetDistanceTo(rightKeyPnt1) / 10) / 4);
            // Inserted at index 4, after the last intersection vertex; the bulge sits on the first
            // of the pair, so that segment becomes the arc.
            sign.AddVertexAt(4, overKeyPnt1, bulge1, 0, 0);
            sign.AddVertexAt(5, rightKeyPnt1, 0, 0, 0);

            // Computed after the first insertion. This is safe because inserting at index 4 leaves
            // indices 1 and 2 unchanged. It mirrors the first corner, with points 5 down and 5
            // left.
            Point2d pnt2 = new Point2d(sign.GetPoint2dAt(1).X, sign.GetPoint2dAt(2).Y);
            Point2d overKeyPnt2 = new Point2d(pnt2.X, pnt2.Y - 5);
            Point2d rightKeyPnt2 = new Point2d(pnt2.X - 5, pnt2.Y);
            // Inserting at 2 and then 3 places this corner between the original vertices 1 and 2.
            // Old vertices 2 and 3 and the first corner move up by two places.
            sign.AddVertexAt(2, overKeyPnt2, bulge1, 0, 0);
            sign.AddVertexAt(3, rightKeyPnt2, 0, 0, 0);
            sign.Closed = true;

            btr2.AppendEntity(sign);
            tr.AddNewlyCreatedDBObject(sign, true);

            // Ustawianie warstwy, kolor
            string layerName = "ZWTraffic_Color_255_0_0";

            // The red layer is created on first use and reused on later calls. Its RGB color is
            // applied through ByLayer on the entities below.
            if (!lt.Has(layerName))
            {
                lt.UpgradeOpen();
                var newLayer = new ZwSoft.ZwCAD.DatabaseServices.LayerTableRecord
                {
                    Name = layerName,
                    Color = ZwSoft.ZwCAD.Colors.Color.FromRgb(255, 0, 0)
                };
                lt.Add(newLayer);
                tr.AddNewlyCreatedDBObject(newLayer, true);
            }

            sign.Layer = layerName;
            sign.Color = ZwSoft.ZwCAD.Colors.Color.FromColorIndex(ZwSoft.ZwCAD.Colors.ColorMethod.ByLayer, 256);

            // Tworzenie hatcha dla znaku
            var hatch = new ZwSoft.ZwCAD.DatabaseServices.Hatch();
            hatch.SetDatabaseDefaults();
            hatch.SetHatchPattern(ZwSoft.ZwCAD.DatabaseServices.HatchPatternType.PreDefined, "SOLID");

            // The hatch must be appended and added to the transaction before AppendLoop, because
            // the loop refers to the outline by its ObjectId, which exists only once the outline
            // is in the database.
            btr2.AppendEntity(hatch);
            tr.AddNewlyCreatedDBObject(hatch, true);

            hatch.AppendLoop(ZwSoft.ZwCAD.DatabaseServices.HatchLoopTypes.Outermost, new ZwSoft.ZwCAD.DatabaseServices.ObjectIdCollection { sign.Id });
            hatch.EvaluateHatch(true);

            hatch.Layer = layerName;
            hatch.Color = ZwSoft.ZwCAD.Colors.Color.FromColorIndex(ZwSoft.ZwCAD.Colors.ColorMethod.ByLayer, 256);

            // Commits the caller's transaction, so the caller must not commit or use it
            // afterwards.
            tr.Commit();
        }

        /// <summary>
        /// Does nothing if the target block already exists. The target name is built as in E17,
        /// with "7" in the fourth place.
        /// </summary>
        internal static void E18(ZwSoft.ZwCAD.DatabaseServices.BlockReference SV, ZwSoft.ZwCAD.DatabaseServices.Transaction tr)
        {
            ZwSoft.ZwCAD.DatabaseServices.Database currDB = SV.Database;
            ZwSoft.ZwCAD.DatabaseServices.BlockTableRecord btr1 = (ZwSoft.ZwCAD.DatabaseServices.BlockTableRecord)tr.GetObject(SV.BlockTableRecord, ZwSoft.ZwCAD.DatabaseServices.OpenMode.ForRead);
            ZwSoft.ZwCAD.DatabaseServices.BlockTable bt = (ZwSoft.ZwCAD.DatabaseServices.BlockTable)tr.GetObject(currDB.BlockTableId, ZwSoft.ZwCAD.DatabaseServices.OpenMode.ForRead);
            ZwSoft.ZwCAD.DatabaseServices.LayerTable lt = (ZwSoft.ZwCAD.DatabaseServices.LayerTable)tr.GetObject(currDB.LayerTableId, ZwSoft.ZwCAD.DatabaseServices.OpenMode.ForRead);

            string targetBlockName = btr1.Name.Substring(0, 3) + "7" + btr1.Name.Substring(4);
            if (bt.Has(targetBlockName))
            {
                return;
            }
            bt.UpgradeOpen();
            ZwSoft.ZwCAD.DatabaseServices.BlockTableRecord targetBlock = new ZwSoft.ZwCAD.DatabaseServices.BlockTableRecord
            {
                Name = targetBlockName,
                Origin = btr1.Origin
            };
            bt.Add(targetBlock);
            tr.AddNewlyCreatedDBObject(targetBlock, true);

            foreach (ZwSoft.ZwCAD.DatabaseServices.ObjectId objId in btr1)
            {
                ZwSoft.ZwCAD.DatabaseServices.Entity ent = tr.GetObject(objId, ZwSoft.ZwCAD.DatabaseServices.OpenMode.ForRead) as ZwSoft.ZwCAD.DatabaseServices.Entity;
                if (ent == null) continue;

                // Sprawdzanie koloru i warstwy obiektu
                bool skip = false;

                // An entity is treated as red if it uses ACI 1, uses RGB 255,0,0, or is ByLayer on
                // an existing layer with either of those colors. Red entities are not copied. Any
                // other color method, such as ByBlock, is copied.
                if (ent.Color.ColorMethod == ZwSoft.ZwCAD.Colors.ColorMethod.ByAci && ent.Color.ColorIndex == 1)
                {
                    skip = true;
                }
                else if (ent.Color.ColorMethod == ZwSoft.ZwCAD.Colors.ColorMethod.ByColor &&
                         ent.Color.Red == 255 && ent.Color.Green == 0 && ent.Color.Blue == 0)
                {
                    skip = true;
                }
                else if (ent.Color.ColorMethod == ZwSoft.ZwCAD.Colors.ColorMethod.ByLayer &&
                         lt.Has(ent.Layer))
                {
                    var layer = (ZwSoft.ZwCAD.DatabaseServices.LayerTableRecord)tr.GetObject(lt[ent.Layer], ZwSoft.ZwCAD.DatabaseServices.OpenMode.ForRead);
                    var layerColor = layer.Color;
                    if ((layerColor.ColorMethod == ZwSoft.ZwCAD.Colors.ColorMethod.ByAci && layerColor.ColorIndex == 1) ||
                        (layerColor.ColorMethod == ZwSoft.ZwCAD.Colors.ColorMethod.ByColor && layerColor.Red == 255 && layerColor.Green == 0 && layerColor.Blue == 0))
                    {
                        skip = true;
                    }
                }

                if (skip)
                    continue;

                // Tworzenie kopii obiektu
                ZwSoft.ZwCAD.DatabaseServices.Entity newEnt = ent.Clone() as ZwSoft.ZwCAD.DatabaseServices.Entity;
                if (newEnt != null)
                {
                    targetBlock.AppendEntity(newEnt);
                    tr.AddNewlyCreatedDBObject(newEnt, true);
                }
            }

            // Commits the caller's transaction, as E17 does.
            tr.Commit();
        }

        /// <summary>
        /// Measures the reference's extents with its rotation temporarily set to 0, then restores
        /// the rotation, so the size is taken in the block's own axes. This writes to the
        /// reference, so it must be open for write. Returns height first, then width.
        /// </summary>
        private static (double, double) getDimensions(ZwSoft.ZwCAD.DatabaseServices.BlockReference SV)
        {
            double startRotation = SV.Rotation;
            SV.Rotation = 0;
            double height = SV.GeomExtents.MaxPoint.Y - SV.GeomExtents.MinPoint.Y;
            double width = SV.GeomExtents.MaxPoint.X - SV.GeomExtents.MinPoint.X;
            SV.Rotation = startRotation;
            return (height, width);
        }

        /// <summary>
        /// Counts a polyline as white for any of these: ACI 7 or 255; RGB 255,255,255; or ByLayer
        /// on an existing layer with one of those colors. Any other color method is not white.
        /// Returns the source entities themselves, not copies, and keeps open and closed polylines
        /// alike.
        /// </summary>
        private static List<ZwSoft.ZwCAD.DatabaseServices.Polyline> findWhitePolylines(ZwSoft.ZwCAD.DatabaseServices.BlockTableRecord sourceBlock, ZwSoft.ZwCAD.DatabaseServices.LayerTable lt, ZwSoft.ZwCAD.DatabaseServices.Transaction tr)
        {
            List<ZwSoft.ZwCAD.DatabaseServices.Polyline> whitePolylines = new List<ZwSoft.ZwCAD.DatabaseServices.Polyline>();

            foreach (ZwSoft.ZwCAD.DatabaseServices.ObjectId objId in sourceBlock)
            {
                ZwSoft.ZwCAD.DatabaseServices.Entity ent = tr.GetObject(objId, ZwSoft.ZwCAD.DatabaseServices.OpenMode.ForRead) as ZwSoft.ZwCAD.DatabaseServices.Entity;
                if (ent is ZwSoft.ZwCAD.DatabaseServices.Polyline pl)
                {
                    bool isWhite = false;

                    if (pl.Color.ColorMethod == ZwSoft.ZwCAD.Colors.ColorMethod.ByAci)
                    {
                        if (pl.Color.ColorIndex == 7 || pl.ColorIndex == 255)
                        {
                            isWhite = true;
                        }
                    }
                    else if (pl.Color.ColorMethod == ZwSoft.ZwCAD.Colors.ColorMethod.ByColor)
                    {
                        if (pl.Color.Red == 255 && pl.Color.Green == 255 && pl.Color.Blue == 255)
                        {
                            isWhite = true;
                        }
                    }
                    else if (pl.Color.ColorMethod == ZwSoft.ZwCAD.Colors.ColorMethod.ByLayer)
                    {
                        if (lt.Has(pl.Layer))
                        {
                            var layer = tr.GetObject(lt[pl.Layer], ZwSoft.ZwCAD.DatabaseServices.OpenMode.ForRead) as ZwSoft.ZwCAD.DatabaseServices.LayerTableRecord;
                            if (layer != null)
                            {
                                var layerColor = layer.Color;
                                if ((layerColor.ColorMethod == ZwSoft.ZwCAD.Colors.ColorMethod.ByAci && (layerColor.ColorIndex == 7 || layerColor.ColorIndex == 255)) ||
                                    (layerColor.ColorMethod == ZwSoft.ZwCAD.Colors.ColorMethod.ByColor && layerColor.Red == 255 && layerColor.Green == 255 && layerColor.Blue == 255))
                                {
                                    isWhite = true;
                                }
                            }
                        }
                    }

                    if (isWhite)
                    {
                        whitePolylines.Add(pl);
                    }
                }
            }
            return whitePolylines;
        }
    }
}
