namespace Meldanix.Common.Core.UnityForms.CustomActions
{
    public interface IFormCustomAction
    {
        System.Collections.Generic.IEnumerable<Meldanix.Common.Core.UnityForms.CustomActions.IFormAction> Actions { get; set; }
        System.Collections.Generic.IEnumerable<Meldanix.Common.Core.UnityForms.CustomActions.IFormCondition> AllConditions { get; set; }
        long ID { get; set; }
        object Name { get; set; }
    }
}
