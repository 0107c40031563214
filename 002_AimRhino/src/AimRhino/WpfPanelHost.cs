/*
 * Hosts a new MainWindow control as Rhino panel content. The class's Guid attribute supplies the
 * panel id that MainWindow uses to close the panel.
 */
using System;
using System.Windows;
using RhinoWindows.Controls;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace AIMRhino
{
    [Guid("9ad64c16-ee98-47da-8742-a779312236ae")]
    public class WpfPanelHost : WpfElementHost
    {
        public WpfPanelHost() : base(new MainWindow(), null) { }

        public static Guid PanelId => typeof(WpfPanelHost).GUID;
    }
}
