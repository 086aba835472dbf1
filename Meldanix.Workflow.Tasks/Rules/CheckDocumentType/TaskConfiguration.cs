using System;
using System.Linq;

using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Rules.CheckDocumentType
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
        private static class TaskConfigurationConstants
        {
            public const string DocumentType = "DocumentType";
            public const string DocPropertyName = "DocPropertyName";
            public const string IsDocFromProp = "IsDocFromProp";
        }

        #endregion

        #region private_variables

        /// <summary>
        /// The array may be null when nothing has been read or converted yet.
        /// </summary>
        private long[] _documentTypeIDArray;
        private string _docPropertyName;
        private bool _isDocFromProp;

        #endregion private_variables

        #region propDefs

        /// <summary>
        /// The DocumentTypeIDArray field.  Gets and sets the _documentTypeIDArray variable.
        /// </summary>
        public long[] DocumentTypeIDArray
        {
            get { return _documentTypeIDArray; }
            set { SetField(ref _documentTypeIDArray, value); }
        }

        /// <summary>
        /// The DocPropertyName field.  Gets and sets the _docPropertyName variable.
        /// </summary>
        public string DocPropertyName
        {
            get { return _docPropertyName; }
            set { SetField(ref _docPropertyName, value); }
        }

        /// <summary>
        /// The IsDocFromProp field.  Gets and sets the _isDocFromProp variable.
        /// </summary>
        public bool IsDocFromProp
        {
            get { return _isDocFromProp; }
            set { SetField(ref _isDocFromProp, value); }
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
            // A single document type is stored in the ITEMTYPENUM column; any other number of
            // types is stored as an indexed list under "DocTypeID{0}".
            var documentTypeIDColumnValue = internalReader.ReadColumn<long>(ruletable.Columns.ITEMTYPENUM);
            // Only a positive column value counts as a single type. Otherwise the indexed list is
            // read, and if that is also absent, DocumentTypeIDArray is left unchanged.
            if (documentTypeIDColumnValue > 0)
            {
                DocumentTypeIDArray = new[] { documentTypeIDColumnValue };
            }
            else
            {
                IItemID[] documentTypeIDItems;

                if (reader.TryGetValue("DocTypeID{0}", out documentTypeIDItems))
                {
                    DocumentTypeIDArray = documentTypeIDItems.Select(o => o.ID).ToArray();
                }
            }

            string docPropName;
            // The presence of the "PropertyName" key, rather than its value, decides
            // IsDocFromProp.
            if (reader.TryGetValue("PropertyName", out docPropName))
            {
                IsDocFromProp = true;
                DocPropertyName = reader.Get("PropertyName", string.Empty);
            }
            else
            {
                IsDocFromProp = false;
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
            // This mirrors the read: exactly one ID goes to the column, and zero or several go to
            // the indexed list. A null array is written as an empty list.
            if (DocumentTypeIDArray != null && DocumentTypeIDArray.Length == 1)
            {
                internalWriter.WriteColumn(ruletable.Columns.ITEMTYPENUM, DocumentTypeIDArray[0]);
            }
            else
            {
                writer.Set("DocTypeID{0}", IDType.DocumentType, DocumentTypeIDArray ?? new long[0]);
            }

            // "PropertyName" is written only when the setting is on, so that the next read gets
            // IsDocFromProp false.
            if (IsDocFromProp)
            {
                writer.Set("PropertyName", DocPropertyName ?? string.Empty);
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

            IItemID[] documentTypeIDArray;
            if (configuration.TryGetValue(TaskConfigurationConstants.DocumentType, out documentTypeIDArray))
            {
                DocumentTypeIDArray = documentTypeIDArray.Select(o => o.ID).ToArray();
            }

            string docPropName;
            if (configuration.TryGetValue(TaskConfigurationConstants.DocPropertyName, out docPropName))
            {
                DocPropertyName = docPropName;
            }

            bool isDocFromProp;
            if (configuration.TryGetValue(TaskConfigurationConstants.IsDocFromProp, out isDocFromProp))
            {
                IsDocFromProp = isDocFromProp;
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

            // A null array is sent as an empty list.
            configuration.Set(TaskConfigurationConstants.DocumentType, ctx.ItemID.Create(IDType.DocumentType, DocumentTypeIDArray ?? Enumerable.Empty<long>()));
            configuration.Set(TaskConfigurationConstants.DocPropertyName, DocPropertyName ?? string.Empty);
            configuration.Set(TaskConfigurationConstants.IsDocFromProp, IsDocFromProp);
        }

        #endregion overrides
    }
}
