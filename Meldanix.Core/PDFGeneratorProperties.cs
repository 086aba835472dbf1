using System;
using Meldanix.PDF;

namespace Meldanix.Core
{
    /// <summary>
    /// Properties used when creating a PDF document
    /// </summary>
    public class PDFGeneratorProperties
    {
        /// <summary>
        /// Gets or sets UserPassword
        /// </summary>
        public string UserPassword;

        /// <summary>
        /// Gets or sets OwnerPassword
        /// </summary>
        public string OwnerPassword;

        /// <summary>
        /// Gets or sets ContentType
        /// </summary>
        public PDFDocument.PDFContentType ContentType;

        /// <summary>
        /// Quality starts at 100. Values outside 1 to 100 are ignored and leave the previous value
        /// in place.
        /// </summary>
        private int _compressionQuality = 100;
        /// <summary>
        /// Gets or sets CompressionQuality
        /// </summary>
        public long CompressionQuality
        {
            get
            {
                return _compressionQuality;
            }
            set
            {
                if (value >= 1 && value <= 100)
                {
                    _compressionQuality = Convert.ToInt32(value);
                }
            }
        }

        /// <summary>
        /// Gets Encrypt
        /// </summary>
        public bool Encrypt
        {
            // Encryption is driven only by the user password. An owner password alone does not
            // turn it on.
            get
            {
                return !String.IsNullOrEmpty(this.UserPassword);
            }
        }

        /// <summary>
        /// Gets or sets Title
        /// </summary>
        public string Title { get; set; }
    }
}
