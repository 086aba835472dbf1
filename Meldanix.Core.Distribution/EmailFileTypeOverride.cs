using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Distribution
{
    /// <summary>
    /// Container for information about a file type override.
    /// </summary>
    public class EmailFileTypeOverride : DataObjectContainer<contenttypeoverride>
    {
        /// <summary>
        /// The file type number.
        /// </summary>
        public Int64 FileTypeNum
        {
            // Identifies the file type whose attachments use MimeType in place of the default
            // content type.
            get { return dataObject.filetypenum; }
            set { dataObject.filetypenum = value; }
        }

        /// <summary>
        /// The MIME type to use when this file type is sent over email
        /// </summary>
        public string MimeType
        {
            get { return dataObject.mimetype; }
            set { dataObject.mimetype = value; }
        }
    }
}
