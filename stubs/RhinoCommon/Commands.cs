// Stand-in for Rhino (RhinoCommon): commands, run by the host stand-in.
namespace Rhino.Commands
{
    public enum Result
    {
        Success,
        Cancel,
        Failure
    }

    public enum RunMode
    {
        Interactive,
        Scripted
    }

    public abstract class Command
    {
        public abstract string EnglishName { get; }

        protected abstract Result RunCommand(RhinoDoc doc, RunMode mode);

        internal Result Run(RhinoDoc doc, RunMode mode)
        {
            return RunCommand(doc, mode);
        }
    }
}
