// Stand-in for RhinoWindows: a WinForms control for a WPF panel (not ElementHost, which Mono lacks).
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;

namespace RhinoWindows.Controls
{
    public class WpfElementHost : UserControl
    {
        /// <summary>
        /// Ignores both arguments; the real control hosts the element.
        /// </summary>
        public WpfElementHost(FrameworkElement element, INotifyPropertyChanged viewModel)
        {
        }
    }
}
