/*
 * Represents a document whose content is reached as a stream identified by StreamedFileId,
 * alongside its entry UUID and its hash and size.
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
using System;
using System.IO;
using Meldanix.Common.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    public interface IIHEStreamedDocument
    {
        string EntryUUID { get; }
        string StreamedFileId { get; }
        IHashSize HashSize { get; }
        void UpdateSymbolicId(ISymbolicIdRecord record);
        void ValidateByteData();
        /// <summary>
        /// Runs the caller's function on the document stream and returns its result. The parameter
        /// name says the function must not dispose the stream, so disposal stays with the
        /// implementation.
        /// </summary>
        T ExecuteOnStream<T>(Func<Stream, T> streamActionWithoutDisposing);
    }
}
