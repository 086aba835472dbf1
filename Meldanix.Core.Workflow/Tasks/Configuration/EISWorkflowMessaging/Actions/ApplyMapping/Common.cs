/*
 * Keys under which the apply-mapping action stores its message item type, its mapping and its
 * error property name.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.ApplyMapping;

public class Common
{
    public const string MessageItemTypeNum = "eismsgitemtypenum";
    public const string MessageItemTypeMappingNum = "eismsgitemtypemappingnum";
    public const string ErrorMessageProperty = "errormessageproperty";
}
