/*
 * Turns one service Element into an Action by reading its ID, Name and ActionType properties, with
 * ActionType.UnDefined passed to GetEnum as the default. CreateItemList hands out a new, empty
 * ActionList each time one is needed for collecting several actions.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers
{
    using Meldanix.Public;
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class ActionDeserializer : FullDeserializer<Action, ActionList>
    {
        public ActionDeserializer(Meldanix.Unity.Application application) : base(application) { }

        public override ActionList CreateItemList()
        {
            return new ActionList();
        }

        public override Action Deserialize(Element element)
        {
            return new Action(Application)
            {
                ID = element.GetID("ID"),
                Name = element.GetName("Name"),
                Type = element.GetEnum("ActionType", ActionType.UnDefined)
            };
        }
    }
}
