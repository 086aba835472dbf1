/*
 * Serializes a View into a View element with its ID and Name. When the view has actions, it also
 * adds a RemovedActions property holding the hidden ones, built by ViewActionSerializer.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Serializers
{
    using Meldanix.Public;
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    /// <summary>
    /// A serializer which serializes a view element.
    /// </summary>
    internal class ViewSerializer : FullSerializer<View>
    {
        protected override string ElementListName
        {
            get { return "ViewList"; }
        }

        public override Element Serialize(View item)
        {
            Element element = new Element("View");

            element.SetProperty("ID", item.ID);
            element.SetProperty("Name", item.Name);

            if (!(item.Actions is null))
            {
                // The action serializer is pointed at this view so that it can read the view's
                // HideAll setting. When Actions is null, no RemovedActions property is written.
                ViewActionSerializer actionSerializer = new ViewActionSerializer
                {
                    View = item
                };
                element.SetProperty("RemovedActions", actionSerializer.SerializeList(item.Actions));
            }

            return element;
        }
    }
}
