/*
 * Defines the AIM command, which shows the single shared web view window and brings it to the
 * front each time it runs, then reports success.
 */
using Rhino;
using Rhino.Commands;
using Rhino.UI;

namespace AIMRhino
{
    public class AIRRhinoCommand : Command
    {

        public AIRRhinoCommand()
        {
            // Rhino constructs the command; the static Instance property records that object.
            Instance = this;
        }
        public static AIRRhinoCommand Instance { get; private set; }
        public override string EnglishName => "AIM";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            var main = TestWebViewWindow.GetInstance();
            main.Show();
            main.Activate();
            return Result.Success;
        }
    }
}
