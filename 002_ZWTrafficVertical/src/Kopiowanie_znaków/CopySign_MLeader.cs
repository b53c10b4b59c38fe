/*
 * Draws a multileader for a copied sign and lets the user route it point by point. The leader is
 * first created with its arrowhead at miejsce and added to the drawing in one transaction, and its
 * ObjectId is kept. Each picked point is appended as a new last vertex in its own short
 * transaction, so the leader grows while the user picks. Picking ends on any non-OK prompt status,
 * such as Enter or Esc. A final transaction swaps the first and last vertices, so miejsce becomes
 * the last vertex and the last picked point becomes the first.
 */
using Library;
using ZWLibrary;

using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.GraphicsInterface;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

namespace Kopiowanie_znaków
{
    public class CopySign_MLeader
    {        
        public static MLeader Draw(Point3d miejsce, ITextProvider txts, BlockReference reference = null)
        {
            
      

            Document doc = Application.DocumentManager.MdiActiveDocument;

            Editor ed = doc.Editor;

            bool prompting = true;

            MLeader mleader = new MLeader();
            int leaderIndex = mleader.AddLeaderLine(miejsce);


            using (Transaction Tx = doc.TransactionManager.StartTransaction())
            {
                mleader.SetDatabaseDefaults();            
                mleader.SetArrowSymbolId(leaderIndex, doc.Database.Dimblk1);
                mleader.ArrowSize = 4;
                mleader.EnableDogleg = false;
                // Replaces the first vertex of the new leader line so it sits exactly at miejsce.
                mleader.RemoveFirstVertex(leaderIndex);
                mleader.AddFirstVertex(leaderIndex, miejsce);
                ZWDrawer.Add(mleader, Tx, null);

                Tx.Commit();
            }

            // Only the id outlives the committed transaction; each later step reopens the leader
            // by this id for writing.
            ObjectId mleaderID = mleader.Id;

            Point3dCollection collection = new Point3dCollection();
            
            PromptPointOptions pointOptions = new PromptPointOptions("\n" + txts.get("IDS_MLeader_point"));
            pointOptions.BasePoint = miejsce;
            pointOptions.UseBasePoint = true;

            while(prompting)
            {
                PromptPointResult pointResult = ed.GetPoint(pointOptions);
                // Moving the base point makes the rubber-band line for the next pick start at the
                // point just picked.
                pointOptions.BasePoint = pointResult.Value;
               
                if (pointResult.Status != PromptStatus.OK) {prompting = false;break; }
                
                if (!prompting) break;
                collection.Add(pointResult.Value);

                using (Transaction Tx = doc.TransactionManager.StartTransaction())
                {
                    mleader = Tx.GetObject(mleaderID, OpenMode.ForWrite) as MLeader;
                    mleader.AddLastVertex(leaderIndex, pointResult.Value);
                    Tx.Commit();
                }
            }


            // Only the two end vertices are exchanged here; any vertices between them keep their
            // order.
            using (Transaction Tx = doc.TransactionManager.StartTransaction())
            {
                mleader = Tx.GetObject(mleaderID, OpenMode.ForWrite) as MLeader;
                Point3d LV = mleader.GetLastVertex(0);
                Point3d FV = mleader.GetFirstVertex(0);
                mleader.RemoveFirstVertex(0);
                mleader.RemoveLastVertex(0);
                mleader.AddLastVertex(0, FV);
                mleader.AddFirstVertex(0, LV);
                Tx.Commit();
            }
            return mleader;
        }
    }
}
