/*
 * Maps an Element to a DependentObject with its ID, class ID and class name, and supplies an empty
 * DependentObjectList for collecting several.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers
{
    using Meldanix.Public;
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class DependentObjectDeserializer : FullDeserializer<DependentObject, DependentObjectList>
    {
        public DependentObjectDeserializer(Meldanix.Unity.Application application) : base(application) { }

        public override DependentObjectList CreateItemList()
        {
            return new DependentObjectList();
        }

        public override DependentObject Deserialize(Element element)
        {
            // The keys here are lower-case ("id", "classid", "classname"), unlike the ID and
            // ClassID keys that most deserializers in this folder read.
            return new DependentObject(Application)
            {
                ID = element.GetID("id"),
                ClassID = element.GetID("classid"),
                ClassName = element.GetName("classname")
            };
        }
    }
}
