/*
 * Hosts the MainWindow control inside Rhino's panel system. The class's Guid attribute serves as
 * the panel id used both to register and to close the panel.
 */
using Air.Common;
using RhinoWindows.Controls;
using System.Runtime.InteropServices;
using System.Windows;

namespace AIRRhino
{
    /// <summary>
    /// WPF面板宿主类，用于将WPF窗口集成到Rhino的面板系统中
    /// </summary>
    [Guid("7ad64c16-ee98-47da-8742-a779312236ae")]
    public class WpfPanelHost : WpfElementHost
    {
        public WpfPanelHost() : base(new MainWindow(), null)
        {

        }

        public static System.Guid PanelId
        {
            get { return typeof(WpfPanelHost).GUID; }
        }
    }
}
