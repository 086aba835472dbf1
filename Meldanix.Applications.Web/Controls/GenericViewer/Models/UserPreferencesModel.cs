/*
 * Converts a one-flag user preferences model to and from an Element through a static
 * ElementBuilder made once for the type by ElementBuilderFactory.
 */
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Types.Emit;

namespace Meldanix.Applications.Web.Controls.GenericViewer.Models
{
	[ElementClass(ElementSerialization.None)]
	public class UserPreferencesModel
	{
		[ElementField]
		public bool AutoSaveRotation { get; set; }

		public static Element Serialize(UserPreferencesModel d)
		{
			return _userPreferencesModelBuilder.CreateElement(d);
		}

		public static UserPreferencesModel Deserialize(IElement element)
		{
			// The cast throws InvalidCastException if the IElement is not an Element.
			return _userPreferencesModelBuilder.CreateFromElement((Element)element);
		}

		private static ElementBuilder<UserPreferencesModel> _userPreferencesModelBuilder = ElementBuilderFactory.GetElementBuilder<UserPreferencesModel>();
	}
}
