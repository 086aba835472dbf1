using Meldanix.Common.Core.Healthcare;

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers.Interfaces
{
    /// <summary>
    /// Any medical identifier declares which chart metadata type is its primary identifier.
    /// </summary>
    internal interface IMedicalIdentifier
    {
        /// <summary>
        /// The metadata type used as this identifier's primary key.
        /// </summary>
        ChartMetaDataType PrimaryIdentifierMetaDataType { get; }
    }
}
