using System;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;
using Meldanix.Common;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DisplayObjectForInput
{
    /// <summary>
    /// WorkView DisplayObjectForInput action configuration.
    /// </summary>
    public class Configuration : TaskConfigurationBase
    {
        #region Fields
        private long _applicationID;
        private long _classID;
        /// <summary>
        /// Held as a raw long rather than the ObjectDisplaySourceType enum; it is compared against
        /// the enum elsewhere.
        /// </summary>
        private long _objectDisplaySource;
        private string _objectIDPropertyName;
        /// <summary>
        /// Read from the XML Flags key but written under the task type Flags key.
        /// </summary>
        private DisplayObjectForInputActionFlags _displayObjectForInputActionFlags;
        private string _componentGUID;

        #endregion

        #region Constructor

        /// <summary>
        /// Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DisplayObjectForInput.Configuration Constructor
        /// </summary>
        public Configuration()
        {

        }
        #endregion

        #region Properties

        /// <summary>
        /// Application ID to use for getting a Object ID from a property.
        /// </summary>
        public long ApplicationID
        {
            get { return _applicationID; }
            set { SetField(ref _applicationID, value); }

        }      

        /// <summary>
        /// Object type ID to use for getting a Object ID from a property. 
        /// </summary>
        public long ClassID
        {
            get { return _classID; }
            set { SetField(ref _classID, value); }
        }

        /// <summary>
        ///  Contains hint of where to get a object id from to use for 
        ///  displaying the object for input.
        /// </summary>
        public long ObjectDisplaySource
        {
            get { return _objectDisplaySource; }
            set { SetField(ref _objectDisplaySource, value); }
        }

        /// <summary>
        /// Contains the property name to get the object id from.
        /// This is only used if ObjectDisplaySource is set to 
        /// ProcessPropertyValue.
        /// </summary>
        public string ObjectIDPropertyName
        {
            get { return _objectIDPropertyName; }
            set { SetField(ref _objectIDPropertyName, value); }
        }

        public DisplayObjectForInputActionFlags DisplayObjectForInputActionFlags
        {
            get { return _displayObjectForInputActionFlags; }
            set { SetField(ref _displayObjectForInputActionFlags, value); }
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
                // Goes through the property setter, unlike the Display Object configuration, which
                // assigns the field directly.
                ApplicationID = applicationID.ID;
            }

            long classID;
            long objectDisplaySourceType;
            string propertyName;
            long objectIDFromPropertyFlags;
            string componentGUID;

            // ClassID may be stored as a plain number or as an item ID; the plain form is tried
            // first.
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

            if (reader.TryGetValue(TaskTypeConfigurationKeys.ObjectDisplaySource, out objectDisplaySourceType))
            {
                ObjectDisplaySource = objectDisplaySourceType;
            }

            if (reader.TryGetValue(TaskTypeConfigurationKeys.PropertyName, out propertyName))
            {
                ObjectIDPropertyName = propertyName;
            }

            // The stored number is cast straight to the flags enum, so unknown bits are kept.
            if (reader.TryGetValue(XMLAttributeConfigKeys.Flags, out objectIDFromPropertyFlags))
            {
                DisplayObjectForInputActionFlags = (DisplayObjectForInputActionFlags)objectIDFromPropertyFlags;
            }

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

            if (ApplicationID != 0)
            {
                writer.Set(TaskTypeConfigurationKeys.ApplicationID,
                    IDType.WorkViewApplication,
                    this.ApplicationID);
            }

            if (ClassID != 0)
            {
                writer.Set(TaskTypeConfigurationKeys.ClassID,
                    IDType.WorkViewClass,
                    this.ClassID);
            }

            // Always written, even when zero.
            writer.Set(TaskTypeConfigurationKeys.ObjectDisplaySource,
                ObjectDisplaySource);

            WVUtility.SetIfNotNullOrWhiteSpace(writer, TaskTypeConfigurationKeys.PropertyName, ObjectIDPropertyName);

            // Written under TaskTypeConfigurationKeys.Flags while ReadOverride reads
            // XMLAttributeConfigKeys.Flags; a round trip relies on both keys naming the same
            // attribute.
            writer.Set(TaskTypeConfigurationKeys.Flags,
                (long)DisplayObjectForInputActionFlags);

            WVUtility.SetIfNotNullOrWhiteSpace(writer, XMLAttributeConfigKeys.ComponentGUID, ComponentGUID);
        }

        #endregion
    }
}
