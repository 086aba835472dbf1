/*
 * Carries a single settable rendering flag, held by DocumentProperties through its RenderingInfo
 * property.
 */
namespace Meldanix.Unity
{
    internal sealed class RenderingProperties : UnityObject
    {
        internal bool NativeFormatAllowed { get; set; }

        internal RenderingProperties(Application application)
            : base(application)
        {
        }
    }
}
