using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Air.Common
{
    /// <summary>
    /// 初始化面板中的 WebView2：注册 dotnet 对象并打开前端页面
    /// </summary>
    public class LaunchService
    {
        private readonly WebView2 webView;
        private readonly IEventProcesser processer;

        public LaunchService(WebView2 webView, IEventProcesser processer)
        {
            this.webView = webView;
            this.processer = processer;
            // Not awaited: the constructor returns before the page loads, and any failure only
            // reaches the log.
            _ = InitializeWebViewAsync();
        }

        private async Task InitializeWebViewAsync()
        {
            try
            {
                // 与 TestWebViewWindow 使用同一个用户数据文件夹
                string userDataFolder = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    "CAD_WebView2");

                Directory.CreateDirectory(userDataFolder);

                // A null browser folder selects the installed WebView2 runtime.
                var environment = await CoreWebView2Environment.CreateAsync(null, userDataFolder);
                await webView.EnsureCoreWebView2Async(environment);

                // Registered before Navigate, so the page's scripts find "dotnet" from their first
                // load.
                webView.CoreWebView2.AddHostObjectToScript("dotnet", new JavascriptFunctionInterop(webView, processer));
                webView.CoreWebView2.Navigate(Const.Url);
            }
            catch (Exception ex)
            {
                Logger.Log($"WebView2初始化失败: {ex.Message}");
            }
        }
    }
}
