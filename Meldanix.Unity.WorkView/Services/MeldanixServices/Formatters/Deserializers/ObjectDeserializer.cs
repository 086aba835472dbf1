/*
 * Builds an Object from an Element in three steps: first ID, name, class and status, then the four
 * audit fields, then any nested attribute values and the base class ID. Copy mode, chosen at
 * construction, decides where the audit fields come from. They are either taken from the element
 * or stamped with the current user and the local time.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers
{
    using Meldanix.Public;
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class ObjectDeserializer : FullDeserializer<Object, ObjectList>
    {
        /// <summary>
        /// False unless the two-argument constructor sets it.
        /// </summary>
        private readonly bool _copyObject;

        public ObjectDeserializer(Meldanix.Unity.Application application) : base(application) { }

        public ObjectDeserializer(Meldanix.Unity.Application application, bool copyObject) : base(application)
        {
            _copyObject = copyObject;
        }

        public override ObjectList CreateItemList()
        {
            return new ObjectList();
        }

        public override Object Deserialize(Element element)
        {
            var deserialization = new Object(Application)
            {
                ID = element.GetRequestProperty("ID", 0L),
                Name = element.GetName("Name"),
                ClassID = element.GetID("ClassID"),
                InternalStatus = element.GetLong("ActiveStatus")
            };

            // In copy mode the element's own CreatedBy, CreatedDate, RevisionDate and RevisionBy
            // are ignored. DateTime.Now is read twice, so the two dates can differ by a few ticks.
            if (_copyObject)
            {
                deserialization.CreatedByUser = Application.CurrentUser.Name;
                deserialization.CreatedDate = System.DateTime.Now;
                deserialization.RevisionDate = System.DateTime.Now;
                deserialization.RevisedBy = Application.CurrentUser.Name;
            }
            else
            {
                deserialization.CreatedByUser = element.GetName("CreatedBy");
                deserialization.CreatedDate = element.GetDateTime("CreatedDate");
                deserialization.RevisionDate = element.GetDateTime("RevisionDate");
                deserialization.RevisedBy = element.GetName("RevisionBy");
            }

            // AttributeValues is checked with Contains, so the key's presence alone is enough to
            // trigger the cast and the nested deserialization.
            if (element.Properties.Contains("AttributeValues"))
            {
                deserialization.AttributeValues = new AttributeValueDeserializer(Application)
                    .DeserializeList((ElementList)element.Properties["AttributeValues"]);
            }

            // BaseClassID is set only when the property is non-null; otherwise it keeps the
            // Object's default.
            if (element.Properties["BaseClassID"] != null)
            {
                deserialization.BaseClassID = element.GetID("BaseClassID");
            }

            return deserialization;
        }
    }
}
