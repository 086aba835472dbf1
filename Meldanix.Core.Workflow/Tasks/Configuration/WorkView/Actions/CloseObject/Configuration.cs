/*
 * Holds the application and class IDs, the source of an object ID and a property name, and moves
 * them to and from the task configuration store. ReadOverride accepts ClassID either as a plain
 * long or as an item reference. WriteOverride always writes ClassID as an item reference with
 * IDType.Automated. ObjectIDSource is stored as its long value, and the report and dependency
 * services of this action read the same ObjectIDSource and PropertyName keys from the raw
 * configuration.
 */
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CloseObject
{
    public class Configuration : TaskConfigurationBase
    {
        private long _applicationID;
        private long _classID;
        private ObjectIDSourceType _objectIDSource;
        private string _propertyName;

        public long ApplicationID
        {
            get
            {
                return _applicationID;
            }
            set
            {
                this.SetField(ref this._applicationID, value, "ApplicationID");
            }
        }

        public long ClassID
        {
            get
            {
                return _classID;
            }
            set
            {
                this.SetField(ref this._classID, value, "ClassID");
            }
        }

        public ObjectIDSourceType ObjectIDSource
        {
            get
            {
                return _objectIDSource;
            }
            set
            {
                this.SetField(ref this._objectIDSource, value, "ObjectIDSource");
            }
        }

        public string PropertyName
        {
            get
            {
                return this._propertyName;
            }
            set
            {
                this.SetField(ref this._propertyName, value, "PropertyName");
            }
        }

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull<ITaskTypeConfigurationReader>(reader, "reader");

            IItemID applicationID;
            if (reader.TryGetValue("ApplicationID", out applicationID))
            {
                this.ApplicationID = applicationID.ID;
            }

            long classID;
            // ClassID is tried first as a plain long. If that fails, the same key is tried as an
            // IItemID, so both stored shapes load into the same property.
            if (reader.TryGetValue("ClassID", out classID))
            {
                this.ClassID = classID;
            }
            else
            {
                IItemID id;
                if (reader.TryGetValue("ClassID", out id))
                {
                    this.ClassID = id.ID;
                }
            }

            long objectIDSource;
            // The enum is stored as a long, and the cast does not check range, so any stored
            // number becomes an ObjectIDSourceType value.
            if (reader.TryGetValue("ObjectIDSource", out objectIDSource))
            {
                this.ObjectIDSource = (ObjectIDSourceType)objectIDSource;
            }

            string propertyName;
            // As with the other keys, a missing PropertyName leaves the property unchanged.
            if (reader.TryGetValue("PropertyName", out propertyName))
            {
                this.PropertyName = propertyName;
            }
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull<ITaskTypeConfigurationWriter>(writer, "writer");

            // A zero ID is not written, so on read the key is missing and the property stays 0.
            if (this.ApplicationID != 0)
            {
                writer.Set("ApplicationID", Meldanix.Workflow.IDType.Application, this.ApplicationID);
            }

            if (this.ClassID != 0)
            {
                writer.Set("ClassID", Meldanix.Workflow.IDType.Automated, this.ClassID);
            }

            // ObjectIDSource is written every time, even at its zero value, so the report service
            // always finds this key.
            writer.Set("ObjectIDSource", (long)this.ObjectIDSource);

            // Unlike the other values, the name goes through WVUtility.SetIfNotNullOrWhiteSpace
            // instead of writer.Set.
            WVUtility.SetIfNotNullOrWhiteSpace(writer, "PropertyName", this.PropertyName);
        }
    }
}
