/*
 * Holds the key names under which the check-published-message rule stores its settings.
 * ConfigurationService writes defaults under these keys and ConfigurationReportService reads them
 * back, so renaming a value breaks both sides.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISMessageBroker.Rules.CheckPublishedMessage;

public class Common
{
    public const string MessageIDHolderPropName = "eismsgnum_holder";
    public const string MessageStatusPropName = "MessageStatus";
    public const string MessageProjectConfigPropName = "msgprojectnum";
    public const string MessageTypeConfigPropName = "eismsgtypenum";
    public const string MessageTypeMappingConfigPropName = "eismbmsgtypmapnum";
    public const string EISMBUnityScriptPropName = "unityscriptnum";
    public const string LifeCycleIDPropName = "lifecycleid";
    public const string EnableResponse = "EnableResponse";
    public const string EnableUnityScriptResponse = "EnableUnityScriptResponse";
    public const string ContainerItemNameHolderPropName = "containerItemName_holder";
    public const string SetAsActiveItem = "setAsActiveItem";
    /// <summary>
    /// Read as a long. The report adds extra rows only for 1 and 2, and the default of 3 shows
    /// neither set.
    /// </summary>
    public const string LifeCycleType = "LifeCycleType";
    public const string ErrorMessageHolderPropName = "errorMessage_holder";
    public const string EnableErrorMessageHandling = "EnableErrorMessageHandling";
}
