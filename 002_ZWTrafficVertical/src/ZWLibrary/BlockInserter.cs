/*
 * Inserter that keeps a block reference, the id of a space and a transaction until Insert, which
 * opens that space for write and hands the reference to ZWDrawer.Add.
 */
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    /// <summary>
    /// puts block reference into space
    /// </summary>
    public class BlockInserter
    {
        BlockReference _blockReference;
        ObjectId _spaceId;
        Transaction _tr;

        public BlockInserter(BlockReference blockReference, ObjectId spaceId, Transaction tr)
        {
            _blockReference = blockReference;
            _spaceId = spaceId;
            _tr = tr;
        }

        public void Insert()
        {
            ZWDrawer.Add(_blockReference, _tr, (BlockTableRecord)_tr.GetObject(_spaceId, OpenMode.ForWrite));
        }
    }
}
