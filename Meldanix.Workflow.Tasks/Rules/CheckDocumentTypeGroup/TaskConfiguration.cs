using System;
using System.Collections.Generic;
using System.Linq;

using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Rules.CheckDocumentTypeGroup
{
    /// <summary>
    /// Stores task configuration information.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region TaskConfigurationConstants

        /// <summary>
        /// Constants that specify strings that are used to serialize and deserialize the task configuration settings for rule tasks.
        /// </summary>
        internal static class TaskConfigurationConstants
        {
            public const string IsDocTypeGroupFromProp = "IsDocTypeGroupFromProp";
            public const string DocumentTypeGroup = "DocumentTypeGroup";
            public const string DocTypeGroupPropertyName = "DocTypeGroupPropertyName";
        }

        #endregion

        #region privateVariables

        private bool _isDocTypeGroupFromProp;
        /// <summary>
        /// The list starts empty, so a new instance can be written without a null check on Count.
        /// </summary>
        private List<long> _documentTypeGroup = new List<long>();
        private string _docTypeGroupPropertyName;

        #endregion privateVariables

        #region propDefs

        /// <summary>
        /// The IsDocTypeGroupFromProp field.  Gets and sets the _isDocTypeGroupFromProp variable.
        /// </summary>
        public bool IsDocTypeGroupFromProp
        {
            get { return _isDocTypeGroupFromProp; }
            set { SetField(ref _isDocTypeGroupFromProp, value); }
        }

        /// <summary>
        /// The DocumentTypeGroup field.  Gets and sets the _documentTypeGroup variable.
        /// </summary>
        public List<long> DocumentTypeGroup
        {
            get { return _documentTypeGroup; }
            set { SetField(ref _documentTypeGroup, value); }
        }

        /// <summary>
        /// The DocTypeGroupPropertyName field.  Gets and sets the _docTypeGroupPropertyName variable.
        /// </summary>
        public string DocTypeGroupPropertyName
        {
            get { return _docTypeGroupPropertyName; }
            set { SetField(ref _docTypeGroupPropertyName, value); }
        }

        #endregion propDefs

        #region constructors

        /// <summary>
        /// Constructs a new instance of <see cref="TaskConfiguration"/>.
        /// </summary>
        public TaskConfiguration()
        {
        }

        #endregion constructors

        #region overrides

        /// <summary>
        /// Implements internal interface.
        /// </summary>
        /// <param name="ctx">not used</param>
        /// <param name="reader">The configuration reader.</param>        
        /// <exception cref="System.ArgumentNullException"><paramref name="reader"/> is <c>null</c></exception>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx,
                                             ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            var internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
            // One document type group is stored in the ITEMTYPENUM column; any other number is
            // stored under the "DocumentTypeGroup" key. If neither is present, the list is left
            // unchanged.
            var documentTypeIDColumnValue = internalReader.ReadColumn<long>(ruletable.Columns.ITEMTYPENUM);
            if (documentTypeIDColumnValue > 0)
            {
                DocumentTypeGroup = new List<long> { documentTypeIDColumnValue };
            }
            else
            {
                IItemID[] documentTypeGroup;

                if (reader.TryGetValue(TaskConfigurationConstants.DocumentTypeGroup, out documentTypeGroup))
                {
                    DocumentTypeGroup = documentTypeGroup.Select(o => o.ID).ToList();
                }
            }

            string docTypeGroupPropName;
            // The stored key is "PropertyName", not DocTypeGroupPropertyName; its presence alone
            // sets IsDocTypeGroupFromProp.
            if (reader.TryGetValue("PropertyName", out docTypeGroupPropName))
            {
                IsDocTypeGroupFromProp = true;
                DocTypeGroupPropertyName = docTypeGroupPropName ?? string.Empty;
            }
            else
            {
                IsDocTypeGroupFromProp = false;
            }
        }

        /// <summary>
        /// Implements internal interface.
        /// </summary>
        /// <param name="ctx">not used.</param>
        /// <param name="writer">The configuration writer.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="writer"/> is <c>null</c></exception>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx,
                                              ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            var internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
            // A single group goes to the column, and zero or several go to the keyed list. Setting
            // the property to null makes this line throw.
            if (DocumentTypeGroup.Count == 1)
            {
                internalWriter.WriteColumn(ruletable.Columns.ITEMTYPENUM, DocumentTypeGroup[0]);
            }
            else
            {
                writer.Set(TaskConfigurationConstants.DocumentTypeGroup, IDType.DocumentTypeGroup, DocumentTypeGroup);
            }

            // The property name is stored only while the setting is on, so that reading it back
            // gives the same flag.
            if (IsDocTypeGroupFromProp)
            {
                writer.Set("PropertyName", DocTypeGroupPropertyName ?? string.Empty);
            }
        }

        /// <summary>
        /// Converts the provided <paramref name="configuration"/> to a <c>Task</c> <c>TaskConfiguration</c>
        /// object.
        /// </summary>
        /// <param name="ctx">The configuration serialization context.</param>
        /// <param name="configuration">The Studio API client task configuration object.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when <paramref name="configuration"/> is <c>null</c>.</exception>
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx,
                                                                           ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            bool isDocTypeGroupFromProp;
            if (configuration.TryGetValue(TaskConfigurationConstants.IsDocTypeGroupFromProp, out isDocTypeGroupFromProp))
            {
                IsDocTypeGroupFromProp = isDocTypeGroupFromProp;
            }

            // The incoming IDs replace the list as a whole; they are not added to the existing
            // entries.
            IItemID[] documentTypeGroupIDArray;
            if (configuration.TryGetValue(TaskConfigurationConstants.DocumentTypeGroup, out documentTypeGroupIDArray))
            {
                List<long> documentTypeGroupIdList = new List<long>();
                foreach (IItemID docTypeGroup in documentTypeGroupIDArray)
                {
                    documentTypeGroupIdList.Add(docTypeGroup.ID);
                }
                DocumentTypeGroup = documentTypeGroupIdList;
            }

            string docTypeGroupPropName;
            if (configuration.TryGetValue(TaskConfigurationConstants.DocTypeGroupPropertyName, out docTypeGroupPropName))
            {
                DocTypeGroupPropertyName = docTypeGroupPropName;
            }
        }

        /// <summary>
        /// Converts the <c>Task</c> <c>TaskConfiguration</c> object to a <see cref="ITaskConfiguration"/>
        /// object
        /// </summary>
        /// <param name="ctx">The configuration serialization context.</param>
        /// <param name="configuration">The Studio API client task configuration object.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when <paramref name="ctx"/> or <paramref name="configuration"/>
        /// are <c>null</c>.</exception>
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx,
                                                                         ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            configuration.Set(TaskConfigurationConstants.IsDocTypeGroupFromProp, IsDocTypeGroupFromProp);
            // A null list is sent as an empty one.
            configuration.Set(TaskConfigurationConstants.DocumentTypeGroup, ctx.ItemID.Create(IDType.DocumentTypeGroup, DocumentTypeGroup ?? new List<long>()));
            configuration.Set(TaskConfigurationConstants.DocTypeGroupPropertyName, DocTypeGroupPropertyName ?? string.Empty);
        }

        #endregion overrides
    }
}
