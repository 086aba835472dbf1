using Meldanix.Types;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Converts instances of Meldanix.Types.Element to
    /// Meldanix.Unity.ProcessorBatch.
    /// </summary>
    internal class ProcessorBatchDeserializer : FullDeserializer<ProcessorBatch, ProcessorBatchList>
    {
        /// <summary>
        /// Constructs a new deserializer instance.
        /// </summary>
        /// <param name="application">
        /// Application to user with newly created ProcessorBatch instances.
        /// </param>
        public ProcessorBatchDeserializer(Application application)
            : base(application)
        {
        }

        /// <inheritdoc />
        public override ProcessorBatchList CreateItemList()
        {
            return new ProcessorBatchList();
        }

        /// <inheritdoc />
        public override ProcessorBatch Deserialize(Element element)
        {
            // Absent fields default to ID 0 and an empty name, so an element with neither still
            // produces an object.
            return new ProcessorBatch(Application)
            {
                ID = element.GetID("ID", 0),
                Name = element.GetName("Name", "")
            };
        }
    }
}
