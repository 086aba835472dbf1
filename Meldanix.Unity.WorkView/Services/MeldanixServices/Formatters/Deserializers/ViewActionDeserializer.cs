/*
 * Builds a ViewAction from an element's ID and Name properties only; CreateItemList returns a new,
 * empty ViewActionList for the FullDeserializer base, and ViewDeserializer uses this class for
 * each view's Actions.
 */
using Meldanix.Unity;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using Meldanix.Types;

namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers
{
    internal class ViewActionDeserializer : FullDeserializer<ViewAction, ViewActionList>
    {
        internal ViewActionDeserializer(Meldanix.Unity.Application app) : base(app) {}

        public override ViewActionList CreateItemList()
        {
            return new ViewActionList();
        }

        public override ViewAction Deserialize(Element element)
        {
            return new ViewAction(Application){
                ID = element.GetID("ID"),
                Name = element.GetName("Name")
            };
        }
    }
}
