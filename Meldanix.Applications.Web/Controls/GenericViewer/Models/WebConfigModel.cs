/*
 * Converts a one-flag web configuration model to and from an Element through a static
 * ElementBuilder obtained once for the type.
 */
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Types.Emit;

namespace Meldanix.Applications.Web.Controls.GenericViewer.Models
{
	[ElementClass(ElementSerialization.None)]
	public class WebConfigModel
	{
		[ElementField]
		public bool RetrieveTransaction { get; set; }

		public static Element Serialize(WebConfigModel d)
		{
			return _webConfigModelBuilder.CreateElement(d);
		}

		public static WebConfigModel Deserialize(IElement element)
		{
			// Throws InvalidCastException when the IElement passed in is not an Element.
			return _webConfigModelBuilder.CreateFromElement((Element)element);
		}

		private static ElementBuilder<WebConfigModel> _webConfigModelBuilder = ElementBuilderFactory.GetElementBuilder<WebConfigModel>();
	}
}
