using Meldanix.Types;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Converts instances of Meldanix.Types.Element to
    /// Meldanix.Unity.ScanFormat.
    /// </summary>
    internal class ScanFormatDeserializer : FullDeserializer<ScanFormat, ScanFormatList>
    {
        /// <summary>
        /// Constructs a new deserializer instance.
        /// </summary>
        /// <param name="application">
        /// Application to user with newly created ScanFormat instances.
        /// </param>
        public ScanFormatDeserializer(Application application)
            : base(application)
        {
        }

        /// <inheritdoc />
        public override ScanFormatList CreateItemList()
        {
            return new ScanFormatList();
        }

        /// <inheritdoc />
        public override ScanFormat Deserialize(Element element)
        {
            return new ScanFormat(Application)
            {
                ID = element.GetID("formatnum", 0),
                Name = element.GetName("formatname", "")
            };
        }
    }
}
