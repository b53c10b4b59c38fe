// Stand-in of ZWCAD's runtime types, written from what the plug-in calls: not ZWCAD itself.
using System;

namespace ZwSoft.ZwCAD.Runtime
{
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandMethodAttribute : Attribute
    {
        public string GlobalName { get; }

        public CommandMethodAttribute(string globalName)
        {
            GlobalName = globalName;
        }
    }

    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }

    /// <summary>
    /// Three members only; the library's enum has many.
    /// </summary>
    public enum ErrorStatus
    {
        OK,
        NoDocument,
        LicenseExpired
    }

    public enum LispDataType
    {
        Point2d = 5002,
        Text = 5005,
        SelectionSet = 5007
    }
}

namespace ZwSoft.ZwCAD.GraphicsInterface
{
    /// <summary>the plug-in only names this namespace</summary>
    public static class Placeholder
    {
    }
}
