/*
 * Builds a View from an element's ID and Name, then reads its nested Actions property through
 * ViewActionDeserializer.
 */
using Meldanix.Unity;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using Meldanix.Types;

namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers
{
    internal class ViewDeserializer : FullDeserializer<View, ViewList>
    {
        public ViewDeserializer(Meldanix.Unity.Application application) : base(application){}

        public override ViewList CreateItemList()
        {
            return new ViewList();
        }

        public override View Deserialize(Element element)
        {
            View view = new View(Application){
                ID = element.GetID("ID"),
                Name = element.GetName("Name")
            };

            var viewActionDeserializer = new ViewActionDeserializer(Application);
            // The cast expects Actions, when present, to be an ElementList; any other type throws
            // InvalidCastException.
            ElementList actionsList = (ElementList) element.GetProperty("Actions");
            // A missing Actions property yields an empty ViewActionList, so a view returned here
            // never has null Actions.
            view.Actions = (actionsList != null) ? viewActionDeserializer.DeserializeList(actionsList) : new ViewActionList();
            return view;
        }
    }
}
