using Microsoft.Web.WebView2.Wpf;
using System.Runtime.InteropServices;

namespace Air.Common
{
    /// <summary>
    /// 注册给网页脚本的 dotnet 对象，把调用交给 IEventProcesser
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class JavascriptFunctionInterop
    {
        /// <summary>
        /// Every call is forwarded unchanged, and no argument is checked here, so null or empty
        /// values reach the processer as they are.
        /// </summary>
        private readonly IEventProcesser processer;

        public JavascriptFunctionInterop(WebView2 webView, IEventProcesser processer)
        {
            this.processer = processer;
        }

        /// <summary>
        /// Page script reaches these through chrome.webview.hostObjects.dotnet, the name
        /// LaunchService registers.
        /// </summary>
        public bool ImportModel(string filePath)
        {
            return processer.ImportModel(filePath);
        }

        public string GetScreenshotBase64(int width, int height)
        {
            return processer.GetScreenshotBase64(width, height);
        }

        public string GetFileDialog(string name, string ext)
        {
            return processer.GetFileDialog(name, ext);
        }

        public string GetVersion()
        {
            return processer.GetVersion();
        }

        public void Close()
        {
            processer.Close();
        }
    }
}
