/*
 * Describes one metadata section with its target namespace and classifies it as WSDL, XSD schema
 * or unknown by comparing the section's dialect with the two known dialect constants.
 */
using System.ServiceModel.Description;


namespace Meldanix.Integrations.Messaging
{
    public class MetadataSummary
    {
        #region Properties

        internal MetadataSection MetadataSection { get; set; }

        public string TargetNamespace { get; internal set; }

        /// <summary>
        /// MetadataSection must be set before this is read, because it is dereferenced without a
        /// null check.
        /// </summary>
        public MetadataFileType FileType
        {
            get
            {
                if (MetadataSection.Dialect == MetadataSection.ServiceDescriptionDialect)
                {
                    return MetadataFileType.WSDL;
                }
                if (MetadataSection.Dialect == MetadataSection.XmlSchemaDialect)
                {
                    return MetadataFileType.Schema;
                }
                return MetadataFileType.Unknown;
            }
        }

        #endregion
    }
}
