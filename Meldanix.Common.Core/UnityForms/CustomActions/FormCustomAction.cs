using System.Collections.Generic;

namespace Meldanix.Common.Core.UnityForms.CustomActions
{
    /// <summary>A custom action of a form (a ufcustomaction row) with its actions and conditions.</summary>
    public class FormCustomAction : IFormCustomAction
    {
        public IEnumerable<IFormAction> Actions { get; set; } = new List<IFormAction>();
        public IEnumerable<IFormCondition> AllConditions { get; set; } = new List<IFormCondition>();
        public long ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool AutoReverse { get; set; }
        public bool Enabled { get; set; }
    }
}
