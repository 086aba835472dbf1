/*
 * Turns one full-text search hit into a FullTextQueryResultObject. It builds a Class from ClassID
 * and ClassName, pairs it with the hit's own ID and Name, and returns the object typed as a
 * FullTextQueryResultItem.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers
{
    using Meldanix.Public;
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class FullTextQueryResultObjectDeserializer : FullDeserializer<FullTextQueryResultItem, FullTextQueryResultItemList>
    {
        public FullTextQueryResultObjectDeserializer(Meldanix.Unity.Application application) : base(application) { }

        public override FullTextQueryResultItemList CreateItemList()
        {
            return new FullTextQueryResultItemList();
        }

        public override FullTextQueryResultItem Deserialize(Element element)
        {
            long classID = element.GetID("ClassID");
            string className = element.GetName("ClassName");
            // A new Class is created for each hit, so two hits of the same class do not share a
            // Class instance.
            Class cl = new Class(Application, classID, className);

            long id = element.GetID("ID");
            string name = element.GetName("Name");
            return new FullTextQueryResultObject(cl, id, name);
        }
    }
}
