/*
 * Supplies the host side that web pages reach through a launch service. RhinoEventProcesser
 * answers requests for a viewport screenshot, a save-file path, the Rhino version, model import
 * and closing. The view model builds that processor, sets its close action, and hands it to the
 * launch service together with the web view. It also exposes window size properties that raise
 * change notifications for binding.
 */
using Rhino.Display;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;


namespace AIMRhino
{
    // 创建ViewModel
    class MainWindowViewModel : INotifyPropertyChanged
    {
        private Air.Common.LaunchService launchService;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the setters below pass no
        /// string.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string propertyName = "") { if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); } }
        private int mainWindowHeight = 700;
        public int MainWindowHeight { get => mainWindowHeight; set { mainWindowHeight = value; OnPropertyChanged(); } }
        private int mainWindowWidth = 1024;
        public int MainWindowWidth { get => mainWindowWidth; set { mainWindowWidth = value; OnPropertyChanged(); } }

        public MainWindowViewModel(Microsoft.Web.WebView2.Wpf.WebView2 webView, Action close = null)
        {
           var ep = new RhinoEventProcesser();
            ep.CloseAction = close;
            launchService = new Air.Common.LaunchService(webView,ep);
        }
    }
    class RhinoEventProcesser : Air.Common.IEventProcesser
    {
        public Action CloseAction { get; set; }
        public void Close()
        {
            // Requires CloseAction to have been set. The view model constructor passes its
            // optional close argument straight through, so that argument may be null.
            CloseAction();
        }
        public string GetScreenshotBase64(int width, int height)
        {
            // Uses the active view of the active document; with no active view the method returns
            // null instead of an image.
            var rhinoView=Rhino.RhinoDoc.ActiveDoc.Views.ActiveView;
            if (rhinoView==null)
                return null;
            // Renders at exactly the requested pixel size with no grid, axes or transparency, so
            // the image shows the model over the view background.
            var settings = new Rhino.Display.ViewCapture()
            {
                Width = width,
                Height = height,
                ScaleScreenItems = false,
                DrawAxes = false,
                DrawGrid = false,
                DrawGridAxes = false,
                TransparentBackground = false
            };
            Bitmap bitmap = settings.CaptureToBitmap(rhinoView);
            if (bitmap != null)
            {
                var memoryStream = new MemoryStream();
                bitmap.Save(memoryStream, ImageFormat.Png);
               return Convert.ToBase64String(memoryStream.ToArray());
            }
            return null;
        }

        public string GetFileDialog(string name, string ext)
        {
            var saveFileDialog = new Rhino.UI.SaveFileDialog();
            saveFileDialog.DefaultExt = ext;
            saveFileDialog.FileName = name;
            // The filter is label|pattern, with the leading dot trimmed only for the pattern: ext
            // ".obj" gives ".obj|*.obj" and ext "obj" gives "obj|*.obj".
            saveFileDialog.Filter = ext + "|*." + ext.TrimStart('.');
            var filePath = "";
            if (saveFileDialog.ShowSaveDialog() == true)
            {
                filePath = saveFileDialog.FileName;
            }
            // A cancelled dialog yields an empty string, not null.
            return filePath;
        }

        public string GetVersion()
        {
            return "Rhino/" + Rhino.RhinoApp.ExeVersion;
        }

        public bool ImportModel(string filePath)
        {
            Air.Common.Logger.Log("*************ImportModel**************");
            Air.Common.Logger.Log(filePath);
            // 检查文件是否存在
            if (!File.Exists(filePath))
            {
                Rhino.RhinoApp.WriteLine($"文件不存在: {filePath}");
                return false;
            }

            var doc = Rhino.RhinoDoc.ActiveDoc;
            
            // During the import the document units are set to centimetres before Rhino 8 and to
            // metres from Rhino 8 on. Every later exit path restores the saved units.
            var unitSystemBeforeImport = doc.ModelUnitSystem; // 存储当前的默认单位系统
            if (Rhino.RhinoApp.Version.Major < 8)
            {
                doc.ModelUnitSystem = Rhino.UnitSystem.Centimeters;
            }
            else
            {
                doc.ModelUnitSystem = Rhino.UnitSystem.Meters;
            }

            try
            {
                // Before Rhino 8, a non-OBJ file is loaded as a glTF model with SharpGLTF and
                // saved as OBJ in a folder named after the file, beside it. For example,
                // C:\in\car.glb becomes C:\in\car\car.obj, which is imported instead.
                if (Rhino.RhinoApp.Version.Major < 8 && !IsObjFile(filePath))
                {
                    var receiveDir=Path.GetDirectoryName(filePath);
                    var receiveFileName = Path.GetFileNameWithoutExtension(filePath);
                    var modelGeneratePath = Path.Combine(receiveDir, receiveFileName);
                    Directory.CreateDirectory(modelGeneratePath);
                    var objPath=Path.Combine(modelGeneratePath, receiveFileName + ".obj");
                    Air.Common.Logger.Log(objPath);
                    Air.Common.Logger.Log("***********TO OBJ*************");
                    var root=SharpGLTF.Schema2.ModelRoot.Load(filePath);
                    SharpGLTF.Schema2.Toolkit.SaveAsWavefront(root, objPath);
                    filePath = objPath;
                }
                // Runs Rhino's scripted Import command with the path in quotes so spaces survive,
                // requests centimetre model units and confirms with Enter. RunScript's result
                // decides the return value.
                var cmd = string.Format("_-Import \"{0}\" _ModelUnits=_Centimeters _Enter", filePath);
                var result = Rhino.RhinoApp.RunScript(cmd, false);
                if (result)
                {
                    doc.ModelUnitSystem = unitSystemBeforeImport;
                    doc.Views.Redraw();
                    return true;
                }
                doc.ModelUnitSystem = unitSystemBeforeImport;
                doc.Views.Redraw();
                return false;

            }
            catch (Exception ex)
            {
                Rhino.RhinoApp.WriteLine($"导入失败: {ex.Message}");
                doc.ModelUnitSystem = unitSystemBeforeImport;
                return false;
            }
        }
        private static bool IsObjFile(string filePath)
        {
            // Compares the extension case-insensitively, so ".OBJ" and ".obj" both count.
            return Path.GetExtension(filePath).Equals(".obj", StringComparison.OrdinalIgnoreCase);
        }
    }
}
