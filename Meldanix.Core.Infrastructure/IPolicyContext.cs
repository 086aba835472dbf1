using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Interface used to abstract Meldanix.Core' policy data access down to a series of static queries. 
    /// </summary>
    public interface IPolicyContext
    {
        /// <summary>
        /// Gets the policies by id.
        /// </summary>
        /// <param name="pswdpolicynum">Policy ID</param>
        /// <returns>Enumerable of rules</returns>
        IEnumerable<pswdrule> GetPoliciesById(long pswdpolicynum);

        /// <summary>
        /// Returns the policy with the highest priority in the collection of unique passed in policy ids
        /// </summary>
        /// <param name="uniquePolicyNums">Unique policy ids</param>
        /// <returns>The password policy with the highest priority</returns>
        pswdpolicy GetHighestPriortyPolicy(IEnumerable<long> uniquePolicyNums);
    }
}
