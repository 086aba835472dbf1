/*
 * Describes a file as its format, its compression and its ordered page list, all serialized as a
 * data contract. Deep copies are made by a data-contract round trip, and Apply builds a re-encoded
 * copy from that clone while the original stays unchanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Meldanix.Scanning.Imaging;
using Meldanix.ServiceModel;

namespace Meldanix.Scanning
{
    [DataContract]
    public sealed class FileDetails
    {
        public FileDetails(FileFormat format, IReadOnlyCollection<PageDetails> pages)
        {
            RContract.RequiresNotNull(format, nameof(format));
            RContract.RequiresNotNull(pages, nameof(pages));
            
            Format = format;
            // Compression is derived from the format: Jpeg gives JPEG and every other format, Tiff
            // included, gives NONE. The public setter can change it afterwards.
            CompressionType = format == FileFormat.Jpeg ? CompressionType.JPEG : CompressionType.NONE;
            // A pages argument that is already an IList is wrapped without copying, so later edits
            // to that list show through Pages. Any other collection is copied with ToList first.
            Pages = new ReadOnlyCollection<PageDetails>(
                pages as IList<PageDetails> ?? pages.ToList()
            );
        }

        public FileDetails(FileInfo file, IReadOnlyCollection<PageDetails> pages)
            : this(FileFormat.FromFile(file), pages) { }

        [DataMember(IsRequired = true)]
        public FileFormat Format { get; private set; }

        [DataMember]
        public CompressionType CompressionType { get; set; }

        [DataMember]
        public ReadOnlyCollection<PageDetails> Pages { get; private set; }

        /// <summary>
        /// The number of pages that fit into the scanning service's
        /// configured file cache.
        /// </summary>
        [DataMember]
        public long PagesInScanningServiceBuffer { get; set; }

        public FileDetails DeepClone()
        {
            return new DataContractCodec<FileDetails>().DeepClone(this);
        }

        public FileDetails Apply(ImageEncoderResult encoding)
        {
            if (encoding == null) throw new ArgumentNullException(nameof(encoding));
            
            // The clone keeps this instance untouched. Only the format and compression take the
            // encoder's target values, and the pages carry over unchanged.
            var res = DeepClone();
            res.Format = encoding.TargetFormat;
            res.CompressionType = encoding.TargetCompression;
            return res;
        }
    }
}
