/*
 * Groups form conditions under one ID, which the conditions in it name as their Parentnum.
 */
namespace Meldanix.Common.Core.UnityForms.CustomActions
{
    public class ConditionGroup
    {
        public System.Collections.Generic.IEnumerable<Meldanix.Common.Core.UnityForms.CustomActions.IFormCondition> Conditions { get; set; }
        public long ID { get; set; }
    }
}
