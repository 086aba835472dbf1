/*
 * Builds a DeleteObject by wrapping a base object. That object comes from a new
 * ObjectDeserializer, which reads the element's ID, name, class, status, audit fields and any
 * attribute values.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers
{
    using Meldanix.Public;
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class DeleteObjectDeserializer : ItemDeserializer<DeleteObject>
    {
        public DeleteObjectDeserializer(Meldanix.Unity.Application application) : base(application) { }

        public override DeleteObject Deserialize(Element element)
        {
            var baseObject = new ObjectDeserializer(Application).Deserialize(element);
            return new DeleteObject(Application, baseObject);
        }
    }
}
