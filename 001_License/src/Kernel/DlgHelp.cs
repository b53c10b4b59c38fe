/*
 * A help entry that stores a help file path and topic id through its base, with a Define step that
 * does nothing.
 */
using System.Windows.Forms;

namespace Library
{
    public class DlgHelp : IHelp
    {
        public DlgHelp(string path, string topic) : base(path, topic) { }

        public override void Define()
        {
        }
    }
}
