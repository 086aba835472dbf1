/*
 * Holds a setter choice, a data address and a constraint value as plain settable properties, with
 * no checks.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetAttributeValue
{
    public class AttributeValueParameters
    {
        public AttributeValueParameters() { }
                
        public SetterType SetterType { get; set; }
        public string DataAddress { get; set; }
        public string ConstraintValue { get; set; }
    }
}
