/*
 * Wraps a module association row and exposes its columns as read-only typed properties, each
 * getter reading from the wrapped DataObject, with ModuleType and ObjectType cast from the stored
 * long values. The constructor checks and keeps a data source name and a data object helper. Both
 * are used only by NameLocalized, which looks up a translated name for this association and falls
 * back to the stored Name when no translation exists.
 */
using Schema = FenteLor;
using Meldanix.Common;
using Meldanix.WorkView;
using Meldanix.WorkView.Attributes;
namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Represents a Module Association as defined inside of ReportManager.
    /// </summary>
    internal class ModuleAssociation : BasicDataObjectContainer<Schema.rmmoduleassociation>, IModuleAssociation
    {
        /// <summary>
        /// Supplies the localized config item provider that NameLocalized queries; it is not used
        /// by any other member.
        /// </summary>
        private readonly IDataObjectHelper _dataObjectHelper;
        /// <summary>
        /// Creates a new instance. 
        /// </summary>
        public ModuleAssociation(string dataSourceName,
            Schema.rmmoduleassociation dataObject,
            IDataObjectHelper dataObjectHelper)
            : base(dataObject)
        {
            // The data source name must be non-blank because it is part of the localization lookup
            // key built in NameLocalized.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentNotNull(dataObjectHelper, "dataObjectHelper");

            this.DataSourceName = dataSourceName;
            _dataObjectHelper = dataObjectHelper;
        }

        /// <inheritdoc />
        public string DataSourceName { get; private set; }

        /// <inheritdoc />
        [DatabaseColumn("moduleassocid")]
        public long ID { get { return this.DataObject.moduleassocid; } }

        /// <inheritdoc />
        [DatabaseColumn("rmname")]
        public string Name { get { return this.DataObject.rmname; } }

        /// <inheritdoc />
        [DatabaseColumn("rmdescription")]
        public string Description { get { return this.DataObject.rmdescription; } }

        /// <inheritdoc />
        [DatabaseColumn("rmmoduletype")]
        public ModuleType ModuleType { get { return (ModuleType)this.DataObject.rmmoduletype; } }

        /// <inheritdoc />
        [DatabaseColumn("sequenceid")]
        public long SequenceID { get { return this.DataObject.sequenceid; } }

        /// <inheritdoc />
        [DatabaseColumn("rmobjecttype")]
        public ObjectType ObjectType { get { return (ObjectType)this.DataObject.rmobjecttype; } }

        /// <inheritdoc />
        [DatabaseColumn("rmobjectkey")]
        public long ObjectKey { get { return this.DataObject.rmobjectkey; } }

        /// <inheritdoc />
        [DatabaseColumn("flags")]
        public long Flags { get { return this.DataObject.flags; } }

        /// <inheritdoc />
        public string NameLocalized
        {
            get
            {
                // The lookup key combines the data source name, the ModuleAssociation item type
                // and this row's ID, so the same ID from another data source is looked up
                // separately.
                var localizationItem = _dataObjectHelper.LocalizedConfigItemProvider.GetLocalizedName(DataSourceName, ConfigurationItemType.ModuleAssociation, this.ID);

                // When no localization item is found, the untranslated Name is returned instead of
                // null.
                if (null == localizationItem)
                {
                    return this.Name;
                }
                return localizationItem.TranslatedValue;
            }
        }
    }
}
