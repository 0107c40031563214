/*
 * Keeps one top-level window hosting a WebView2 browser, created on demand and forgotten once
 * closed. The constructor starts the asynchronous browser setup and stores its task, and
 * NavigateAsync awaits that task so navigation waits for the browser core. Setup loads the app URL
 * and exposes the host interop object only to pages whose scheme and server match that URL.
 * Requests for new windows are routed back into this same window.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Web.WebView2.Wpf;
using Microsoft.Web.WebView2.Core;
using Air.Common;

namespace AIMRhino
{
    public partial class TestWebViewWindow : Window
    {
        private static TestWebViewWindow _instance;
        private Task _initializationTask;

        private TestWebViewWindow()
        {
            InitializeComponent();
            _initializationTask = InitializeWebViewAsync();
        }

        public static TestWebViewWindow GetInstance(string url = null)
        {
            // A window that is not loaded, such as one never shown, is replaced with a new one.
            // OnClosed also clears the field, so a closed window is not reused.
            if (_instance == null || !_instance.IsLoaded)
            {
                _instance = new TestWebViewWindow();
            }

            if (!string.IsNullOrEmpty(url))
            {
                _ = _instance.NavigateAsync(url);
            }
            return _instance;
        }

        private async Task InitializeWebViewAsync()
        {
            try
            {
                // 设置WebView2环境
                string userDataFolder = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    "CAD_WebView2"
                );

                // The browser profile lives in a folder under the user's roaming application data,
                // which is created if it does not exist.
                Directory.CreateDirectory(userDataFolder);

                var env = await CoreWebView2Environment.CreateAsync(null, userDataFolder);
                await webView.EnsureCoreWebView2Async(env);
                webView.CoreWebView2.Settings.UserAgent = webView.CoreWebView2.Settings.UserAgent + " Rhino/" + Rhino.RhinoApp.Version;
                var ep = new RhinoEventProcesser();
                ep.CloseAction = this.Close;
                var interop = new JavascriptFunctionInterop(webView, ep);
                // Runs before each navigation, so the dotnet object is added or removed for the
                // target page before that page loads.
                webView.CoreWebView2.NavigationStarting += (sender, e) =>
                {
                    // 仅对应用自身站点的页面开放 dotnet 对象
                    if (IsAppOrigin(e.Uri))
                    {
                        webView.CoreWebView2.AddHostObjectToScript("dotnet", interop);
                    }
                    else
                    {
                        webView.CoreWebView2.RemoveHostObjectFromScript("dotnet");
                    }
                };
                webView.CoreWebView2.Navigate(Const.Url);
                webView.CoreWebView2.NewWindowRequested += (sender,e) => {
                    // 自己处理不弹窗口
                    e.Handled = true;
                    // Instead of opening a popup, the requested address is sent to the existing
                    // window through GetInstance.
                    GetInstance(e.Uri);
                };
                // 加载事件
                this.Loaded += TestMainWindow_Loaded;
            }
            catch (Exception ex)
            {
                MessageBox.Show($"WebView2初始化失败: {ex.Message}");
            }
        }

        private static bool IsAppOrigin(string uri)
        {
            Uri target;
            Uri app;
            return Uri.TryCreate(uri, UriKind.Absolute, out target)
                && Uri.TryCreate(Const.Url, UriKind.Absolute, out app)
                && Uri.Compare(target, app, UriComponents.SchemeAndServer, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) == 0;
        }

        private void TestMainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Setting Topmost and then clearing it brings the window in front once without keeping
            // it above other windows.
            this.Topmost = true;
            this.Topmost = false;
        }

        public async Task NavigateAsync(string url)
        {
            await _initializationTask;
            webView.CoreWebView2.Navigate(url);
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            _instance = null;
        }
    }
}
