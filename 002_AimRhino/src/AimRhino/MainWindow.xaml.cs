/*
 * Builds the panel's WPF content. Once the browser core is ready, it appends the Rhino version to
 * the web view's user agent. It also binds a view model whose close action closes the registered
 * panel by its id.
 */
using System;
using System.Windows.Controls;

namespace AIMRhino
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : UserControl
    {
        MainWindowViewModel viewModel;
        public MainWindow()
        {
            try
            {
                InitializeComponent();
                webView.CoreWebView2InitializationCompleted += (sender, args) =>
                {
                    Microsoft.Web.WebView2.Wpf.WebView2 webView = (Microsoft.Web.WebView2.Wpf.WebView2)sender;
                    webView.CoreWebView2.Settings.UserAgent = webView.CoreWebView2.Settings.UserAgent + " Rhino/" + Rhino.RhinoApp.Version;
                };
                viewModel = new MainWindowViewModel(this.webView, () =>
                {
                    Rhino.UI.Panels.ClosePanel(WpfPanelHost.PanelId);
                });
                this.DataContext = viewModel;
                this.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                this.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            }
            catch (Exception e)
            {
                // A failure during construction is written to the Rhino command line instead of
                // propagating, which can leave the control without a view model.
                Rhino.RhinoApp.WriteLine("error" + e);
            }
        }
    }
}
