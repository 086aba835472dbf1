/*
 * Disposable transaction scope that exposes the stored document before Commit.
 */
using System;
namespace Meldanix.Core.FHIR.Wrappers
{
    public interface IDocumentTransactionScope : ITransactionScope, IDisposable
    {
        ICoreDocumentWrapper Document { get; }

        void Commit();
    }
}
