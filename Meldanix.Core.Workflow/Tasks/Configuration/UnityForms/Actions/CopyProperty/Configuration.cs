/*
 * Holds the copy-property action's four settings: property name, form field ID, copy direction
 * flag and form type ID. These are read from and written to the task configuration store under
 * fixed key names. ReadOverride only assigns a property when its key is present, so missing keys
 * leave the current values in place. WriteOverride always writes all four keys, substituting empty
 * strings for null names. The key constants are shared with the report, validation and dependency
 * services.
 */
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.Common;

namespace Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.CopyProperty
{
	public class Configuration : TaskConfigurationBase
	{
        /// <summary>
        /// Key names used in the stored configuration. Changing one breaks reading of
        /// configurations already written under the old key.
        /// </summary>
        internal static readonly string FIELDIDPROPERTYNAME = "UnityFormFieldID";
        internal static readonly string PROPERTYNAME = "PropertyName";
        internal static readonly string PROPERTYTOFIELDFLAGPROPERTYNAME = "CopyToField";
        internal static readonly string FORMTYPEPROPERTYNAME = "UnityFormID";

        private string _propertyName;
        private string _fieldID;
        private bool _propertyToFieldFlag;
        private long _unityFormTypeID;

        public Configuration()
        {
        }
        public string PropertyName
        {
            get
            {
                return _propertyName;
            }
            set
            {
                // Assignment goes through the base SetField helper rather than setting the field
                // directly.
                SetField(ref _propertyName, value);
            }
        }

        public string FieldID
        {
            get
            {
                return _fieldID;
            }
            set
            {
                SetField(ref _fieldID, value);
            }
        }

        public bool PropertyToFieldFlag
        {
            get
            {
                return _propertyToFieldFlag;
            }
            set
            {
                SetField(ref _propertyToFieldFlag, value);
            }
        }

        public long UnityFormTypeID
        {
            get
            {
                return _unityFormTypeID;
            }
            set
            {
                SetField(ref _unityFormTypeID, value);
            }
        }

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            // Each key is read independently, so a configuration with only some keys still loads
            // the ones it has.
            if (reader.TryGetValue(PROPERTYNAME, out string property))
            {
                PropertyName = property;
            }

            if (reader.TryGetValue(FIELDIDPROPERTYNAME, out string fieldID))
            {
                FieldID = fieldID;
            }

            if (reader.TryGetValue(PROPERTYTOFIELDFLAGPROPERTYNAME, out bool propertyToFieldFlag))
            {
                PropertyToFieldFlag = propertyToFieldFlag;
            }

            // The form type is stored as an item ID, and only its numeric ID is kept here.
            if (reader.TryGetValue(FORMTYPEPROPERTYNAME, out IItemID itemID))
            {
                UnityFormTypeID = itemID.ID;
            }
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            // Null strings become empty strings, so after a write-then-read round trip an unset
            // name reads back as empty, not null.
            writer.Set(PROPERTYNAME, PropertyName ?? string.Empty);
            writer.Set(FIELDIDPROPERTYNAME, FieldID ?? string.Empty);
            writer.Set(PROPERTYTOFIELDFLAGPROPERTYNAME, PropertyToFieldFlag);
            // Written with IDType.SystemType, matching the IItemID that ReadOverride expects under
            // the same key.
            writer.Set(FORMTYPEPROPERTYNAME, IDType.SystemType, UnityFormTypeID);
        }
    }
}
