/*
 * Builds the registry key path for an application from its name and version, adding the module as
 * a last segment when the module's ToString is not empty.
 */
using System.Linq;

namespace License
{
    /// <summary>
    /// read state of an application from register
    /// </summary>
    public class ApplicationStateReader : Apka
    {
        public ApplicationStateReader(Apka app) : base(app)
        {
        }

        protected string getRegPath()
        {
            string result = @"SOFTWARE\BRAMETIX\" + _app.ToString() + @"\" + _ver.ToString();
            // A FullModule returns an empty string, so no module segment is added for it.
            if (_module.ToString().Length != 0)
            {
                result += @"\" + _module.ToString();
            }
            return result;
        }
    }
}
