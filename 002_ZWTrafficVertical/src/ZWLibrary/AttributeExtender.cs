/*
 * Finds an attribute of a block reference by tag and changes its text, both within the caller's
 * transaction. SetAttribute goes through GetAttribute, so the tag match ignores case and a tag the
 * reference lacks leaves it unchanged.
 */
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    public static class AttributeExtender
    {
        /// <summary>
        /// attribute of the block reference with that tag, null when it has none
        /// </summary>
        public static AttributeReference GetAttribute(this BlockReference br, string tag, Transaction tr)
        {
            foreach (ObjectId id in br.AttributeCollection)
            {
                AttributeReference attribute = (AttributeReference)tr.GetObject(id, OpenMode.ForRead);
                // Passing true makes the comparison ignore case, so the tag "no" matches an
                // attribute tagged "NO".
                if (string.Compare(attribute.Tag, tag, true) == 0)
                {
                    return attribute;
                }
            }
            return null;
        }

        public static void SetAttribute(this BlockReference br, string tag, string value, Transaction tr)
        {
            AttributeReference attribute = br.GetAttribute(tag, tr);
            if (attribute == null)
            {
                return;
            }
            // GetAttribute opened it for read, so it is upgraded before its text is written.
            attribute.UpgradeOpen();
            attribute.TextString = value;
        }
    }
}
