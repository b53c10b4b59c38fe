using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    public static class XData
    {
        /// <summary>
        /// XData of the object for appName, null when it has none
        /// </summary>
        public static ResultBuffer Get(ObjectId id, string appName)
        {
            using (Transaction tr = id.Database.TransactionManager.StartTransaction())
            {
                ResultBuffer rb = tr.GetObject(id, OpenMode.ForRead).GetXDataForApplication(appName);
                tr.Commit();
                return rb;
            }
        }
    }
}
