namespace Meldanix.Common.Core.UnityForms.CustomActions
{
    public interface IFormCustomAction
    {
        System.Collections.Generic.IEnumerable<Meldanix.Common.Core.UnityForms.CustomActions.IFormAction> Actions { get; set; }
        System.Collections.Generic.IEnumerable<Meldanix.Common.Core.UnityForms.CustomActions.IFormCondition> AllConditions { get; set; }
        long ID { get; set; }
        string Name { get; set; }
        string Description { get; set; }
        /// <summary>True when the actions are reversed once the conditions no longer hold.</summary>
        bool AutoReverse { get; set; }
        bool Enabled { get; set; }
    }
}
