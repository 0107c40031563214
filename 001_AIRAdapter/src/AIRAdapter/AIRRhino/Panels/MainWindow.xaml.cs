/*
 * Builds the panel's WPF content. Once the browser core is ready, it appends the running Rhino
 * version to the embedded browser's user agent. It also binds a view model whose close callback
 * shuts the registered panel.
 */
using Air.Common;
using Microsoft.Web.WebView2.Core;
using Rhino.UI;
using System;
using System.Windows.Controls;

namespace AIRRhino
{
    public partial class MainWindow : UserControl
    {
        MainWindowViewModel viewModel;
        public MainWindow()
        {
            try
            {
                InitializeComponent();
                // The handler is attached before the view model exists, so it catches core
                // initialization whenever it completes. It appends " Rhino/" followed by the
                // version text.
                webView.CoreWebView2InitializationCompleted += (sender, args) =>
                {
                    var webview = (Microsoft.Web.WebView2.Wpf.WebView2)sender;
                    webview.CoreWebView2.Settings.UserAgent = webview.CoreWebView2.Settings.UserAgent + $" Rhino/{Rhino.RhinoApp.Version?.ToString()}";
                };

                viewModel = new MainWindowViewModel(webView,close: () =>
                {
                    Panels.ClosePanel(WpfPanelHost.PanelId);
                });
                DataContext = viewModel;
                this.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                this.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            }
            catch (Exception ex)
            {
                // Any setup failure is written to the Rhino command line instead of propagating,
                // which can leave the control only partly built.
                Rhino.RhinoApp.WriteLine($"error{ex}");
            }
        }
    }
}
