/*
 * Shows and focuses the single AIR web view window when the command runs, building a new window if
 * none is open.
 */
using AIRRhino;
using Rhino;
using Rhino.Commands;

namespace AIRRhino
{
    public class AIRRhinoCommand : Command
    {
        public AIRRhinoCommand()
        {
            Instance = this;
        }
        public static AIRRhinoCommand Instance { get; private set; }

        public override string EnglishName => "AIR";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            var window = TestWebViewWindow.GetInstance();
            window.Show();
            window.Activate();

            return Result.Success;
        }
    }
}
