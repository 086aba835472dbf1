using Meldanix.Types;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Converts instances of Meldanix.Types.Element to
    /// Meldanix.Unity.PrintJob.
    /// </summary>
    internal class PrintJobDeserializer : IElementDeserializer<PrintJob>
    {
        /// <summary>
        /// The application to use with the
        /// newly-created PrintJob instances.
        /// </summary>
        public Application Application { get; }

        /// <summary>
        /// Constructs a new deserializer instance
        /// for converting instances of Meldanix.Types.Element to
        /// Meldanix.Unity.PrintJob.
        /// </summary>
        /// <param name="application">
        /// The application to use with the
        /// newly-created PrintJob instances.
        /// </param>
        internal PrintJobDeserializer(Application application)
        {
            Application = application;
        }

        /// <inheritdoc />
        public PrintJob Deserialize(Element element)
        {
            // Missing fields fall back to an ID of 0 and an empty name rather than failing, so a
            // sparse element still yields a PrintJob.
            return new PrintJob(Application)
            {
                ID = element.GetID("ID", 0),
                Name = element.GetName("Name", "")
            };
        }
    }
}
