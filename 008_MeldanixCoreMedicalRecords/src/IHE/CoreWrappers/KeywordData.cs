using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.CoreWrappers
{
    /// <inheritdoc />
    internal class KeywordData : IKeywordData
    {
        /// <inheritdoc />
        public long KeywordTypeID { get; set; }

        /// <inheritdoc />
        public string Value { get; set; }
    }
}
