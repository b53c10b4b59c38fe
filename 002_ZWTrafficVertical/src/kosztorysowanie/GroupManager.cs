/*
 * Finds the group an entity belongs to and lists that group's entities. Only the first group
 * returned by GroupReader is used.
 */
using Library;
using ZWLibrary;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;

namespace kosztorysowanie
{
    public class GroupManager
    {
        Document doc = Application.DocumentManager.MdiActiveDocument;
        Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

        /// <summary>
        /// Returns the first group that contains Ob, or null when there is none. An empty ids
        /// collection makes ids[0] throw, and the catch turns that into null.
        /// </summary>
        public Group getGroup(ObjectId Ob, ITextProvider txts)
        {
            Group gr = null;

            using (Transaction tr = doc.TransactionManager.StartTransaction())
            {

                ObjectIdCollection ids = GroupReader.GetGroups(Ob, tr);
                try
                {
                    gr = tr.GetObject(ids[0], OpenMode.ForRead) as Group;
                }
                catch
                {
                    return null;
                }
                tr.Commit();
              
            }

    

            return gr;
        }

        /// <summary>
        /// Returns the group's entity ids and puts the first one into slupek. An empty group makes
        /// ids[0] throw.
        /// </summary>
        public ObjectIdCollection getGroupComponents(Group grupa, out ObjectId slupek)
        {
            ObjectIdCollection ids = new ObjectIdCollection(grupa.GetAllEntityIds());
            slupek = ids[0];

            return ids;
        }


    }
}
