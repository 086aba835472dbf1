/*
 * Parameterless exception with a fixed permission message and the NOT_ENOUGH_PERMISSION code,
 * thrown by the window-title handler's privilege check.
 */
namespace Meldanix.Core.Configuration.Repository.Exceptions
{
    public class NotEnoughPermissionException: global::Meldanix.Types.MeldanixException
    {
        public NotEnoughPermissionException() : base("The current user does not have enough permission to use requested features", "NOT_ENOUGH_PERMISSION", 0L)
        {
            
        }
    }
}
