using System;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DeleteObject
{
    /// <summary>
    /// WorkView Delete Object action configuration.
    /// </summary>
    public class Configuration : TaskConfigurationBase
    {
        #region Constructor

        /// <summary>
        /// Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DeleteObject.Configuration Constructor
        /// </summary>
        public Configuration()
        {
        }
        #endregion

        #region Constants

        /// <summary>
        /// XML key for the ObjectDeleteSource
        /// </summary>
        public const string XmlObjectDeleteSource = "ObjectDeleteSource";
        /// <summary>
        /// XML key for the PropertyName
        /// </summary>
        public const string XmlPropertyName = "PropertyName";

        /// <summary>
        /// XML key for the ApplicationID
        /// </summary>
        public const string XmlApplicationID = "ApplicationID";

        /// <summary>
        /// XML key for the ClassID
        /// </summary>
        public const string XmlClassID = "ClassID";

        #endregion

        #region Fields

        /// <summary>
        /// Uses ObjectIDSourceType, a different enum from the display actions, under its own XML
        /// key constants.
        /// </summary>
        private ObjectIDSourceType _objectDeleteSource;
        private string _propertyName;
        public long _applicationID;
        public long _classID;

        #endregion

        #region Public Functions

        /// <summary>
        /// Object ID Source for deleting the object.
        /// </summary>
        public ObjectIDSourceType ObjectDeleteSource
        {
            get { return _objectDeleteSource; }
            set { SetField(ref _objectDeleteSource, value); }
        }

        /// <summary>
        /// The WorkView Database Property whose value contains the object ID
        /// if the current item is not to be deleted
        /// </summary>
        public string PropertyName
        {
            get { return _propertyName; }
            set { SetField(ref _propertyName, value); }
        }

        /// <summary>
        /// Used for application name.
        /// </summary>
        public long ApplicationID
        {
            get { return _applicationID; }
            set { SetField(ref _applicationID, value); }
        }
        /// <summary>
        /// Used for application type name.
        /// </summary>
        public long ClassID
        {
            get { return _classID; }
            set { SetField(ref _classID, value); }
        }

        /// <summary>
        /// Reads the configuration when loading.
        /// </summary>
        /// <param name="ctx">Configuration serialization context.</param>        
        /// <param name="reader">Configuration reader object that contains the config data.</param>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(reader, nameof(reader));

            long objectDeleteSource;
            if (reader.TryGetValue(XmlObjectDeleteSource, out objectDeleteSource))
            {
                // Narrowed to int before the enum cast; a stored value outside the int range is
                // truncated by the unchecked conversion.
                ObjectDeleteSource = (ObjectIDSourceType)(int)objectDeleteSource;
            }

            string propertyName;
            if (reader.TryGetValue(XmlPropertyName, out propertyName))
            {
                PropertyName = propertyName;
            }

            //This section is to catch cases where this service was checked out before this version,
            //So if default configuration for missing values is needed. 

            IItemID applicationID;
            // These IDs are accepted only in item ID form; a plain number under these keys is not
            // read.
            if (reader.TryGetValue(XmlApplicationID, out applicationID))
            {
                ApplicationID = applicationID.ID;
            }
            IItemID classID;
            if (reader.TryGetValue(XmlClassID, out classID))
            {
                ClassID = classID.ID;
            }
        }

        /// <summary>
        /// Writes the configuration when saving.
        /// </summary>
        /// <param name="ctx">Configuration serialization context.</param>        
        /// <param name="writer">Configuration writer object to save the config data.</param>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(writer, nameof(writer));

            // The source is always written, even when zero; the property name is written only if
            // it is not blank.
            writer.Set(XmlObjectDeleteSource, (long)ObjectDeleteSource);
            WVUtility.SetIfNotNullOrWhiteSpace(writer, XmlPropertyName, PropertyName);

            // An ID of zero is treated as unset and not written, so it reads back as the default
            // of zero.
            if (ApplicationID != 0)
            {
                writer.Set(XmlApplicationID,
                    IDType.WorkViewApplication,
                    this.ApplicationID);
            }

            if (ClassID != 0)
            {
                writer.Set(XmlClassID,
                    IDType.WorkViewClass,
                    this.ClassID);
            }
        }

        #endregion
    }
}
