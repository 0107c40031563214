/*
 * Registers a dockable panel that hosts the WPF web view control when the plug-in loads, giving it
 * an icon read from the assembly's embedded resources. OnLoad asks GetEmbeddedImage for up to four
 * resource names in turn and stops at the first one that yields an icon. If none does, it uses the
 * system application icon, so the panel always gets an icon.
 */
using System;

using Rhino;
using Rhino.Commands;
using Rhino.PlugIns;
using Rhino.UI;
using System.Reflection;
using System.Drawing;

namespace AIMRhino
{
    ///<summary>
    /// <para>Every RhinoCommon .rhp assembly must have one and only one PlugIn-derived
    /// class. DO NOT create instances of this class yourself. It is the
    /// responsibility of Rhino to create an instance of this class.</para>
    ///</summary>
    public class AIRRhinoPlugin : PlugIn
    {
        public AIRRhinoPlugin()
        {
            Instance = this;
        }
        public static AIRRhinoPlugin Instance { get; private set; }

        protected override LoadReturnCode OnLoad(ref string errorMessage)
        {
            var pluginName = "AIMRhino";
            var assemb = typeof(AIRRhinoPlugin).Assembly;
            var pluginNamespace = typeof(AIRRhinoPlugin).Namespace;
            
            // Manifest resource names are the project's default namespace, then the folder and
            // file name, joined by dots. The order of these attempts decides which icon wins when
            // several exist.
            var icon = GetEmbeddedImage(assemb, pluginName + ".Resources.icon.ico");
            if (icon == null)
            {
                icon = GetEmbeddedImage(assemb, pluginNamespace + ".Resources.aim_icon.ico");
            }
            if (icon == null)
            {
                icon = GetEmbeddedImage(assemb, "AIRRhino.Resources.aim_icon.ico");
            }
            if (icon == null)
            {
                icon = GetEmbeddedImage(assemb, "AIMRhino.Resources.aim_icon.ico");
            }
            if (icon == null)
            {
                icon = SystemIcons.Application;
            }
            

            var pType = typeof(WpfPanelHost);
            Panels.RegisterPanel(this, pType, "AIM for Rhinoceros", icon);

            return LoadReturnCode.Success;
        }

        /// <summary>
        /// Returns null both when the resource name is absent and when the stream cannot be read as
        /// an icon, and logs which case occurred. Callers therefore need only a null check.
        /// </summary>
        private Icon GetEmbeddedImage(Assembly assemb, string imageName)
        {
            try
            {
                Air.Common.Logger.Log(imageName);
                Air.Common.Logger.Log("----GetEmbeddedImage imageName--------");
                var stream = assemb.GetManifestResourceStream(imageName);
                if (stream != null)
                {
                    return new Icon(stream);
                }
                Air.Common.Logger.Log("Resource not found: " + imageName);
            }
            catch (Exception ex)
            {
                Air.Common.Logger.Log("Error in GetEmbeddedImage: " + ex.Message + "\n StackTrace: "+ ex.StackTrace);
            }

            return null;
        }
    }
}
