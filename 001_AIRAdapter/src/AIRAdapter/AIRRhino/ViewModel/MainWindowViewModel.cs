/*
 * Exposes the window size for data binding, starting at 1024 by 700. On construction it connects
 * the web view to a launch service through a Rhino event processor whose close action is the
 * caller's callback.
 */
using Air.Common;
using Microsoft.Web.WebView2.Wpf;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace AIRRhino
{
    internal class MainWindowViewModel : INotifyPropertyChanged
    {
        // 声明PropertyChanged事件
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Setters raise this with their property name so bound controls refresh; the attribute
        /// supplies the caller's name when none is passed.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        private int mainWindowHeight = 700;

        public int MainWindowHeight
        {
            get => mainWindowHeight;
            set
            {
                mainWindowHeight = value;
                this.OnPropertyChanged(nameof(this.MainWindowHeight));
            }
        }

        private int mainWindowWidth = 1024;
        /// <summary>
        /// 主窗口宽度
        /// </summary>
        public int MainWindowWidth
        {
            get => mainWindowWidth;
            set
            {
                mainWindowWidth = value;
                this.OnPropertyChanged(nameof(this.MainWindowWidth));
            }
        }

        /// <summary>
        /// Held in a field so the launch service stays referenced as long as the view model.
        /// </summary>
        LaunchService launchService;
        public MainWindowViewModel(WebView2 webView, Action close = null)
        {
            var rhinoEventProcesser = new RhinoEventProcesser();
            rhinoEventProcesser.CloseAction = close;
            launchService = new LaunchService(webView, rhinoEventProcesser);
        }

    }

    
}
