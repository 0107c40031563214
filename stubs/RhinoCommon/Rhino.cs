// Stand-in for Rhino (RhinoCommon): the application, its one document and its units.
using Rhino.Display;
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace Rhino
{
    public static class RhinoApp
    {
        /// <summary>
        /// Settable here; read-only in RhinoCommon.
        /// </summary>
        public static Version Version { get; set; } = new Version(7, 0);

        public static int ExeVersion => Version.Major;

        public static void WriteLine(string message)
        {
            Console.WriteLine(message);
        }

        /// <summary>
        /// Understands only <c>_-Import "&lt;file&gt;" …</c>; any other script fails.
        /// </summary>
        public static bool RunScript(string script, bool echo)
        {
            var import = Regex.Match(script, "^_-Import \"([^\"]+)\"");
            return import.Success && RhinoDoc.ActiveDoc.Import(import.Groups[1].Value);
        }
    }

    public enum UnitSystem
    {
        Millimeters,
        Centimeters,
        Meters
    }

    public class ViewTable
    {
        public RhinoView ActiveView { get; set; } = new RhinoView();

        /// <summary>
        /// Does nothing here; Rhino redraws the views.
        /// </summary>
        public void Redraw()
        {
        }
    }

    public class RhinoDoc
    {
        public static RhinoDoc ActiveDoc { get; } = new RhinoDoc();

        public UnitSystem ModelUnitSystem { get; set; } = UnitSystem.Millimeters;

        public ViewTable Views { get; } = new ViewTable();

        /// <summary>
        /// Imports 3dm, obj and stl files; glb and gltf from Rhino 8 on.
        /// </summary>
        public bool Import(string path)
        {
            var extension = Path.GetExtension(path).ToLowerInvariant();
            var readable = extension == ".3dm" || extension == ".obj" || extension == ".stl"
                || (RhinoApp.Version.Major >= 8 && (extension == ".glb" || extension == ".gltf"));
            if (!readable || !File.Exists(path))
            {
                return false;
            }
            RhinoApp.WriteLine("Imported " + path);
            return true;
        }
    }
}
