/*
 * Implements the operations the web page can ask of Rhino: closing through a supplied callback,
 * capturing the active view as a Base64 PNG, asking for a save path, reporting the version and
 * importing a model. During an import the document's unit system is switched to centimeters and
 * restored on every return path. Before Rhino 8, non-OBJ files are read as glTF and converted to
 * an OBJ in a sibling folder before importing.
 */
using Air.Common;
using Rhino;
using Rhino.Display;
using Rhino.UI;
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Security.Cryptography;
using System.Security.Policy;

namespace AIRRhino
{
    internal class RhinoEventProcesser : IEventProcesser
    {
        public Action CloseAction { get; set; }

        public void Close()
        {
            // The creator must set CloseAction beforehand; the callback decides whether closing
            // means the panel or the window.
            CloseAction.Invoke();
        }

        /// <summary>
        /// Returns null when there is no active view or the capture yields no bitmap. Otherwise it
        /// returns the PNG bytes of a width-by-height capture, Base64-encoded.
        /// </summary>
        public string GetScreenshotBase64(int width, int height)
        {
            RhinoView view = RhinoDoc.ActiveDoc.Views.ActiveView;
            if (view is null)
                return default; // 快速返回空值

            // Grid, axes and transparency are turned off so the image shows only the model over
            // the normal background.
            ViewCapture capture = new ViewCapture
            {
                Width = width,
                Height = height,
                ScaleScreenItems = false,
                DrawAxes = false,
                DrawGrid = false,
                DrawGridAxes = false,
                TransparentBackground = false
            };

            // 截屏
            var bm = capture.CaptureToBitmap(view);
            if (bm != null)
            {
                using (MemoryStream stream = new System.IO.MemoryStream())
                {
                    bm.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                    var bytes = stream.ToArray();
                    return Convert.ToBase64String(bytes);
                }
            }

            return default;
        }

        public string GetFileDialog(string name, string ext)
        {
            SaveFileDialog dialog = new SaveFileDialog();

            dialog.DefaultExt = ext;
            dialog.FileName = name;
            // Builds "label|*.ext": for ext ".obj" this gives ".obj|*.obj", and for "obj" it gives
            // "obj|*.obj".
            dialog.Filter = ext + "|*." + ext.TrimStart('.');
            string filepath = "";
            if (dialog.ShowSaveDialog())
            {
                filepath = dialog.FileName;
            }
            // An empty string means the user cancelled the dialog.
            return filepath;
        }

        public string GetVersion()
        {
            return "Rhino/" + Rhino.RhinoApp.ExeVersion.ToString();
        }

        public bool ImportModel(string filePath)
        {
            Logger.Log("*************ImportModel**************");

            Logger.Log(filePath);
            if (!File.Exists(filePath))
            {
                RhinoApp.WriteLine("文件不存在: " + filePath);
                return false;
            }

            // 获取当前活动文档
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            UnitSystem currentSystem = doc.ModelUnitSystem;

            // Each exit below restores currentSystem so the document keeps its own units after the
            // import.
            doc.ModelUnitSystem = UnitSystem.Centimeters;

            try
            {
                // On versions below 8, anything that is not .obj is loaded with SharpGLTF and
                // written as OBJ, and that OBJ is imported instead. For example, C:\m\car.glb
                // becomes C:\m\car\car.obj.
                if (Rhino.RhinoApp.Version.Major < 8)//Rhino8.0以上可以支持glb格式了
                {
                    if (!IsObjFile(filePath))
                    {
                        var folderPath = Path.GetDirectoryName(filePath);
                        var modelName = Path.GetFileNameWithoutExtension(filePath);
                        var newFolderPath = Path.Combine(folderPath, modelName);
                        Directory.CreateDirectory(newFolderPath);
                        var newObjFilePath = Path.Combine(newFolderPath, modelName + ".obj");
                        Logger.Log(newObjFilePath);
                        Logger.Log("***********TO OBJ*************");
                        var model = SharpGLTF.Schema2.ModelRoot.Load(filePath);
                        SharpGLTF.Schema2.Toolkit.SaveAsWavefront(model, newObjFilePath);
                        filePath = newObjFilePath;
                    }
                }

                // 导入文件
                if (doc.Import(filePath))
                {
                    // 可选：刷新视图
                    RhinoApp.WriteLine("模型导入成功: " + filePath);
                    doc.ModelUnitSystem = currentSystem;
                    doc.Views.Redraw();
                    return true;
                }
                else
                {
                    RhinoApp.WriteLine("导入失败: 不支持的格式或文件损坏");
                    doc.ModelUnitSystem = currentSystem;
                    return false;
                }
            }
            catch (Exception ex)
            {
                RhinoApp.WriteLine("导入失败: " + ex.Message);
                doc.ModelUnitSystem = currentSystem;
                return false;
            }
        }

        /// <summary>
        /// 判断是否为OBJ文件
        /// </summary>
        private static bool IsObjFile(string filePath)
        {
            return Path.GetExtension(filePath).Equals(".obj", StringComparison.OrdinalIgnoreCase);
        }
    }
}
