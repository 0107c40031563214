// Stand-in for Rhino (RhinoCommon): panels and the save-file prompt, on the console as on Rhino's command line.
using Rhino.PlugIns;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Rhino.UI
{
    public class PanelRegistration
    {
        public PlugIn PlugIn;
        public Type Type;
        public string Caption;
        public Icon Icon;
    }

    public static class Panels
    {
        public static List<PanelRegistration> Registered { get; } = new List<PanelRegistration>();

        public static void RegisterPanel(PlugIn plugIn, Type type, string caption, Icon icon)
        {
            Registered.Add(new PanelRegistration { PlugIn = plugIn, Type = type, Caption = caption, Icon = icon });
        }

        public static void ClosePanel(Guid panelId)
        {
            var panel = Registered.Find(p => p.Type.GUID == panelId);
            RhinoApp.WriteLine("Panel closed: " + (panel?.Caption ?? panelId.ToString()));
        }
    }

    public class SaveFileDialog
    {
        public string DefaultExt { get; set; }

        public string FileName { get; set; }

        public string Filter { get; set; }

        /// <summary>
        /// Prompts with the proposed file name; an empty answer cancels.
        /// </summary>
        public bool ShowSaveDialog()
        {
            Console.Write($"Save file name <{FileName}>: ");
            var answer = Console.ReadLine();
            if (string.IsNullOrEmpty(answer))
            {
                return false;
            }
            FileName = answer;
            return true;
        }
    }
}
