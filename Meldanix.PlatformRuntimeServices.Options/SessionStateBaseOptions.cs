/*
 * Session state options that add no settings to StateStoreBaseOptions.
 */
using Meldanix.StateStore.Abstractions;

namespace Meldanix.PlatformRuntimeServices.Options
{
    public class SessionStateBaseOptions : StateStoreBaseOptions
    {
        public SessionStateBaseOptions() : base()
        {
        }
    }
}
