/*
 * Returns the highest-priority Policy among a set of unique policy numbers.
 */
using System.Collections.Generic;

namespace Meldanix.Core.PasswordPolicy;

public interface IPolicyAccess
{
    Policy GetHighestPriortyPolicy(HashSet<long> uniquePolicyNums);
}
