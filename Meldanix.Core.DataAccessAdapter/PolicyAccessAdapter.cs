/*
 * Finds the highest-priority password policy among a set of policy numbers. The factory supplies a
 * PolicyContext built from the data source name, or a context passed in. GetHighestPriortyPolicy
 * asks the context for the winning pswdpolicy row. createPolicy then loads that policy's rules and
 * wraps the row and the rules in a StandardPolicy.
 */
using Meldanix.Core.Infrastructure;
using Meldanix.Core.PasswordPolicy;
using Meldanix.Data.Legacy;
using FenteLor;
namespace Meldanix.Core.DataAccessAdapter
{
  public class PolicyAccessAdapterFactory : IPolicyAccessFactory
  {
    #region IPolicyAccessFactory Members

    public IPolicyAccess Create(string dataSource)
    {
      return Create(dataSource, PolicyContext.Create(dataSource));
    }
    public IPolicyAccess Create(string dataSource, IPolicyContext context)
    {
      return new PolicyAccessAdapter(dataSource, context);
    }

    #endregion
  }

  class PolicyAccessAdapter : IPolicyAccess
  {
    string _dataSource;
    IPolicyContext _context;

    internal PolicyAccessAdapter(string dataSource, IPolicyContext context)
    {
      _dataSource = dataSource;
      _context = context;
    }
    /// <summary>
    /// Returns null for any policy type other than the two data access types (as PolicyAccess
    /// does), so callers must handle a null policy.
    /// </summary>
    private Policy createPolicy(pswdpolicy policy)
    {
      Policy newPolicy = null;
      // The rules are loaded before the type check, so this query runs even when the policy type
      // leads to a null result.
      var conditions = _context.GetPoliciesById(policy.pswdpolicynum).ConvertTo<pswdrule, pswdruleList>(_dataSource);
      if (policy.policytype == (long)PolicyType.POLICY_DATAACCESS || policy.policytype == (long)PolicyType.POLICY_DATAACCESS_NDA)
      {
        newPolicy = new StandardPolicy(policy, conditions);
      }
      return newPolicy;
    }
    public Policy GetHighestPriortyPolicy(System.Collections.Generic.HashSet<long> uniquePolicyNums)
    {
      Policy highestPriorityPolicy = null;

      // An empty set returns null without querying the context, and a null row from the context
      // also gives null.
      if (uniquePolicyNums.Count > 0)
      {
        var policy = _context.GetHighestPriortyPolicy(uniquePolicyNums);
        if (policy != null)
          highestPriorityPolicy = createPolicy(policy);
      }
      return highestPriorityPolicy;
    }
  }
}
