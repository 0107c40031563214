// Stand-in for Rhino.exe, the host program: mono Rhino.exe [--version N] <plug-in.rhp>...
// loads each plug-in, prints the panels it registers, then runs the command names read from standard input.
using Rhino.Commands;
using Rhino.PlugIns;
using Rhino.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Rhino
{
    public static class Program
    {
        public static List<Command> Commands { get; } = new List<Command>();

        public static int Main(string[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--version")
                {
                    RhinoApp.Version = new Version(int.Parse(args[++i]), 0);
                    continue;
                }
                int panels = Panels.Registered.Count;
                string errorMessage = LoadPlugIn(args[i], out _);
                if (errorMessage != null)
                {
                    RhinoApp.WriteLine($"Unable to load {args[i]}: {errorMessage}");
                    return 1;
                }
                foreach (var panel in Panels.Registered.Skip(panels))
                {
                    RhinoApp.WriteLine($"Panel registered: {panel.Caption} ({panel.Type.FullName})");
                }
            }
            RhinoApp.WriteLine($"Rhino {RhinoApp.Version}, commands: {string.Join(", ", Commands.Select(c => c.EnglishName))}");

            string name;
            while ((name = Console.ReadLine()) != null)
            {
                name = name.Trim();
                if (name.Length == 0)
                {
                    continue;
                }
                var command = Commands.Find(c => string.Equals(c.EnglishName, name, StringComparison.OrdinalIgnoreCase));
                if (command == null)
                {
                    RhinoApp.WriteLine($"Unknown command: {name}");
                    continue;
                }
                try
                {
                    RhinoApp.WriteLine($"{command.EnglishName}: {command.Run(RhinoDoc.ActiveDoc, RunMode.Interactive)}");
                }
                catch (Exception ex)
                {
                    RhinoApp.WriteLine($"{command.EnglishName} failed: {ex.GetBaseException().Message}");
                }
            }
            return 0;
        }

        /// <summary>
        /// Loads a plug-in as Rhino does: creates its PlugIn, calls OnLoad and creates its commands.
        /// Returns null when it loaded, else the error.
        /// </summary>
        public static string LoadPlugIn(string path, out PlugIn plugIn)
        {
            var assembly = Assembly.LoadFrom(path);
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                // types whose base class is missing here (WPF under Mono) are left out
                types = ex.Types.Where(t => t != null).ToArray();
            }
            var concrete = types.Where(t => !t.IsAbstract).ToList();
            plugIn = (PlugIn)Activator.CreateInstance(concrete.Single(t => t.IsSubclassOf(typeof(PlugIn))));
            string errorMessage = "";
            if (plugIn.Load(ref errorMessage) != LoadReturnCode.Success)
            {
                return errorMessage;
            }
            Commands.AddRange(concrete.Where(t => t.IsSubclassOf(typeof(Command))).Select(t => (Command)Activator.CreateInstance(t)));
            return null;
        }
    }
}
