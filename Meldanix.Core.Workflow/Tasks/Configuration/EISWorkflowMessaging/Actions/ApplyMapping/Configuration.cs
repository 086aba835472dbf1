namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.ApplyMapping;

using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

using static Common;

/// <summary>
/// Configuration object for Apply ItemType Mapping to Message data.
/// </summary>
public class Configuration : TaskConfigurationBase
{
    /// <summary>
    /// Zero means no item is set; WriteOverride skips IDs that are not positive.
    /// </summary>
    private long _mapItemID;

    private long _eisMessageItemTypeID;

    private string _errorMessagePropertyName;

    /// <summary>
    /// Gets or sets the item ID for the mapping configuration item for the workflow action.
    /// </summary>
    public long MappingItemID
    {
        get => _mapItemID;
        set => this.SetField(ref _mapItemID, value);
    }

    /// <summary>
    /// Gets or sets the EIS message item type ID configured for the mapping configuration item.  
    /// </summary>
    public long EISMessageItemTypeID
    {
        get => _eisMessageItemTypeID;
        set => this.SetField(ref _eisMessageItemTypeID, value);
    }

    /// <summary>
    /// Gets or sets the name of the attribute that will hold an error message if there's an error.
    /// </summary>
    public string ErrorMessageProperty
    {
        get => _errorMessagePropertyName;
        set => this.SetField(ref _errorMessagePropertyName, value);
    }

    /// <inheritdoc/>
    protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
    {
        // Each value is read only if present, so missing keys keep the current field values.
        Guard.VerifyArgumentNotNull(reader, nameof(reader));

        if (reader.TryGetValue(MessageItemTypeMappingNum, out IItemID? mapItemID))
        {
            MappingItemID = mapItemID.ID;
        }

        if (reader.TryGetValue(MessageItemTypeNum, out IItemID? eisMessageItemTypeID))
        {
            EISMessageItemTypeID = eisMessageItemTypeID.ID;
        }

        if (reader.TryGetValue(Common.ErrorMessageProperty, out string? errorMsgProp))
        {
            ErrorMessageProperty = errorMsgProp;
        }
    }

    /// <inheritdoc/>
    protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
    {
        Guard.VerifyArgumentNotNull(writer, nameof(writer));

        // IDs of zero or below are left unwritten, so an unset item leaves no key and validation
        // reports it.
        if (EISMessageItemTypeID > 0)
        {
            writer.Set(MessageItemTypeNum, Meldanix.Workflow.IDType.EISMessageItemType, EISMessageItemTypeID);
        }

        if (MappingItemID > 0)
        {
            writer.Set(MessageItemTypeMappingNum, Meldanix.Workflow.IDType.EISMsgItemTypeMapping, MappingItemID);
        }

        // Always written; a null property name is stored as an empty string.
        writer.Set(Common.ErrorMessageProperty, ErrorMessageProperty ?? string.Empty);
    }
}
