/*
 * Works with block definitions of the drawing that is active at the time. One type looks up model
 * space's id in a transaction of its own, and one creates a definition under a name not yet taken.
 * One copies entities into an existing definition, and one gets a block named after a dwg file,
 * defining it from that file only when the drawing lacks it. Apart from the model-space lookup,
 * each works in the caller's transaction and leaves committing to it.
 */
using System.IO;
using ZwSoft.ZwCAD.DatabaseServices;
using Application = ZwSoft.ZwCAD.ApplicationServices.Core.Application;

namespace ZWLibrary
{
    public class Blocks
    {
        /// <summary>
        /// Set from the document active when the instance is created, not when ModelSpace is
        /// called.
        /// </summary>
        Database _db = Application.DocumentManager.MdiActiveDocument.Database;

        public ObjectId ModelSpace()
        {
            using (Transaction tr = _db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
                ObjectId id = bt[BlockTableRecord.ModelSpace];
                tr.Commit();
                return id;
            }
        }
    }

    public static class BlockFactory
    {
        /// <summary>
        /// new block definition under a free name made from name
        /// </summary>
        public static BlockTableRecord CreatePseudoAnonymous(string name, Transaction tr)
        {
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForWrite);
            string freeName = name;
            // Each try appends a number to the original name. With "Sign" and "Sign1" taken, the
            // loop tries "Sign1" and stops at "Sign2".
            for (int i = 1; bt.Has(freeName); i++)
            {
                freeName = name + i;
            }
            BlockTableRecord btr = new BlockTableRecord { Name = freeName };
            bt.Add(btr);
            // The new record belongs to the caller's transaction and is kept only if that
            // transaction commits.
            tr.AddNewlyCreatedDBObject(btr, true);
            return btr;
        }
    }

    public class BlockDef
    {
        ObjectId _blockId;

        public BlockDef(ObjectId blockId)
        {
            _blockId = blockId;
        }

        /// <summary>
        /// copies entities into the block definition
        /// </summary>
        public void Insert(ObjectIdCollection ids, Transaction tr)
        {
            BlockTableRecord btr = (BlockTableRecord)tr.GetObject(_blockId, OpenMode.ForWrite);
            foreach (ObjectId id in ids)
            {
                // The clone is not in any database yet, so the source entity stays where it is and
                // only the copy lands in the definition.
                Entity copy = (Entity)((Entity)tr.GetObject(id, OpenMode.ForRead)).Clone();
                btr.AppendEntity(copy);
                tr.AddNewlyCreatedDBObject(copy, true);
            }
        }
    }

    public class BlockImporter
    {
        /// <summary>
        /// block named after the dwg file, defined from it when the drawing has none
        /// </summary>
        public void Import(string path, Database db, Transaction tr, out ObjectId blockId)
        {
            string name = Path.GetFileNameWithoutExtension(path);
            BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
            // An existing definition of that name is used as it is, and the file is not read, so a
            // changed dwg does not redefine the block.
            if (bt.Has(name))
            {
                blockId = bt[name];
                return;
            }
            using (Database source = new Database(false, true))
            {
                source.ReadDwgFile(path, FileShare.Read, true, "");
                blockId = db.Insert(name, source, false);
            }
        }
    }
}
