namespace Meldanix.WorkView.Extensions
{
    using System.Collections.Generic;
    using Meldanix.Types;

    /// <summary>
    /// Serializes a view's actions for a Unity script.
    /// </summary>
    public static class ActionListExtensions
    {
        /// <summary>
        /// One "Action" element an action, in list order, holding its ID and Name: the view's
        /// "Actions" list that the Unity view deserializer reads.
        /// </summary>
        public static ElementList ToElementList(this IEnumerable<IAction> actions)
        {
            var list = new ElementList("Actions");
            foreach (IAction action in actions)
            {
                var element = new Element("Action");
                element.Properties.Add("ID", action.ID);
                element.Properties.Add("Name", action.Name);
                list.Add(element);
            }
            return list;
        }
    }
}
