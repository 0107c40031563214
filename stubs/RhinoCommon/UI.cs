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
            // Only prints; Rhino closes the panel.
            var panel = Registered.Find(p => p.Type.GUID == panelId);
            RhinoApp.WriteLine("Panel closed: " + (panel?.Caption ?? panelId.ToString()));
        }
    }

    public class SaveFileDialog
    {
        public string DefaultExt { get; set; }

        public string FileName { get; set; }

        private string filter;

        /// <summary>
        /// Pairs of description and pattern, "Text files|*.txt", as file dialogs take them.
        /// </summary>
        public string Filter
        {
            get => filter;
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Split('|').Length % 2 != 0)
                {
                    throw new ArgumentException("Filter string is not valid: " + value);
                }
                filter = value;
            }
        }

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
