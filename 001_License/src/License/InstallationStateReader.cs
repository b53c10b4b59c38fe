/*
 * Decides whether an application counts as uninstalled. It reads the install folder from the Path
 * value under the key that getRegPath builds, then looks there for files ending in zrx, zelx or
 * pdf; finding any of them means the application is still installed.
 */
using System;
using System.Linq;
using System.IO;
using UserPC;

namespace License
{
    public class InstallationStateReader : ApplicationStateReader
    {
        public InstallationStateReader(Apka app) : base(app)
        {
        }

        public bool IsUnInstalled()
        {
            string regPath = Rejestr.Read(getRegPath(), "Path");
            // No registry value means the application is treated as uninstalled.
            if (regPath == null)
            {
                return true;
            }

            if (hasFiles(regPath, "*zrx"))
            {
                return false;
            }
            if (hasFiles(regPath, "*zelx"))
            {
                return false;
            }
            if (hasFiles(regPath, "*pdf"))
            {
                return false;
            }

            return true;
        }

        bool hasFiles(string path, string extension)
        {
            // Patterns have no dot, so e.g. "*pdf" also matches a name like "notepdf"; a missing
            // folder makes EnumerateFiles throw.
            return Directory.EnumerateFiles((path), extension).Count() > 0;
        }
    }
}
