using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using System;

namespace Meldanix.Workflow.Tasks.Actions.SetDocumentType
{
    /// <summary>
    /// TaskConfiguration
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region Member Variables
        ///	<summary>
        ///	bool
        ///	</summary>
        private bool _isDocFromProp;
        ///	<summary>
        ///	document type ID
        ///	</summary>
        private long _documentTypeID;
        ///	<summary>
        ///	property name to pull DT from
        ///	</summary>
        private string _docPropertyName;
        ///	<summary>
        /// Keep Common Keywords
        /// </summary>
        private bool _keepCommonKeywords;
        #endregion

        #region Constructor and Destructor

        /// <summary>
        /// Constructor
        /// </summary>
        public TaskConfiguration()
        {
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// TaskConfigurationConstants
        /// </summary>
        private static class TaskConfigurationConstants
        {
            /// <summary>
            /// IsDocFromProp
            /// </summary>
            public const string IsDocFromProp = "IsDocFromProp";
            /// <summary>
            /// DocumentTypeID
            /// </summary>
            public const string DocumentTypeID = "DocumentTypeID";
            /// <summary>
            /// DocPropertyName
            /// </summary>
            public const string DocPropertyName = "DocPropertyName";
            /// <summary>
            /// KeepCommonKeywords
            /// </summary>
            public const string KeepCommonKeywords = "KeepCommonKeywords";
        }

        /// <summary>
        /// Keep Common Keywords
        /// </summary>
        public bool KeepCommonKeywords
        {
            get
            {
                return _keepCommonKeywords;
            }
            set
            {
                this.SetField(ref _keepCommonKeywords, value);
            }
        }
        /// <summary>
        /// Document Property Name
        /// </summary>
        public string DocPropertyName
        {
            get
            {
                return _docPropertyName;
            }
            set
            {
                this.SetField(ref _docPropertyName, value);
            }
        }

        /// <summary>
        /// Document Type ID
        /// </summary>
        public long DocumentTypeID
        {
            get
            {
                return _documentTypeID;
            }
            set
            {
                this.SetField(ref _documentTypeID, value);
            }
        }

        /// <summary>
        /// Indicates if the DT should be pulled from property
        /// </summary>
        public bool IsDocFromProp
        {
            get
            {
                return _isDocFromProp;
            }
            set
            {
                this.SetField(ref _isDocFromProp, value);
            }
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Reads the config.
        /// </summary>
        /// <param name="ctx">The context.</param>
        /// <param name="reader">The reader</param>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));
            ITaskTypeConfigurationInternalReader internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
            // The related-item variant keeps the document type in LCNUM and the plain variant in
            // ITEMTYPENUM; WriteOverride picks the column by RelatedConfiguration alone, so a
            // related action type with no RelatedConfiguration is read from LCNUM but written back
            // to ITEMTYPENUM.
            if ((internalReader.GetTaskType<ActionType>() == ActionType.Doc_SetDocumentTypeRelated) || (RelatedConfiguration != null))
            {
                long documentTypeID = internalReader.ReadColumn<long>(action.Columns.LCNUM);
                // Zero or a negative value leaves DocumentTypeID unchanged, so an empty column
                // never overwrites a value already set.
                if (documentTypeID > 0)
                {
                    this.DocumentTypeID = documentTypeID;
                }
            }
            else
            {
                long documentTypeID = internalReader.ReadColumn<long>(action.Columns.ITEMTYPENUM);
                if (documentTypeID > 0)
                {
                    this.DocumentTypeID = documentTypeID;
                }
            }

            //WFPropertyName field contains the property name and not necessarily will always contain "ExternalDocument.Custom1" combo
            string propertyName;
            // The presence of a PropertyName value, not its content, decides the mode: a stored
            // null still turns IsDocFromProp on, with an empty name.
            if (reader.TryGetValue("PropertyName", out propertyName))
            {
                this.IsDocFromProp = true;
                this.DocPropertyName = propertyName ?? System.String.Empty;
            }
            else
            {
                this.IsDocFromProp = false;
            }

            // Only the KeepCommonKeywords bit is taken from FLAGS; any other bits in the column
            // are ignored here.
            long flags = internalReader.ReadColumn<long>(action.Columns.FLAGS);
            this.KeepCommonKeywords = FlagUtility.IsFlagSet(flags, ActionFlags.KeepCommonKeywords);
        }

        /// <summary>
        /// Writes the config.
        /// </summary>
        /// <param name="ctx">The context.</param>
        /// <param name="writer">The writer</param>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));
            ITaskTypeConfigurationInternalWriter internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
            //document type number
            if (this.IsDocFromProp)
            {
                writer.Set("PropertyName", (this.DocPropertyName ?? System.String.Empty));
            }
            else
            {
                //only set the item type number if there is not item type in the related item
                if (this.RelatedConfiguration == null)
                {
                    internalWriter.WriteColumn(action.Columns.ITEMTYPENUM, this.DocumentTypeID);
                }
                else
                {
                    internalWriter.WriteColumn(action.Columns.LCNUM, this.DocumentTypeID);
                }
            }
            // FLAGS is rewritten with only the KeepCommonKeywords bit, so any other bits
            // previously stored in the column are cleared on save.
            internalWriter.WriteColumn(action.Columns.FLAGS, this.KeepCommonKeywords ? (long)ActionFlags.KeepCommonKeywords : 0);
        }

        /// <summary>
        /// Converts to the from task config. Override this method if you need to do any custom converting from the studio task config to the source configuration
        /// </summary>
        /// <param name="ctx">The context.</param>
        /// <param name="configuration">The configuration.</param>
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            bool isDocFromProp;
            // Each key is applied only when present, so a designer configuration missing a key
            // keeps this object's current value.
            if (configuration.TryGetValue(TaskConfigurationConstants.IsDocFromProp, out isDocFromProp))
            {
                this.IsDocFromProp = isDocFromProp;
            }

            bool keepCommonKeywords;
            if (configuration.TryGetValue(TaskConfigurationConstants.KeepCommonKeywords, out keepCommonKeywords))
            {
                this.KeepCommonKeywords = keepCommonKeywords;
            }
            string docPropName;
            if (configuration.TryGetValue(TaskConfigurationConstants.DocPropertyName, out docPropName))
            {
                this.DocPropertyName = docPropName;
            }
            IItemID documentTypeID;
            if (configuration.TryGetValue(TaskConfigurationConstants.DocumentTypeID, out documentTypeID))
            {
                // Only the numeric ID is kept; the item type of the IItemID is not checked.
                this.DocumentTypeID = documentTypeID.ID;

            }

        }

        /// <summary>
        /// Converts from the source configuration to the destination configuration. Override this method if you need to do any custom converting to the studio task config to the source configuration
        /// </summary>
        /// <param name="ctx">The context.</param>
        /// <param name="configuration">The configuration.</param>
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // The mode and keyword flag are always sent, but only the value for the active mode
            // follows, so the designer never receives both a property name and a document type.
            configuration.Set(TaskConfigurationConstants.IsDocFromProp, this.IsDocFromProp);
            configuration.Set(TaskConfigurationConstants.KeepCommonKeywords, this.KeepCommonKeywords);

            if (this.IsDocFromProp)
            {
                configuration.Set(TaskConfigurationConstants.DocPropertyName, this.DocPropertyName ?? String.Empty);
            }
            //if the doc type is not used then add the document type ID
            else
            {
                // A DocumentTypeID of 0 is still wrapped as a DocumentType item ID; there is no
                // None branch here as in the auto-fill actions.
                configuration.Set(TaskConfigurationConstants.DocumentTypeID, ctx.ItemID.Create(IDType.DocumentType, this.DocumentTypeID));
            }
        }
        #endregion
    }
}
