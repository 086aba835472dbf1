/*
 * Serializes a view's actions into an ElementList named ActionsList. An action is kept when it is
 * hidden on its own, or when the view hides every action. Each kept action becomes a ViewAction
 * element carrying its ID and Name.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Serializers
{
    using Meldanix.Public;
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    /// <summary>
    /// A serializer which serializes actions on a view for use in hidden attributes.
    /// </summary>
    internal class ViewActionSerializer : FullSerializer<ViewAction>
    {
        protected override string ElementListName
        {
            get { return "ActionsList"; }
        }

        /// <summary>
        /// The view that the actions are from.
        /// </summary>
        internal View View { get; set; }

        public override Element Serialize(ViewAction item)
        {
            Element element = new Element("ViewAction");
            element.SetProperty("ID", item.ID);
            element.SetProperty("Name", item.Name);
            return element;
        }

        /// <summary>
        /// View must be set before this runs whenever any action has Hide false, because
        /// View.Actions.HideAll is then read. A list with no qualifying actions yields an empty
        /// ActionsList.
        /// </summary>
        public override ElementList SerializeList(System.Collections.Generic.ICollection<ViewAction> list)
        {
            ElementList actionsList = new ElementList("ActionsList");
            foreach (ViewAction action in list)
            {
                if (action.Hide || this.View.Actions.HideAll)
                {
                    actionsList.Add(Serialize(action));
                }
            }

            return actionsList;
        }
    }
}
