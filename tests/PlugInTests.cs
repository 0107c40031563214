using Rhino;
using Rhino.UI;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

// the plug-ins share Rhino's one document, its version and the console
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class PlugInTests
    {
        [Theory]
        [InlineData("AIRRhino.rhp", "AIR for Rhinoceros", "AIR")]
        [InlineData("AIMRhino.rhp", "AIM for Rhinoceros", "AIM")]
        public void LoadedByTheHost_RegistersItsPanelAndCommand(string file, string caption, string command)
        {
            Assert.Null(Program.LoadPlugIn(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), out var plugIn));

            // Registered is shared and never cleared, so the panel is picked by its plug-in
            // instance.
            var panel = Panels.Registered.Single(p => p.PlugIn == plugIn);
            Assert.Equal(caption, panel.Caption);
            Assert.Equal("WpfPanelHost", panel.Type.Name);
            // The host type must live in the plug-in's own assembly.
            Assert.Same(plugIn.GetType().Assembly, panel.Type.Assembly);
            // the embedded 16x16 placeholder, not the 32x32 fallback SystemIcons.Application
            Assert.Equal(new Size(16, 16), panel.Icon.Size);
            // Contains, since Commands keeps every plug-in loaded so far.
            Assert.Contains(Program.Commands, c => c.EnglishName == command);
        }
    }
}
