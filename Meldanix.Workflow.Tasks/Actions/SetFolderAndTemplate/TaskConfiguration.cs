/*
 * Configures a folder type, a folder template, a keyword type and two switches for the action, and
 * moves them between stored action data and an ITaskConfiguration of IItemID and boolean values.
 * In stored form the folder type sits in the STATENUMFROM column, the template in STATENUMTO and
 * the keyword type in KEYTYPENUM. Both booleans share the FLAGS column as separate bits.
 * ReadOverride and WriteOverride handle that form; the two Convert overrides handle the keys in
 * TaskConfigurationKeys. A zero id means unset: the Convert output sets it as ItemID.None for
 * folder type and template but omits the keyword type key.
 */
namespace Meldanix.Workflow.Tasks.Actions.SetFolderAndTemplate
{
    using System;
    
    using Meldanix.Workflow.Configuration;
    using Meldanix.Workflow.DatabaseFlags;
    using Meldanix.Workflow.Shared;
    
    using Action = FenteLor.action;

    /// <summary>
    /// The task configuration.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        private long _keywordTypeID;
        private long _folderTypeID;
        private long _folderTemplateID;
        private bool _fromKeyword;
        private bool _suppressRefresh;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="TaskConfiguration"/> class.
        /// </summary>
        public TaskConfiguration()
        {
        }

        /// <summary>
        /// Gets or sets the keyword type id.
        /// </summary>
        public long KeywordTypeID
        {
            get => this._keywordTypeID; 
            set => this.SetField(ref this._keywordTypeID, value);
        }

        /// <summary>
        /// Gets or sets the folder type id.
        /// </summary>
        public long FolderTypeID
        {
            get => this._folderTypeID; 
            set => this.SetField(ref this._folderTypeID, value);
        }

        /// <summary>
        /// Gets or sets the folder template id.
        /// </summary>
        public long FolderTemplateID
        {
            get => this._folderTemplateID; 
            set => this.SetField(ref this._folderTemplateID, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the value comes from a keyword.
        /// </summary>
        public bool FromKeyword
        {
            get => this._fromKeyword; 
            set => this.SetField(ref this._fromKeyword, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether to suppress the refresh.
        /// </summary>
        public bool SuppressRefresh
        {
            get => this._suppressRefresh; 
            set => this.SetField(ref this._suppressRefresh, value);
        }

        #region TaskConfigurationBase Overrides

        /// <inheritdoc />
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));
            
            var internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            // Folder Type
            var folderType = internalReader.ReadColumn<long>(Action.Columns.STATENUMFROM);
            // Only positive ids are taken; 0 or a negative value leaves FolderTypeID as it was.
            if (folderType > 0)
            {
                this.FolderTypeID = folderType;
            }
            
            // Keyword Type
            this.KeywordTypeID = internalReader.ReadColumn<long>(Action.Columns.KEYTYPENUM);
            
            // Template
            var template = internalReader.ReadColumn<long>(Action.Columns.STATENUMTO);
            // As with the folder type, only a positive template id replaces the current value.
            if (template > 0)
            {
                this.FolderTemplateID = template;
            }

            // Flags
            var flags = internalReader.ReadColumn<long>(Action.Columns.FLAGS);
            // Both switches come from one FLAGS value: FromKeyword is the UseUsersAddress bit and
            // SuppressRefresh is the SuppressRefresh bit. Both are assigned on every read, so
            // FLAGS 0 makes both false.
            this.FromKeyword = FlagUtility.IsFlagSet(flags, ActionFlags.UseUsersAddress);
            this.SuppressRefresh = FlagUtility.IsFlagSet(flags, ActionFlags.SuppressRefresh);
        }

        /// <inheritdoc />
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));
            
            var internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            // Only positive ids are written, matching ReadOverride, which ignores anything else.
            if (this.FolderTypeID > 0)
            {
                internalWriter.WriteColumn(Action.Columns.STATENUMFROM, this.FolderTypeID);
            }
            
            // KeywordTypeID is written unconditionally, so a 0 is stored and read back as 0.
            internalWriter.WriteColumn(Action.Columns.KEYTYPENUM, this.KeywordTypeID);

            if (this.FolderTemplateID > 0)
            {
                internalWriter.WriteColumn(Action.Columns.STATENUMTO, this.FolderTemplateID);
            }
            
            // FLAGS is built from 0 rather than from a previously read value, so the written
            // column holds only the two bits applied below. Example: FromKeyword true with
            // SuppressRefresh false gives just the UseUsersAddress bit.
            var flags = 0L;
            flags = FlagUtility.SetFlag(flags, ActionFlags.UseUsersAddress, this.FromKeyword);
            flags = FlagUtility.SetFlag(flags, ActionFlags.SuppressRefresh, this.SuppressRefresh);

            internalWriter.WriteColumn(Action.Columns.FLAGS, flags);
        }

        /// <inheritdoc />
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // Each key is optional; an absent key leaves the member as it was. The ID of whatever
            // IItemID is stored is taken as is, with no IsNone check.
            if (configuration.TryGetValue(TaskConfigurationKeys.KeywordTypeID, out IItemID keywordId))
            {
                this.KeywordTypeID = keywordId.ID;
            }

            if (configuration.TryGetValue(TaskConfigurationKeys.FolderTypeID, out IItemID folderTypeID))
            {
                this.FolderTypeID = folderTypeID.ID;
            }

            if (configuration.TryGetValue(TaskConfigurationKeys.FolderTemplateID, out IItemID templateID))
            {
                this.FolderTemplateID = templateID.ID;
            }

            if (configuration.TryGetValue(TaskConfigurationKeys.FromKeyword, out bool fromKeyword))
            {
                this.FromKeyword = fromKeyword;
            }

            if (configuration.TryGetValue(TaskConfigurationKeys.SuppressRefresh, out bool suppressRefresh))
            {
                this.SuppressRefresh = suppressRefresh;
            }
        }

        /// <inheritdoc />
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // The keyword type key is set only for nonzero ids, so 0 leaves it absent.
            if (this.KeywordTypeID != 0)
            {
                configuration.Set(TaskConfigurationKeys.KeywordTypeID, ctx.ItemID.Create(IDType.KeywordType, this.KeywordTypeID));
            }

            // Folder type and template keys are always set, as None for 0. A negative id here
            // still becomes an item, although WriteOverride stores only positive ones.
            if (this.FolderTypeID != 0)
            {
                configuration.Set(TaskConfigurationKeys.FolderTypeID, ctx.ItemID.Create(IDType.FolderType, this.FolderTypeID));
            }
            else
            {
                configuration.Set(TaskConfigurationKeys.FolderTypeID, ctx.ItemID.None);
            }

            if (this.FolderTemplateID != 0)
            {
                configuration.Set(TaskConfigurationKeys.FolderTemplateID, ctx.ItemID.Create(IDType.FolderTemplate, this.FolderTemplateID));
            }
            else
            {
                configuration.Set(TaskConfigurationKeys.FolderTemplateID, ctx.ItemID.None);
            }

            // Both booleans are set on every call, so the ConvertFrom override always finds them.
            configuration.Set(TaskConfigurationKeys.FromKeyword, this.FromKeyword);
            configuration.Set(TaskConfigurationKeys.SuppressRefresh, this.SuppressRefresh);
        }

        #endregion
    }

    /// <summary>
    /// The keys the task configuration is stored under; the configuration services read them too.
    /// </summary>
    internal static class TaskConfigurationKeys
    {
        /// <summary>
        /// Key strings read and written by the two Convert overrides.
        /// </summary>
        public const string KeywordTypeID = "KeywordTypeID";
        public const string FolderTypeID = "FolderTypeID";
        public const string FolderTemplateID = "FolderTemplateID";
        public const string FromKeyword = "FromKeyword";
        public const string SuppressRefresh = "SuppressRefresh";
    }
}
