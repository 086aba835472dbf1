/*
 * Deserializes the element as a plain object through ObjectDeserializer without copy mode, so the
 * audit fields come from the element itself. The result is then wrapped in a
 * FilterQueryBaseObject.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers
{
    using Meldanix.Public;
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class FilterQueryBaseObjectDeserializer : ItemDeserializer<FilterQueryBaseObject>
    {
        public FilterQueryBaseObjectDeserializer(Meldanix.Unity.Application application) : base(application) { }

        public override FilterQueryBaseObject Deserialize(Element element)
        {
            var baseObject = new ObjectDeserializer(Application).Deserialize(element);
            return new FilterQueryBaseObject(Application, baseObject);
        }
    }
}
