/*
 * Pairs an IHE document's entry UUID and streamed-file ID with the provider that holds its bytes
 * and with the hash size of those bytes. The hash size is fixed at construction: it is either
 * fetched from the provider or passed in. UpdateSymbolicId can later replace the document with one
 * that carries a new entry UUID but the same streamed file. ValidateByteData rejects content whose
 * size is zero. ExecuteOnStream hands the provider's stream to a function supplied by the caller
 * and returns that function's result.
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
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Common.Core.MedicalRecords.IHE.Model;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Common.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Types;
using Guard = Meldanix.Data.Guard;

namespace Meldanix.Core.MedicalRecords.IHE
{
    public sealed class IHEStreamedDocument : IIHEStreamedDocument
    {
        public IHEStreamedDocument(IStreamingProvider provider,
                                   IIHEDocument document)
        {
            Guard.VerifyArgumentNotNull( provider,
                                         nameof(provider) );
            Guard.VerifyArgumentNotNull( document,
                                         nameof(document) );

            _streamingProvider = provider;
            _document = document;
            // This constructor queries the provider while the object is being built; the other
            // constructor takes a precomputed hash size and skips that call.
            _hashSize = _streamingProvider.GetHashSizeFromStreamedFile( _document.StreamedFileId );
        }

        public IHEStreamedDocument( IHashSize hashSize,
                                    IIHEDocument document,
                                    IStreamingProvider provider )
        {
            Guard.VerifyArgumentNotNull( provider,
                                         nameof(provider) );
            Guard.VerifyArgumentNotNull( document,
                                         nameof(document) );
            Guard.VerifyArgumentNotNull( hashSize,
                                         nameof( hashSize ) );

            _document = document;
            _hashSize = hashSize;
            _streamingProvider = provider;
        }

        public String EntryUUID => _document.Id;

        public String StreamedFileId => _document.StreamedFileId;

        public IHashSize HashSize => _hashSize;

        public void UpdateSymbolicId( ISymbolicIdRecord record )
        {
            Guard.VerifyArgumentNotNull( record,
                                         nameof(record) );

            // Only a record whose SymbolicId matches the current entry UUID, ignoring case, may
            // replace it; any other record throws and leaves the state unchanged.
            if( !String.Equals( record.SymbolicId,
                                _document.Id,
                                StringComparison.OrdinalIgnoreCase ) )
            {
                throw new System.Exception( $"Streamed document with ID: [{_document.Id}] does not " +
                                            $"match the record ID: [{record.SymbolicId}], " +
                                            $"cannot update the streamed document." );
            }

            // The streamed file ID carries over unchanged and _hashSize is not touched, so only
            // the identifying UUID changes.
            _document = new IHEDocumentModel( _document.StreamedFileId,
                                              record.NewEntryUUID );
        }

        public void ValidateByteData()
        {
            // A size of zero means there are no bytes to store, so the document is refused with
            // MissingDocumentByteDataException; any other size only writes a debug line.
            if( HashSize.Size == 0 )
            {
                throw new MissingDocumentByteDataException( 
                    FormattableString.Invariant( $"Document with entryUUID: [{EntryUUID}] does not have byte data and cannot be stored." ) );
            }

            IHEWriter.WriteDebug( $"Document with EntryUUID: {EntryUUID} has a valid byte count: {HashSize.Size}" );
        }

        public T ExecuteOnStream<T>( Func<System.IO.Stream, T> streamActionWithoutDisposing )
        {
            // The provider is asked for a stream on every call; nothing here disposes it, so its
            // lifetime is left to the supplied function and the provider.
            var stream = _streamingProvider.GetStream( StreamedFileId );
            
            return streamActionWithoutDisposing( stream );
        }

        private readonly IStreamingProvider _streamingProvider;
        /// <summary>
        /// Not readonly, because UpdateSymbolicId swaps in a new document model.
        /// </summary>
        private IIHEDocument _document;
        private readonly IHashSize _hashSize;
    }
}
