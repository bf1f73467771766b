// Stand-in for the host framework's service base class (NormeLor.Frame.Core.Services).
namespace NormeLor.Frame.Core.Services
{
    /// <summary>
    /// Base class of the host's services; the plug-in's services derive from it.
    /// </summary>
    public abstract class ServiceBase
    {
    }
}
