/*
 * Declares a queue's load balancing setup: member users, user groups and roles fetched per
 * session, a default recipient, and a settings list. Each setting carries an ID, a percentage, and
 * a keyword type, operator and value.
 */
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Workflow.WAM;

namespace Meldanix.Workflow.LoadBalancer
{
    public interface ILoadBalanceSetting
    {
        long ID { get; }
        long Percentage { get; }
        OperatorType KeyOperator { get; }
        long KeywordTypeID { get; }
        string KeywordValue { get; }
    }

    public interface IQueueLoadBalanceConfiguration
    {
        ICoreObjectList<IUserInfo> GetLoadBalancedMemberUsers(ISession session);
        ICoreObjectList<IUserGroupInfo> GetLoadBalancedMemberUserGroups(ISession session);
        ICoreObjectList<IRole> GetLoadBalancedMemberRoles(ISession session);
        ILoadBalanceSetting DefaultRecipient { get; }
        IEnumerable<ILoadBalanceSetting> Settings { get; }
    }
}
