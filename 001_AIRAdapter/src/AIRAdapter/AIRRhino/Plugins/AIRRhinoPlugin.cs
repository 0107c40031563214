/*
 * Plugin entry point that, on load, looks for a panel icon among the embedded resources and
 * registers the WPF panel host under a display title. Several resource names are tried in order,
 * and the search stops at the first that loads. If none loads, the system application icon is
 * used, so registration always receives an icon.
 */
using Rhino;
using Rhino.PlugIns;
using Rhino.UI;
using System;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace AIRRhino
{
    public class AIRRhinoPlugin : PlugIn
    {
        public AIRRhinoPlugin()
        {
            Instance = this;
        }

        public static AIRRhinoPlugin Instance { get; private set; }

        // 窗口面板
        protected override LoadReturnCode OnLoad(ref string errorMessage)
        {
            // 注册窗口面板
            string pluginName = "AIRRhino";
            Assembly assemb = typeof(AIRRhinoPlugin).Assembly;
            string pluginNamespace = typeof(AIRRhinoPlugin).Namespace;/// 命名空间名不是程序集名

            // 方式1: 使用硬编码名称（当前方式）
            Icon icon = GetEmbeddedImage(assemb, pluginName + ".Resources.icon.ico");

            // 方式2: 使用命名空间（推荐）
            if (icon == null)
            {
                icon = GetEmbeddedImage(assemb, pluginNamespace + ".Resources.air_icon.ico");
            }

            // 方式3: 尝试直接使用已知名称
            if (icon == null)
            {
                icon = GetEmbeddedImage(assemb, "AIRRhino.Resources.air_icon.ico");
            }

            // 方式4: 尝试旧命名（向后兼容）
            if (icon == null)
            {
                icon = GetEmbeddedImage(assemb, "AIMRhino.Resources.air_icon.ico");
            }

            // 方式5: 如果还是获取不到，使用默认图标
            if (icon == null)
            {
                icon = System.Drawing.SystemIcons.Application;
            }

            var type = typeof(WpfPanelHost);
            // Only the host type is passed, so Rhino constructs WpfPanelHost, and with it
            // MainWindow, itself.
            Panels.RegisterPanel(this, type, "AIR for Rhinoceros", icon);
            return LoadReturnCode.Success;
        }

        /// <summary>
        /// Returns null rather than throwing when the resource is missing or cannot be read as an
        /// icon. This lets each stage in OnLoad fall through to the next name.
        /// </summary>
        private Icon GetEmbeddedImage(Assembly assemb, string imageName)
        {
            try
            {
                Air.Common.Logger.Log(imageName);
                Air.Common.Logger.Log("----GetEmbeddedImage imageName--------");
                Stream stream = assemb.GetManifestResourceStream(imageName);
                if (stream != null)
                {
                    return new Icon(stream);
                }
                else
                {
                    Air.Common.Logger.Log($"Resource not found: {imageName}");
                }
            }
            catch (Exception ex)
            {
                Air.Common.Logger.Log($"Error in GetEmbeddedImage: {ex.Message}\n StackTrace: {ex.StackTrace}");
            }
            return null;
        }
    }
}
