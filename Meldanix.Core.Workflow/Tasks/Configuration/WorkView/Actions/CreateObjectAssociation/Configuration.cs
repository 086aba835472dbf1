/*
 * Holds the settings of a WorkView action that links two objects through an association class. The
 * settings are the application and class IDs; for each of the two sides, a source type saying how
 * its object ID is obtained, an optional property holding that ID, and the related attribute; and
 * a property name that stores the resulting object's ID. ReadOverride loads these under the keys
 * in PropertyNames, and WriteOverride saves them back. Each side's source type must be read before
 * its property name, because that name is loaded only when the source type is PropertyValue.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView.Enumerations;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CreateObjectAssociation
{
    public class Configuration : TaskConfigurationBase
    {
        #region Fields

        private long _applicationID;
        private long _classID;
        /// <summary>
        /// The writer stores this as a long and the reader casts it back; ID2SourceType follows the
        /// same pattern.
        /// </summary>
        private ObjectSourceType _id1SourceType;
        private string _firstRelatedAttribute;
        private string _id1FromPropertyName;
        private ObjectSourceType _id2SourceType;
        private string _secondRelatedAttribute;
        private string _id2FromPropertyName;
        private string _saveObjectIDToPropertyName;
        #endregion //Fields

        #region Constructors

        public Configuration()
        {

        }
        #endregion //Constructors

        #region Properties

        public long ApplicationID
        {
            get => _applicationID;
            set => SetField(ref _applicationID, value);
        }

        public long ClassID
        {
            get => _classID;
            set => SetField(ref _classID, value);
        }

        public ObjectSourceType ID1SourceType
        {
            get => _id1SourceType;
            set => SetField(ref _id1SourceType, value);
        }

        public string FirstRelatedAttribute
        {
            get => _firstRelatedAttribute;
            set => SetField(ref _firstRelatedAttribute, value);
        }

        public string ID1FromPropertyName
        {
            get => _id1FromPropertyName;
            set => SetField(ref _id1FromPropertyName, value);
        }

        public ObjectSourceType ID2SourceType
        {
            get => _id2SourceType;
            set => SetField(ref _id2SourceType, value);
        }

        public string SecondRelatedAttribute
        {
            get => _secondRelatedAttribute;
            set => SetField(ref _secondRelatedAttribute, value);
        }

        public string ID2FromPropertyName
        {
            get => _id2FromPropertyName;
            set => SetField(ref _id2FromPropertyName, value);
        }

        public string SaveObjectIDToPropertyName
        {
            get => _saveObjectIDToPropertyName;
            set => SetField(ref _saveObjectIDToPropertyName, value);
        }

        #endregion //Properties

        #region Protected Methods

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            if (reader.TryGetValue(PropertyNames.ApplicationID, out IItemID applicationIDItem))
            {
                ApplicationID = applicationIDItem.ID;
            }

            // ClassID accepts a plain long or a typed item reference; if neither form is present,
            // the current value stays.
            if (reader.TryGetValue(PropertyNames.ClassID, out long classID))
            {
                ClassID = classID;
            }
            else if (reader.TryGetValue(PropertyNames.ClassID, out IItemID classIDItem))
            {
                ClassID = classIDItem.ID;
            }

            if (reader.TryGetValue(PropertyNames.ID1SourceType, out long id1SourceType))
            {
                ID1SourceType = (ObjectSourceType)id1SourceType;
            }
            // This tests the field after the read above, so an absent ID1SourceType key leaves the
            // instance's existing source type to decide whether the property name is loaded. For
            // any other source type, ID1FromPropertyName keeps its current value.
            if (_id1SourceType == ObjectSourceType.PropertyValue)
            {
                if (reader.TryGetValue(PropertyNames.ID1FromPropertyName, out string id1FromPropertyName))
                {
                    ID1FromPropertyName = id1FromPropertyName;
                }
            }
            // Related attributes are read as strings whatever the source type is.
            if (reader.TryGetValue(PropertyNames.FirstRelatedAttribute, out string firstRelatedAttribute))
            {
                FirstRelatedAttribute = firstRelatedAttribute;
            }

            if (reader.TryGetValue(PropertyNames.ID2SourceType, out long id2SourceType))
            {
                ID2SourceType = (ObjectSourceType)id2SourceType;
            }
            // The second side follows the same rule: its property name is loaded only for
            // PropertyValue sources.
            if (_id2SourceType == ObjectSourceType.PropertyValue)
            {
                if (reader.TryGetValue(PropertyNames.ID2FromPropertyName, out string id2FromPropertyName))
                {
                    ID2FromPropertyName = id2FromPropertyName;
                }
            }
            if (reader.TryGetValue(PropertyNames.SecondRelatedAttribute, out string secondRelatedAttribute))
            {
                SecondRelatedAttribute = secondRelatedAttribute;
            }

            if (reader.TryGetValue(PropertyNames.SaveObjectIDToPropertyName, out string saveObjectIDToPropertyName))
            {
                SaveObjectIDToPropertyName = saveObjectIDToPropertyName;
            }
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            // An ID of zero means nothing is selected and is skipped; a non-zero value is tagged
            // with its IDType so it reads back as an item reference.
            if (ApplicationID != 0)
            {
                writer.Set(PropertyNames.ApplicationID, IDType.WorkViewApplication, ApplicationID);
            }

            if (ClassID != 0)
            {
                writer.Set(PropertyNames.ClassID, IDType.WorkViewClass, ClassID);
            }

            // Source types are always written as their numeric value, including the default when
            // they were never set.
            writer.Set(PropertyNames.ID1SourceType, (long)ID1SourceType);
            // The property name is written whenever it is non-blank, whatever the source type, yet
            // ReadOverride ignores it unless the source type is PropertyValue.
            WVUtility.SetIfNotNullOrWhiteSpace(writer, PropertyNames.ID1FromPropertyName, ID1FromPropertyName);

            WVUtility.SetIfNotNullOrWhiteSpace(writer, PropertyNames.FirstRelatedAttribute, FirstRelatedAttribute);

            writer.Set(PropertyNames.ID2SourceType, (long)ID2SourceType);
            WVUtility.SetIfNotNullOrWhiteSpace(writer, PropertyNames.ID2FromPropertyName, ID2FromPropertyName);

            WVUtility.SetIfNotNullOrWhiteSpace(writer, PropertyNames.SecondRelatedAttribute, SecondRelatedAttribute);

            // Blank values are left out, so on the next read the property keeps its current value.
            WVUtility.SetIfNotNullOrWhiteSpace(writer, PropertyNames.SaveObjectIDToPropertyName, SaveObjectIDToPropertyName);
        }

        #endregion //Protected Methods
    }
}
