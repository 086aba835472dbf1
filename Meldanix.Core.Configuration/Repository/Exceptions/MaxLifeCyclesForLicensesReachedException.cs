/*
 * Parameterless exception that always hands the base exception a fixed lifecycle-limit message and
 * the MAX_LIFECYCLES_FOR_LICENSES code.
 */
namespace Meldanix.Core.Configuration.Repository.Exceptions
{
    public class MaxLifeCyclesForLicensesReachedException: global::Meldanix.Types.MeldanixException
    {
        public MaxLifeCyclesForLicensesReachedException() : base("The maximum number of lifecycles has been reached", "MAX_LIFECYCLES_FOR_LICENSES", 0L)
        {
            
        }
    }
}
