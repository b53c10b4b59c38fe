using System.Windows.Forms;

namespace Library
{
    public abstract class IHelp
    {
        public abstract void Define();

        private string _path;
        private string _topicId;

        public IHelp(string path, string topic)
        {
            _path = path;
            _topicId = topic;
        }

        /// <summary>
        /// CHM topic id of this help
        /// </summary>
        public string helpID()
        {
            return _topicId;
        }

        /// <summary>
        /// path to help file
        /// </summary>
        /// <returns></returns>
        public string helppath()
        {
            return _path;
        }
    }
}
