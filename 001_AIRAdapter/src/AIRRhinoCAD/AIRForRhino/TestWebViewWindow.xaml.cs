/*
 * Keeps one top-level browser window for the AIR page. GetInstance reuses the open window or
 * builds a new one, and OnClosed clears the static instance so the next call rebuilds it.
 * Construction starts async WebView2 setup with a user data folder under roaming application data,
 * then navigates to the home URL. It also exposes a script object named dotnet, backed by a Rhino
 * event processor that closes this window. Later navigation waits for that setup, and pop-up
 * requests are routed into this window or to the system browser.
 */
using Air.Common;
using Microsoft.Web.WebView2.Core;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows;

namespace AIRRhino
{
    /// <summary>
    /// TestMainWindow.xaml 的交互逻辑
    /// </summary>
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
            // 首次创建或之前的窗口已关闭
            if (_instance == null || !_instance.IsLoaded)
            {
                _instance = new TestWebViewWindow();
            }

            // 如果需要，导航到指定URL
            if (!string.IsNullOrEmpty(url))
            {
                // The returned task is not awaited; the navigation runs once WebView2 setup
                // completes.
                _instance.NavigateAsync(url);
            }

            return _instance;
        }

        private async Task InitializeWebViewAsync()
        {
            try
            {
                // 指定用户数据文件夹（非当前目录底下）
                string userDataFolder = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    "CAD_WebView2");

                Directory.CreateDirectory(userDataFolder);

                // 创建带参数的环境
                var environment = await CoreWebView2Environment.CreateAsync(
                    null,
                    userDataFolder);

                // 用指定环境初始化WebView2
                await webView.EnsureCoreWebView2Async(environment);

                webView.CoreWebView2.Settings.UserAgent = webView.CoreWebView2.Settings.UserAgent + $" Rhino/{Rhino.RhinoApp.Version?.ToString()}";
                webView.CoreWebView2.Navigate(Const.Url);

                var rhinoEventProcesser = new RhinoEventProcesser();
                rhinoEventProcesser.CloseAction = this.Close;
                webView.CoreWebView2.AddHostObjectToScript("dotnet", new JavascriptFunctionInterop(webView, rhinoEventProcesser));
                // Pop-ups with the same scheme and host as the home URL open in this window. Other
                // http or https links go to the default browser, and everything else is dropped.
                webView.CoreWebView2.NewWindowRequested += (sender, e) =>
                {
                    e.Handled = true; // 阻止弹出新窗口
                    if (IsAppOrigin(e.Uri))
                    {
                        TestWebViewWindow.GetInstance(e.Uri);
                    }
                    else if (Uri.TryCreate(e.Uri, UriKind.Absolute, out var external)
                        && (external.Scheme == Uri.UriSchemeHttp || external.Scheme == Uri.UriSchemeHttps))
                    {
                        // 其他站点在系统浏览器中打开
                        Process.Start(new ProcessStartInfo(external.AbsoluteUri) { UseShellExecute = true });
                    }
                };
                this.Loaded += TestMainWindow_Loaded;
            }
            catch (Exception ex)
            {
                MessageBox.Show($"WebView2初始化失败: {ex.Message}");
            }
        }

        private static bool IsAppOrigin(string url)
        {
            // Compares only scheme and server, case-insensitively, so differing paths and queries
            // still match.
            return Uri.TryCreate(url, UriKind.Absolute, out var target)
                && Uri.TryCreate(Const.Url, UriKind.Absolute, out var home)
                && Uri.Compare(target, home, UriComponents.SchemeAndServer, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) == 0;
        }

        private void TestMainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Setting and then clearing Topmost brings the window to the front without keeping it
            // above other windows.
            this.Topmost = true;
            this.Topmost = false;
        }

        /// <summary>
        /// 导航方法，可在初始化完成后调用
        /// </summary>
        public async Task NavigateAsync(string url)
        {
            // Every caller awaits the same stored task, so calls made during setup wait and later
            // calls continue at once.
            await _initializationTask; // 等待初始化完成
            webView.CoreWebView2.Navigate(url);
        }

        // 窗口关闭时重置实例
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            _instance = null; // 允许下次重新创建
        }
    }
}
