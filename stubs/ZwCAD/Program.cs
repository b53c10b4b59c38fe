// Stand-in of ZWCAD's host program: not ZWCAD itself. It loads the plug-in, calls Initialize()
// of its IExtensionApplication and runs the [CommandMethod] whose name is typed at "Command:".
using System;
using System.Linq;
using System.Reflection;
using ZwSoft.ZwCAD.Runtime;

namespace ZwSoft.ZwCAD
{
    /// <summary>
    /// Only static methods marked with CommandMethod become commands in this stub, looked up by
    /// GlobalName regardless of case. This is unlike ZWCAD, which also runs instance command
    /// methods by creating an object of their class.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("usage: ZwCAD.exe <plug-in.dll>");
                return 1;
            }
            Assembly plugin = Assembly.LoadFrom(args[0]);
            IExtensionApplication[] apps = plugin.GetTypes()
                .Where(t => typeof(IExtensionApplication).IsAssignableFrom(t) && !t.IsAbstract)
                .Select(t => (IExtensionApplication)Activator.CreateInstance(t)).ToArray();
            foreach (IExtensionApplication app in apps)
            {
                app.Initialize();
            }
            var commands = plugin.GetTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
                .Select(m => new { Method = m, Attribute = m.GetCustomAttribute<CommandMethodAttribute>() })
                .Where(c => c.Attribute != null)
                .ToDictionary(c => c.Attribute.GlobalName, c => c.Method, StringComparer.OrdinalIgnoreCase);
            while (true)
            {
                Console.Write("\nCommand: ");
                string name = Console.ReadLine();
                if (name == null)
                {
                    break;
                }
                name = name.Trim();
                if (name.Length == 0)
                {
                    continue;
                }
                MethodInfo command;
                if (!commands.TryGetValue(name, out command))
                {
                    Console.WriteLine("Unknown command \"" + name.ToUpperInvariant() + "\".");
                    continue;
                }
                try
                {
                    command.Invoke(null, null);
                }
                catch (TargetInvocationException e)
                {
                    Console.WriteLine("\n" + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
                }
            }
            foreach (IExtensionApplication app in apps)
            {
                app.Terminate();
            }
            return 0;
        }
    }
}
