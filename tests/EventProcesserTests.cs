using Air.Common;
using Rhino;
using Rhino.Display;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The page's calls, as JavascriptFunctionInterop hands them to each plug-in's RhinoEventProcesser.
    /// </summary>
    public class EventProcesserTests : IDisposable
    {
        /// <summary>
        /// New folder per test: xUnit builds one instance per test, and Dispose deletes the folder
        /// with its contents.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly StringWriter console = new StringWriter();
        /// <summary>
        /// Real streams are kept so Dispose can restore them; tests swap in a reader or capture the
        /// output.
        /// </summary>
        private readonly TextWriter stdout = Console.Out;
        private readonly TextReader stdin = Console.In;

        static EventProcesserTests()
        {
            // Mono looks for a referenced assembly as .dll or .exe only: find the plug-ins as .rhp
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                // A reference to AIRRhino is looked for as AIRRhino.rhp beside the test assembly;
                // null lets resolution fail as usual.
                var rhp = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, new AssemblyName(e.Name).Name + ".rhp");
                return File.Exists(rhp) ? Assembly.LoadFrom(rhp) : null;
            };
        }

        public EventProcesserTests()
        {
            Directory.CreateDirectory(folder);
            Console.SetOut(console);
        }

        public void Dispose()
        {
            Console.SetOut(stdout);
            Console.SetIn(stdin);
            // Undoes the static state that tests change, because the document is one shared
            // instance.
            RhinoApp.Version = new Version(7, 0);
            RhinoDoc.ActiveDoc.Views.ActiveView = new RhinoView();
            Directory.Delete(folder, true);
        }

        private static IEventProcesser Processer(string plugIn, Action close = null)
        {
            // Any name other than "AIR" gives the AIM processer.
            if (plugIn == "AIR")
            {
                return new AIRRhino.RhinoEventProcesser { CloseAction = close };
            }
            return new AIMRhino.RhinoEventProcesser { CloseAction = close };
        }

        private string CopyModel(string name)
        {
            var path = Path.Combine(folder, name);
            // model.gltf must be in the output folder; the copy keeps converted files inside the
            // temp folder.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "model.gltf"), path);
            return path;
        }

        [Theory]
        [InlineData("AIR")]
        [InlineData("AIM")]
        public void ImportModel_BeforeRhino8_ConvertsGltfToObjAndImportsIt(string plugIn)
        {
            // A non-default unit, so the final assertion shows the import leaves it unchanged.
            RhinoDoc.ActiveDoc.ModelUnitSystem = UnitSystem.Meters;

            Assert.True(Processer(plugIn).ImportModel(CopyModel("model.gltf")));

            // two triangles of a unit square, scaled by 2 in a child node and moved by (10, 20, 30) in its parent
            var obj = Path.Combine(folder, "model", "model.obj");
            // Corner (1,1,0) scaled by 2 and moved gives (12,22,30); there are no vt or vn lines,
            // so faces are bare indices.
            Assert.Equal(
                new[] { "v 10 20 30", "v 12 20 30", "v 12 22 30", "v 10 22 30", "f 1 2 3", "f 1 3 4" },
                File.ReadAllLines(obj));
            Assert.Contains("Imported " + obj, console.ToString());
            Assert.Equal(UnitSystem.Meters, RhinoDoc.ActiveDoc.ModelUnitSystem);
        }

        [Theory]
        [InlineData("AIR")]
        [InlineData("AIM")]
        public void ImportModel_FromRhino8_ImportsGltfAsItIs(string plugIn)
        {
            RhinoApp.Version = new Version(8, 0);
            RhinoDoc.ActiveDoc.ModelUnitSystem = UnitSystem.Millimeters;
            var model = CopyModel("model.gltf");

            Assert.True(Processer(plugIn).ImportModel(model));

            Assert.Contains("Imported " + model, console.ToString());
            // No OBJ folder is made when glTF can be imported directly.
            Assert.False(Directory.Exists(Path.Combine(folder, "model")));
            Assert.Equal(UnitSystem.Millimeters, RhinoDoc.ActiveDoc.ModelUnitSystem);
        }

        [Theory]
        [InlineData("AIR")]
        [InlineData("AIM")]
        public void ImportModel_UnreadableFormat_FailsAndRestoresUnits(string plugIn)
        {
            RhinoApp.Version = new Version(8, 0);
            RhinoDoc.ActiveDoc.ModelUnitSystem = UnitSystem.Millimeters;

            // Rejected by its extension alone; the content is a glTF copy.
            Assert.False(Processer(plugIn).ImportModel(CopyModel("model.fbx")));

            Assert.DoesNotContain("Imported", console.ToString());
            Assert.Equal(UnitSystem.Millimeters, RhinoDoc.ActiveDoc.ModelUnitSystem);

            // before Rhino 8, a glTF file that cannot be converted to OBJ
            RhinoApp.Version = new Version(7, 0);
            var broken = Path.Combine(folder, "broken.gltf");
            File.WriteAllText(broken, "not a model");

            Assert.False(Processer(plugIn).ImportModel(broken));

            Assert.DoesNotContain("Imported", console.ToString());
            Assert.Equal(UnitSystem.Millimeters, RhinoDoc.ActiveDoc.ModelUnitSystem);
        }

        [Theory]
        [InlineData("AIR")]
        [InlineData("AIM")]
        public void ImportModel_MissingFile_ReturnsFalse(string plugIn)
        {
            var missing = Path.Combine(folder, "missing.glb");

            Assert.False(Processer(plugIn).ImportModel(missing));

            // Only checks that the path appears in the output; the wording is not checked.
            Assert.Contains(missing, console.ToString());
        }

        [Theory]
        [InlineData("AIR")]
        [InlineData("AIM")]
        public void GetScreenshotBase64_IsAPngOfTheAskedSize(string plugIn)
        {
            var png = Convert.FromBase64String(Processer(plugIn).GetScreenshotBase64(320, 200));

            using (var bitmap = new Bitmap(new MemoryStream(png)))
            {
                Assert.Equal(ImageFormat.Png, bitmap.RawFormat);
                Assert.Equal(new Size(320, 200), bitmap.Size);
            }
        }

        [Theory]
        [InlineData("AIR")]
        [InlineData("AIM")]
        public void GetScreenshotBase64_WithoutActiveView_IsNull(string plugIn)
        {
            RhinoDoc.ActiveDoc.Views.ActiveView = null;

            Assert.Null(Processer(plugIn).GetScreenshotBase64(320, 200));
        }

        [Theory]
        [InlineData("AIR")]
        [InlineData("AIM")]
        public void GetFileDialog_ProposesTheNameAndReturnsTheTypedPath(string plugIn)
        {
            Console.SetIn(new StringReader("/tmp/shot.png\n"));

            Assert.Equal("/tmp/shot.png", Processer(plugIn).GetFileDialog("shot", ".png"));
            // The proposed name is shown without the extension.
            Assert.Contains("<shot>", console.ToString());
        }

        [Theory]
        [InlineData("AIR")]
        [InlineData("AIM")]
        public void GetFileDialog_EmptyAnswer_ReturnsEmpty(string plugIn)
        {
            // An empty line cancels the prompt.
            Console.SetIn(new StringReader("\n"));

            Assert.Equal("", Processer(plugIn).GetFileDialog("shot", ".png"));
        }

        [Theory]
        [InlineData("AIR")]
        [InlineData("AIM")]
        public void GetVersion_IsRhinoAndItsVersion(string plugIn)
        {
            RhinoApp.Version = new Version(8, 1);

            // Only the major number appears: 8.1 gives "Rhino/8".
            Assert.Equal("Rhino/8", Processer(plugIn).GetVersion());
        }

        [Theory]
        [InlineData("AIR")]
        [InlineData("AIM")]
        public void Close_RunsTheCloseAction(string plugIn)
        {
            var closed = false;

            Processer(plugIn, () => closed = true).Close();

            Assert.True(closed);
        }
    }
}
