/*
 * Manages documents held in a shared stream pool keyed by GUID strings. SetupStreamedFile
 * registers an incoming stream in the pool and returns the new file's ID. Callers then pass that
 * ID to GetStream, GetHashSizeFromStreamedFile and RemoveFile. Every read fetches the pooled
 * stream in read mode and rewinds it to the start, and the hash and size calculation rewinds it
 * again afterwards so later readers see the whole content.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.Model;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Meldanix.Services;
using Meldanix.Types;

using System;
using System.IO;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.CoreWrappers
{
    /// <inheritdoc />
    public class StreamingProvider : IStreamingProvider
    {
        /// <inheritdoc />
        public IHashSize GetHashSizeFromStreamedFile(string guid)
        {
            // The hash-size model reads the stream; performStreamAction rewinds it afterwards.
            return performStreamAction(
                guid,
                stream => new IHEDocHashSizeModel(stream));
        }

        /// <inheritdoc />
        public Stream GetStream(string guid)
        {
            return getStream(guid);
        }

        private static Stream getStream(
            string streamedDocumentGuid)
        {
            try
            {
                // Any exception from fetching or seeking the pooled stream is wrapped in a
                // RepositoryException.
                var stream = StreamService.GetStreamFromPool(streamedDocumentGuid, StreamService.StreamingMode.Read);
                stream.Seek(0, SeekOrigin.Begin);
                return stream;
            }
            catch (Exception e)
            {
                throw new RepositoryException(e);
            }
        }

        private static T performStreamAction<T>(
            string guid,
            Func<Stream, T> streamOperation)
        {
            var stream = getStream(guid);

            var toRet = streamOperation(stream);

            // Rewinding after the operation leaves the pooled stream at position 0 for the next
            // reader; if the operation throws, this step is skipped.
            stream.Seek(0, SeekOrigin.Begin);

            return toRet;
        }

        /// <inheritdoc />
        public string SetupStreamedFile(Stream stream)
        {
            Guard.VerifyArgumentNotNull(stream, nameof(stream));

            // The pool entry records the stream's length up front, so the stream must report
            // Length when it is added.
            var streamedFile =
                new StreamedFile(
                    StreamingType.UploadExternal,
                    stream.Length);

            StreamService.AddStreamedFileToPool(streamedFile, stream);

            return streamedFile.Id.ToString();
        }

        /// <inheritdoc />
        public bool RemoveFile(string guid)
        {
            // The pool's result for the removal is returned unchanged.
            return StreamService.RemoveStreamedFileFromPool(guid);
        }
    }
}
