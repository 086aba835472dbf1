/*
 * Maps the classic Set Property Value action between its stored row and a set of settings built
 * around one source type. The stored row has a task type, the FLAGS, KEYTYPENUM and KEYVALUECHAR
 * columns, and named values such as Flags and ConstantValue. Every property reads and writes
 * through one inner SetPropertyValueTaskConfiguration object, and each setter except
 * RelatedConfiguration's calls VerifyIsReadWrite first. ReadOverride decodes the stored task type
 * and flag bits into a source type and its details. WriteOverride encodes them back into a task
 * type, two flag words and columns. The Studio conversions are handed straight to the inner
 * object.
 */
using System;
using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Actions.SetPropertyValue
{
    /// <summary>
    /// This class represents the task configuration for the classic Set Property Value task.
    /// </summary>
    public class TaskConfiguration :
        TaskConfigurationBase,
        ISetPropertyValueTaskConfiguration
    {
        /// <summary>
        /// Backing store for all settings; created in the constructor and not replaced here, so the
        /// property accessors and the Studio conversions share its state.
        /// </summary>
        private SetPropertyValueTaskConfiguration _setPropertyValueTaskConfiguration;

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskConfiguration"/> class.
        /// </summary>
        public TaskConfiguration()
        {
            _setPropertyValueTaskConfiguration = new SetPropertyValueTaskConfiguration();
        }

        /// <inheritdoc />
        public string PropertyName
        {
            get
            {
                return _setPropertyValueTaskConfiguration.PropertyName;
            }
            set
            {
                VerifyIsReadWrite();

                _setPropertyValueTaskConfiguration.PropertyName = value;
            }
        }

        /// <inheritdoc />
        public SetPropertySourceType SourceType
        {
            get
            {
                return _setPropertyValueTaskConfiguration.SourceType;
            }
            set
            {
                VerifyIsReadWrite();

                _setPropertyValueTaskConfiguration.SourceType = value;
            }
        }

        /// <inheritdoc />
        public long? KeywordTypeID
        {
            get
            {
                return _setPropertyValueTaskConfiguration.KeywordTypeID;
            }
            set
            {
                VerifyIsReadWrite();

                _setPropertyValueTaskConfiguration.KeywordTypeID = value;
            }
        }

        /// <inheritdoc />
        public long? WorkItemPropertyID
        {
            get
            {
                return _setPropertyValueTaskConfiguration.WorkItemPropertyID;
            }
            set
            {
                VerifyIsReadWrite();

                _setPropertyValueTaskConfiguration.WorkItemPropertyID = value;
            }
        }

        /// <inheritdoc />
        public bool UseRealName
        {
            get
            {
                return _setPropertyValueTaskConfiguration.UseRealName;
            }
            set
            {
                VerifyIsReadWrite();

                _setPropertyValueTaskConfiguration.UseRealName = value;
            }
        }

        /// <inheritdoc />
        public string ConstantValue
        {
            get
            {
                return _setPropertyValueTaskConfiguration.ConstantValue;
            }
            set
            {
                VerifyIsReadWrite();

                _setPropertyValueTaskConfiguration.ConstantValue = value;
            }
        }

        /// <inheritdoc />
        public bool IsParseTokens
        {
            get
            {
                return _setPropertyValueTaskConfiguration.IsParseTokens;
            }
            set
            {
                VerifyIsReadWrite();

                _setPropertyValueTaskConfiguration.IsParseTokens = value;
            }
        }

        /// <inheritdoc />
        public bool ConstantValueIsArray
        {
            get
            {
                return _setPropertyValueTaskConfiguration.ConstantValueIsArray;
            }
            set
            {
                VerifyIsReadWrite();

                _setPropertyValueTaskConfiguration.ConstantValueIsArray = value;
            }
        }

        /// <inheritdoc />
        public string EFormField
        {
            get
            {
                return _setPropertyValueTaskConfiguration.EFormField;
            }
            set
            {
                VerifyIsReadWrite();

                _setPropertyValueTaskConfiguration.EFormField = value;
            }
        }

        /// <inheritdoc />
        public bool DeletePropertyIfFieldBlank
        {
            get
            {
                return _setPropertyValueTaskConfiguration.DeletePropertyIfFieldBlank;
            }
            set
            {
                VerifyIsReadWrite();

                _setPropertyValueTaskConfiguration.DeletePropertyIfFieldBlank = value;
            }
        }

        /// <inheritdoc />
        public string XPath
        {
            get
            {
                return _setPropertyValueTaskConfiguration.XPath;
            }
            set
            {
                VerifyIsReadWrite();

                _setPropertyValueTaskConfiguration.XPath = value;
            }
        }

        /// <inheritdoc />
        public bool CreateArray
        {
            get
            {
                return _setPropertyValueTaskConfiguration.CreateArray;
            }
            set
            {
                VerifyIsReadWrite();

                _setPropertyValueTaskConfiguration.CreateArray = value;
            }
        }

        /// <inheritdoc />
        public override IRelatedTaskConfiguration RelatedConfiguration
        {
            get
            {
                return _setPropertyValueTaskConfiguration.RelatedConfiguration;
            }
            set
            {
                _setPropertyValueTaskConfiguration.RelatedConfiguration = value;
            }
        }

        /// <inheritdoc />
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            var readerInternal = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            // Two flag words are in play: the FLAGS column, tested against ActionFlags, and the
            // named Flags value read below, tested against SetPropertyActionFlags.
            long flags = readerInternal.ReadColumn<long>(action.Columns.FLAGS);
            // Cleared first so that only the related-keyword branch leaves a related configuration
            // behind after a read.
            RelatedConfiguration = null;

            // The stored task type picks the source family; any other type falls to default and
            // changes nothing except the RelatedConfiguration cleared above.
            switch (readerInternal.GetTaskType<ActionType>())
            {
                case ActionType.Prop_SetPropertyValue:
                    // PropFlags is read only for this task type and is 0 when the Flags value is
                    // absent, which leads to the constant-value branch if no ActionFlags source
                    // bit matches either.
                    long PropFlags = reader.Get("Flags", 0L);

                    // For this task type the property name comes from the KEYVALUECHAR column.
                    PropertyName = readerInternal.ReadColumn<string>(action.Columns.KEYVALUECHAR);
                    CreateArray = FlagUtility.IsFlagSet(flags, ActionFlags.DisplaySeparate);

                    var keywordType = readerInternal.ReadColumn<long>(action.Columns.KEYTYPENUM);

                    // The checks run in a fixed order and the first match wins: UseUsersAddress,
                    // FromRelatedKeyword, FromWorkItemProperty, UseCurrentDate, then the group,
                    // email and role bits of PropFlags, else a constant value. A row with several
                    // of these bits set is read as the earliest one in this order.
                    if (FlagUtility.IsFlagSet(flags, ActionFlags.UseUsersAddress))
                    {
                        // Under UseUsersAddress the keyword types -71 and -72 become work-item
                        // property IDs -208 and -209, which WriteOverride maps back. For example,
                        // KEYTYPENUM -72 reads as WorkItemProperty with WorkItemPropertyID -209.
                        if (keywordType == (long)DefaultKeywordTypes.WorkflowEntryToQueueDate)
                        {
                            SourceType = SetPropertySourceType.WorkItemProperty;
                            WorkItemPropertyID = -208L;
                        }
                        else if (keywordType == (long)DefaultKeywordTypes.WorkflowAssignedTo)
                        {
                            SourceType = SetPropertySourceType.WorkItemProperty;
                            WorkItemPropertyID = -209L;
                        }
                        else
                        {
                            SourceType = SetPropertySourceType.CurrentDocumentKeyword;

                            // A zero keyword type leaves KeywordTypeID as it was instead of
                            // storing 0.
                            if (keywordType != 0L)
                            {
                                KeywordTypeID = keywordType;
                            }
                        }
                    }
                    else if (FlagUtility.IsFlagSet(flags, ActionFlags.FromRelatedKeyword))
                    {
                        SourceType = SetPropertySourceType.RelatedDocumentKeyword;
                        KeywordTypeID = keywordType;
                        // Only this branch loads a related configuration from the reader.
                        RelatedConfiguration = reader.GetRelatedConfiguration();
                    }
                    else if (FlagUtility.IsFlagSet(flags, ActionFlags.FromWorkItemProperty))
                    {
                        SourceType = SetPropertySourceType.WorkItemProperty;
                        // In this branch KEYTYPENUM holds a work-item property ID, not a keyword
                        // type.
                        WorkItemPropertyID = keywordType;
                    }
                    else if (FlagUtility.IsFlagSet(flags, ActionFlags.UseCurrentDate))
                    {
                        // The current date-time source needs no further settings; only its flag is
                        // read.
                        SourceType = SetPropertySourceType.CurrentDateTime;
                    }
                    else if (FlagUtility.IsFlagSet(PropFlags, SetPropertyActionFlags.SetPropToUserGroups))
                    {
                        SourceType = SetPropertySourceType.CurrentUserGroupName;
                    }
                    else if (FlagUtility.IsFlagSet(PropFlags, SetPropertyActionFlags.SetPropToUserEmail))
                    {
                        SourceType = SetPropertySourceType.CurrentUserEmail;
                    }
                    else if (FlagUtility.IsFlagSet(PropFlags, SetPropertyActionFlags.SetPropToUserRole))
                    {
                        SourceType = SetPropertySourceType.CurrentUserRoleName;
                    }
                    else
                    {
                        SourceType = SetPropertySourceType.ConstantValue;

                        // A missing ConstantValue reads as an empty string; parse-tokens and array
                        // come from PropFlags bits 1 << 0 and 1 << 4.
                        ConstantValue = reader.Get("ConstantValue", string.Empty);
                        IsParseTokens = FlagUtility.IsFlagSet(PropFlags, SetPropertyActionFlags.ParseTokens);
                        ConstantValueIsArray = FlagUtility.IsFlagSet(PropFlags, SetPropertyActionFlags.IsArray);
                    }

                    break;

                case ActionType.Prop_SetPropertyToUserName:
                    SourceType = SetPropertySourceType.CurrentUserName;
                    // For the user-name task, the InheritKeywords bit of FLAGS carries
                    // UseRealName.
                    UseRealName = FlagUtility.IsFlagSet(flags, ActionFlags.InheritKeywords);
                    PropertyName = readerInternal.ReadColumn<string>(action.Columns.KEYVALUECHAR);
                    // CreateArray is forced off for this task type whatever FLAGS holds, although
                    // WriteOverride still writes DisplaySeparate from CreateArray for it.
                    CreateArray = false;

                    break;

                case ActionType.Prop_CopyXmlValueToProperty:
                    SourceType = SetPropertySourceType.FromXPath;
                    // The XML and e-form task types keep the property name as a named value, not
                    // in the KEYVALUECHAR column.
                    XPath = reader.Get("XMLPath", string.Empty);
                    PropertyName = reader.Get("PropertyName", string.Empty);
                    CreateArray = FlagUtility.IsFlagSet(flags, ActionFlags.DisplaySeparate);

                    break;

                case ActionType.Prop_CopyEFormFieldToProperty:
                    SourceType = SetPropertySourceType.FromEformField;
                    EFormField = reader.Get("EFormField", string.Empty);
                    PropertyName = reader.Get("PropertyName", string.Empty);
                    // For this task type the KeepCommonKeywords bit of FLAGS carries
                    // DeletePropertyIfFieldBlank.
                    DeletePropertyIfFieldBlank = FlagUtility.IsFlagSet(flags, ActionFlags.KeepCommonKeywords);
                    CreateArray = FlagUtility.IsFlagSet(flags, ActionFlags.DisplaySeparate);

                    break;

                default:
                    break;
            }
        }

        /// <inheritdoc />
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            // writerInternal sets the task type and columns; writer is still used for named values
            // such as Flags and ConstantValue.
            var writerInternal = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            // Both flag words start at zero, so each case sets only the bits its source needs and
            // every other bit stays cleared.
            long flags = 0;
            var PropFlags = 0L;

            // Each source type writes its task type, DisplaySeparate from CreateArray, and the
            // property name. A source type with no case writes no task type or name, only the two
            // zero flag words at the end.
            switch (SourceType)
            {
                case SetPropertySourceType.CurrentUserName:
                    writerInternal.SetTaskType(ActionType.Prop_SetPropertyToUserName);
                    flags = FlagUtility.SetFlag(flags, ActionFlags.DisplaySeparate, CreateArray);
                    // InheritKeywords carries UseRealName, the same bit ReadOverride reads it
                    // from.
                    flags = FlagUtility.SetFlag(flags, ActionFlags.InheritKeywords, UseRealName);
                    writerInternal.WriteColumn(action.Columns.KEYVALUECHAR, PropertyName ?? string.Empty);

                    break;

                case SetPropertySourceType.CurrentDocumentKeyword:
                    writerInternal.SetTaskType(ActionType.Prop_SetPropertyValue);
                    flags = FlagUtility.SetFlag(flags, ActionFlags.DisplaySeparate, CreateArray);
                    flags = FlagUtility.SetFlag(flags, ActionFlags.UseUsersAddress, true);

                    // A null KeywordTypeID writes no KEYTYPENUM column.
                    if (KeywordTypeID.HasValue)
                    {
                        writerInternal.WriteColumn(action.Columns.KEYTYPENUM, KeywordTypeID.Value);
                    }

                    writerInternal.WriteColumn(action.Columns.KEYVALUECHAR, PropertyName ?? string.Empty);

                    break;

                case SetPropertySourceType.RelatedDocumentKeyword:
                    writerInternal.SetTaskType(ActionType.Prop_SetPropertyValue);
                    flags = FlagUtility.SetFlag(flags, ActionFlags.DisplaySeparate, CreateArray);
                    flags = FlagUtility.SetFlag(flags, ActionFlags.FromRelatedKeyword, true);

                    if (KeywordTypeID.HasValue)
                    {
                        writerInternal.WriteColumn(action.Columns.KEYTYPENUM, KeywordTypeID.Value);
                    }

                    writerInternal.WriteColumn(action.Columns.KEYVALUECHAR, PropertyName ?? string.Empty);

                    break;

                case SetPropertySourceType.WorkItemProperty:
                    writerInternal.SetTaskType(ActionType.Prop_SetPropertyValue);
                    flags = FlagUtility.SetFlag(flags, ActionFlags.DisplaySeparate, CreateArray);

                    // The work-item property IDs -208 and -209 are written as keyword types -71
                    // and -72 with UseUsersAddress, the reverse of ReadOverride. Any other ID,
                    // with null written as 0, goes to KEYTYPENUM with FromWorkItemProperty.
                    switch (WorkItemPropertyID)
                    {
                        case -208L:
                            flags = FlagUtility.SetFlag(flags, ActionFlags.UseUsersAddress, true);
                            writerInternal.WriteColumn(action.Columns.KEYTYPENUM, (long)DefaultKeywordTypes.WorkflowEntryToQueueDate);

                            break;

                        case -209L:
                            flags = FlagUtility.SetFlag(flags, ActionFlags.UseUsersAddress, true);
                            writerInternal.WriteColumn(action.Columns.KEYTYPENUM, (long)DefaultKeywordTypes.WorkflowAssignedTo);

                            break;

                        default:
                            flags = FlagUtility.SetFlag(flags, ActionFlags.FromWorkItemProperty, true);
                            writerInternal.WriteColumn(action.Columns.KEYTYPENUM, WorkItemPropertyID ?? 0);

                            break;

                    }

                    writerInternal.WriteColumn(action.Columns.KEYVALUECHAR, PropertyName ?? string.Empty);

                    break;

                case SetPropertySourceType.CurrentDateTime:
                    writerInternal.SetTaskType(ActionType.Prop_SetPropertyValue);
                    flags = FlagUtility.SetFlag(flags, ActionFlags.DisplaySeparate, CreateArray);
                    flags = FlagUtility.SetFlag(flags, ActionFlags.UseCurrentDate, true);
                    writerInternal.WriteColumn(action.Columns.KEYVALUECHAR, PropertyName ?? string.Empty);

                    break;

                // The group, email and role sources set no ActionFlags source bit; only their
                // PropFlags bit tells them apart, and ReadOverride checks that bit after the
                // ActionFlags bits.
                case SetPropertySourceType.CurrentUserGroupName:
                    writerInternal.SetTaskType(ActionType.Prop_SetPropertyValue);
                    flags = FlagUtility.SetFlag(flags, ActionFlags.DisplaySeparate, CreateArray);
                    writerInternal.WriteColumn(action.Columns.KEYVALUECHAR, PropertyName ?? string.Empty);
                    PropFlags = FlagUtility.SetFlag(PropFlags, SetPropertyActionFlags.SetPropToUserGroups, true);

                    break;

                case SetPropertySourceType.CurrentUserEmail:
                    writerInternal.SetTaskType(ActionType.Prop_SetPropertyValue);
                    flags = FlagUtility.SetFlag(flags, ActionFlags.DisplaySeparate, CreateArray);
                    writerInternal.WriteColumn(action.Columns.KEYVALUECHAR, PropertyName ?? string.Empty);
                    PropFlags = FlagUtility.SetFlag(PropFlags, SetPropertyActionFlags.SetPropToUserEmail, true);

                    break;

                case SetPropertySourceType.CurrentUserRoleName:
                    writerInternal.SetTaskType(ActionType.Prop_SetPropertyValue);
                    flags = FlagUtility.SetFlag(flags, ActionFlags.DisplaySeparate, CreateArray);
                    writerInternal.WriteColumn(action.Columns.KEYVALUECHAR, PropertyName ?? string.Empty);
                    PropFlags = FlagUtility.SetFlag(PropFlags, SetPropertyActionFlags.SetPropToUserRole, true);

                    break;

                case SetPropertySourceType.FromXPath:
                    writerInternal.SetTaskType(ActionType.Prop_CopyXmlValueToProperty);
                    flags = FlagUtility.SetFlag(flags, ActionFlags.DisplaySeparate, CreateArray);
                    // The XPath and e-form cases write the property name as a named value instead
                    // of the KEYVALUECHAR column, as ReadOverride expects.
                    writer.Set("PropertyName", PropertyName ?? string.Empty);
                    writer.Set("XMLPath", XPath ?? string.Empty);

                    break;

                case SetPropertySourceType.FromEformField:
                    writerInternal.SetTaskType(ActionType.Prop_CopyEFormFieldToProperty);
                    flags = FlagUtility.SetFlag(flags, ActionFlags.DisplaySeparate, CreateArray);
                    flags = FlagUtility.SetFlag(flags, ActionFlags.KeepCommonKeywords, DeletePropertyIfFieldBlank);
                    writer.Set("PropertyName", PropertyName ?? string.Empty);
                    writer.Set("EFormField", EFormField ?? string.Empty);

                    break;

                case SetPropertySourceType.ConstantValue:
                    writerInternal.SetTaskType(ActionType.Prop_SetPropertyValue);
                    flags = FlagUtility.SetFlag(flags, ActionFlags.DisplaySeparate, CreateArray);

                    // A null constant is stored as an empty string.
                    writer.Set("ConstantValue", ConstantValue ?? string.Empty);

                    // ReadOverride does not read InheritKeywords for this task type; the
                    // constant-value branch there is reached because no source bit is set.
                    flags = FlagUtility.SetFlag(flags, ActionFlags.InheritKeywords, true);

                    PropFlags = FlagUtility.SetFlag(PropFlags, SetPropertyActionFlags.ParseTokens, IsParseTokens);
                    PropFlags = FlagUtility.SetFlag(PropFlags, SetPropertyActionFlags.IsArray, ConstantValueIsArray);

                    writerInternal.WriteColumn(action.Columns.KEYVALUECHAR, PropertyName ?? string.Empty);

                    break;

                default:
                    break;
            }

            // Written for every source type, so Flags is stored as 0 when a case set no PropFlags
            // bit; FLAGS is always written too.
            writer.Set("Flags", PropFlags);
            writerInternal.WriteColumn(action.Columns.FLAGS, flags);
        }

        /// <inheritdoc />
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            _setPropertyValueTaskConfiguration.ConvertFromStudioTaskConfiguration(configuration);
        }

        /// <inheritdoc />
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            _setPropertyValueTaskConfiguration.ConvertToStudioTaskConfiguration(ctx, configuration);
        }

        /// <summary>
        /// The two keyword type values that ReadOverride and WriteOverride swap with work-item
        /// property IDs -208 and -209 under UseUsersAddress.
        /// </summary>
        private enum DefaultKeywordTypes
        {
            WorkflowEntryToQueueDate = -71,
            WorkflowAssignedTo = -72
        }

        /// <summary>
        /// Represents the flags that the Set Property Value task configuration uses.
        /// </summary>
        public enum SetPropertyActionFlags : long
        {
            /// <summary>
            /// Denotes that the property value is a token value and should be parsed.
            /// </summary>
            ParseTokens = (1 << 0),

            /// <summary>
            /// Denotes that the property value is the current user group names.
            /// </summary>
            SetPropToUserGroups = (1 << 1),

            /// <summary>
            /// Denotes that the property value is the current user email.
            /// </summary>
            SetPropToUserEmail = (1 << 2),

            /// <summary>
            /// Denotes that the property value is the current user role names.
            /// </summary>
            SetPropToUserRole = (1 << 3),

            /// <summary>
            /// Denotes that the property value is an array value.
            /// </summary>
            IsArray = (1 << 4)
        }
    }
}
