// Stand-in of ZWCAD's application and documents, written from what the plug-in calls: not ZWCAD itself.
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;

namespace ZwSoft.ZwCAD.ApplicationServices.Core
{
    public static class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
    }
}

namespace ZwSoft.ZwCAD.ApplicationServices
{
    public static class Application
    {
        public static DocumentCollection DocumentManager => Core.Application.DocumentManager;
    }

    /// <summary>the open drawings; one is open when the host starts</summary>
    public class DocumentCollection
    {
        public Document MdiActiveDocument { get; set; }

        internal DocumentCollection()
        {
            MdiActiveDocument = new Document();
        }

        public Document Add(string templateFileName)
        {
            return new Document();
        }
    }

    public class Document
    {
        public Database Database { get; }
        public Editor Editor { get; }
        public TransactionManager TransactionManager => Database.TransactionManager;

        internal Document()
        {
            Database = new Database(true, false);
            Editor = new Editor(this);
        }
    }
}
