using System;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;
using Meldanix.Common;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DisplayObject
{
    /// <summary>
    /// WorkView Display Object action configuration.
    /// </summary>
    public class Configuration : TaskConfigurationBase
    {
        #region Fields

        /// <summary>
        /// Both ObjectDisplaySource and DisplayObjectType share the ObjectDisplaySourceType enum;
        /// each is read and written under its own key, so the two values are independent.
        /// </summary>
        private ObjectDisplaySourceType _objectDisplaySource;
        private ObjectDisplaySourceType _dispalyObjectType;
        private string _propertyName;
        private long _applicationID;
        private long _classID;
        private string _componentGUID;

        #endregion

        #region Constructor

        /// <summary>
        /// Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DisplayObject.Configuration Constructor
        /// </summary>
        public Configuration()
        {

        }
        #endregion

        #region Properties

        /// <summary>
        /// Specifies whether to display the current item from the process or to
        /// get a Object ID from the file of the current item.
        /// </summary>
        public ObjectDisplaySourceType ObjectDisplaySource
        {
            get { return _objectDisplaySource; }
            set { SetField(ref _objectDisplaySource, value); }
        }

        /// <summary>
        /// Specifies whether we are displaying the whole object or a form
        /// within the object for inputing a value.
        /// </summary>
        public ObjectDisplaySourceType DisplayObjectType
        {
            get { return _dispalyObjectType; }
            set { SetField(ref _dispalyObjectType, value); }
        }

        /// <summary>
        /// The WorkView Database Property whose value contains the object ID
        /// if the current item is not to be's object is not to be displayed
        /// </summary>
        public string PropertyName
        {
            get { return _propertyName; }
            set { SetField(ref _propertyName, value); }
        }

        /// <summary>
        /// Optional application ID to navigate to.  If null, object type ID is used
        /// </summary>
        public long ApplicationID
        {
            get { return _applicationID; }
            set { SetField(ref _applicationID, value); }
        }

        /// <summary>
        /// Object type ID for the object to display.
        /// </summary>
        public long ClassID
        {
            get { return _classID; }
            set { SetField(ref _classID, value); }
        }

        /// <summary>
        /// This is used if DisplayObjectType is a screen. Context will used to get more info.
        /// </summary>
        public string ComponentGUID
        {
            get { return _componentGUID; }
            set { SetField(ref _componentGUID, value); }
        }

        #endregion

        #region Public Functions

        #endregion

        #region Private Functions

        /// <summary>
        /// Reads the configuration when loading.
        /// </summary>
        /// <param name="ctx">Configuration serialization context.</param>
        /// <param name="reader">Configuration reader object that contains the config data.</param>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            //Information the sets ApplicationID got deprecated and ClassID is used in newer configurations, but
            //some of them were  serialized as ApplicationID, so still check that decent TryParse TryGetInt is not
            //working.

            IItemID applicationID;

            if (reader.TryGetValue(TaskTypeConfigurationKeys.ApplicationID, out applicationID))
            {
                // Assigned to the field directly, so SetField is not called for ApplicationID
                // during read, unlike every other value in this method.
                _applicationID = applicationID.ID;
            }

            long classID;
            string componentGUID;

            // ClassID may be stored either as a plain number or as an item ID; the plain long form
            // is tried first and the item ID form only when that fails.
            if (reader.TryGetValue(TaskTypeConfigurationKeys.ClassID, out classID))
            {
                ClassID = classID;
            }
            else
            {
                // try to read value as a class itemID if we couldn't get a ID from it
                if (reader.TryGetValue(TaskTypeConfigurationKeys.ClassID, out IItemID classIDItemID))
                {
                    ClassID = classIDItemID.ID;
                }
            }

            long objectDisplaySourceType;
            // The stored long is cast to the enum without a range check, so an unknown number is
            // kept as is rather than rejected.
            if (reader.TryGetValue(TaskTypeConfigurationKeys.ObjectDisplaySource, out objectDisplaySourceType))
            {
                ObjectDisplaySource = (ObjectDisplaySourceType) objectDisplaySourceType;
            }

            // Reuses the same local as the previous read; it is only assigned to DisplayObjectType
            // when this key's lookup succeeds.
            if (reader.TryGetValue(TaskTypeConfigurationKeys.DisplayObjectType, out objectDisplaySourceType))
            {
                DisplayObjectType = (ObjectDisplaySourceType)objectDisplaySourceType;
            }

            string propertyName;
            if (reader.TryGetValue(TaskTypeConfigurationKeys.PropertyName, out propertyName))
            {
                PropertyName = propertyName;
            }

            // ComponentGUID is read under the XML attribute key, not the task type key, and
            // WriteOverride uses the same key, so both sides must change together.
            if (reader.TryGetValue(XMLAttributeConfigKeys.ComponentGUID, out componentGUID))
            {
                ComponentGUID = componentGUID;
            }
        }

        /// <summary>
        /// Writes the configuration when saving.
        /// </summary>
        /// <param name="ctx">Configuration serialization context.</param>
        /// <param name="writer">Configuration writer object to save the config data.</param>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            // Both enum values are always written, even when zero, so a saved configuration always
            // carries them.
            writer.Set(TaskTypeConfigurationKeys.ObjectDisplaySource, (long) ObjectDisplaySource);
            writer.Set(TaskTypeConfigurationKeys.DisplayObjectType, (long)DisplayObjectType);
            // An empty or whitespace property name is left out entirely instead of being saved as
            // blank.
            WVUtility.SetIfNotNullOrWhiteSpace(writer, TaskTypeConfigurationKeys.PropertyName, PropertyName);

            // Zero means unset; an ID of zero is never written, so after a round trip it stays at
            // the default of zero.
            if (ApplicationID != 0)
            {
                // Written as a typed application item ID, while ReadOverride accepts it only in
                // item ID form.
                writer.Set(TaskTypeConfigurationKeys.ApplicationID, IDType.WorkViewApplication, ApplicationID);
            }

            if (ClassID != 0)
            {
                writer.Set(TaskTypeConfigurationKeys.ClassID, IDType.WorkViewClass, ClassID);
            }

            WVUtility.SetIfNotNullOrWhiteSpace(writer, XMLAttributeConfigKeys.ComponentGUID, ComponentGUID);
        }
        #endregion
    }
}
