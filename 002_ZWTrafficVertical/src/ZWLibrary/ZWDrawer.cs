/*
 * Adds a new entity to a block table record inside the caller's transaction, and defaults to the
 * active drawing's current space opened for write.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using Application = ZwSoft.ZwCAD.ApplicationServices.Core.Application;

namespace ZWLibrary
{
    public static class ZWDrawer
    {
        /// <summary>
        /// appends entity to space, to the current space when space is null
        /// </summary>
        public static ObjectId Add(Entity entity, Transaction tr, BlockTableRecord space = null)
        {
            if (space == null)
            {
                Database db = Application.DocumentManager.MdiActiveDocument.Database;
                space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
            }
            ObjectId id = space.AppendEntity(entity);
            // Registering the new object with tr makes it commit or abort along with the rest of
            // the transaction.
            tr.AddNewlyCreatedDBObject(entity, true);
            return id;
        }
    }
}
