/*
 * Locates the plug-in's folder from its loaded assembly file, with Configs and Templates
 * subfolders beneath it.
 */
namespace ZWTraffic.Base
{
    /// <summary>
    /// folders of the plug-in
    /// </summary>
    public static class ZWTraffic_App
    {
        public static string Path => System.IO.Path.GetDirectoryName(typeof(ZWTraffic_App).Assembly.Location);
        public static string ConfigsPath => Path + "\\Configs";
        public static string TemplatesPath => Path + "\\Templates";
    }
}
