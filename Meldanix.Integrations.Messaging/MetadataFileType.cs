using System;
using Meldanix.Common.Core;
using Meldanix.WorkView.Shared.Attributes;

namespace Meldanix.Integrations.Messaging
{
    /// <summary>
    /// Type of Metadata file
    /// </summary>
    public enum MetadataFileType
    {
        /// <summary>
        /// Unknown file type
        /// </summary>
        [Localization("STR_RC_UNKNOWN")]
        Unknown = 0,
        /// <summary>
        /// A wsdl data file 
        /// </summary>
        [Localization("STR_RC_OFFRAMP_METADATA_TYPE_WSDL")]
        WSDL = 1,
        /// <summary>
        /// An xml schema/document file
        /// </summary>
        [Localization("STR_RC_OFFRAMP_METADATA_TYPE_XSD")]
        Schema,
    }
}
