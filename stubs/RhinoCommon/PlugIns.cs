// Stand-in for Rhino (RhinoCommon): the plug-in base class, loaded by the host stand-in.
namespace Rhino.PlugIns
{
    public enum LoadReturnCode
    {
        Success,
        ErrorShowDialog,
        ErrorNoDialog
    }

    public abstract class PlugIn
    {
        protected virtual LoadReturnCode OnLoad(ref string errorMessage)
        {
            return LoadReturnCode.Success;
        }

        internal LoadReturnCode Load(ref string errorMessage)
        {
            return OnLoad(ref errorMessage);
        }
    }
}
