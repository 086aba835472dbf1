/*
 * Its values 3, 100 and 101 match WorkView SourceType; 8 has no match there.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetPropertyFromWorkview
{
    public enum SetPropertySourceType
    {
        ConstantValue = 3,
        WorkItemProperty = 8,
        AttributeValue = 100,
        TemplateValue = 101
    }
}
