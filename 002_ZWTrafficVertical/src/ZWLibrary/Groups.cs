/*
 * Reads the groups of the active drawing. GroupReader scans the group dictionary inside the
 * caller's transaction and collects the ids of groups that contain an entity. GroupFactory opens
 * one group by id in its own short transaction.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using Application = ZwSoft.ZwCAD.ApplicationServices.Core.Application;

namespace ZWLibrary
{
    public static class GroupReader
    {
        /// <summary>
        /// ids of the groups that hold the entity
        /// </summary>
        public static ObjectIdCollection GetGroups(ObjectId entityId, Transaction tr)
        {
            ObjectIdCollection result = new ObjectIdCollection();
            // The database comes from the active document rather than from tr, so tr must belong
            // to that drawing.
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            DBDictionary groups = (DBDictionary)tr.GetObject(db.GroupDictionaryId, OpenMode.ForRead);
            foreach (DBDictionaryEntry entry in groups)
            {
                Group group = tr.GetObject(entry.Value, OpenMode.ForRead) as Group;
                // The as-cast skips entries that are not groups, and an entity found in several
                // groups yields each group's id.
                if (group != null && System.Array.IndexOf(group.GetAllEntityIds(), entityId) >= 0)
                {
                    result.Add(entry.Value);
                }
            }
            return result;
        }
    }

    public static class GroupFactory
    {
        public static Group Get(ObjectId groupId)
        {
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                Group group = (Group)tr.GetObject(groupId, OpenMode.ForRead);
                tr.Commit();
                return group;
            }
        }
    }
}
