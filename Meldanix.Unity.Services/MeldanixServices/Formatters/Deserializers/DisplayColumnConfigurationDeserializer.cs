/*
 * Reads a display column's heading and decides the column's kind from which properties the element
 * holds. An element with a KeywordType property becomes a Keyword column carrying that keyword
 * type ID. Any other element takes its type from its Attribute enum value.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    internal class DisplayColumnConfigurationDeserializer : FullDeserializer<DisplayColumnConfiguration, DisplayColumnConfigurationList>
    {
        public DisplayColumnConfigurationDeserializer(Application application) : base(application)
        {
        }

        public override DisplayColumnConfigurationList CreateItemList()
        {
            return new DisplayColumnConfigurationList();
        }

        public override DisplayColumnConfiguration Deserialize(Meldanix.Types.Element element)
        {
            var dcc = new DisplayColumnConfiguration(Application)
            {
                Heading = element.GetString("Heading")
            };

            // The presence of KeywordType wins, so an Attribute value on the same element is
            // ignored.
            if (element.Properties.Contains("KeywordType"))
            {
                dcc.KeywordTypeID = element.GetID("KeywordType");
                dcc.Type = DisplayColumnType.Keyword;
            }
            else
            {
                dcc.Type = element.GetEnum<DisplayColumnType>("Attribute");
            }

            return dcc;
        }
    }
}
