/*
 * Documentation text for an item, keyed by DocumentationType. Reading is asynchronous without
 * cancellation, while writing is asynchronous with cancellation and returns a bool. A change event
 * is also declared.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IItemDocumentation
    {
        Repository Repository { get; }
        ItemID ID { get; }

        Task<string> GetDocumentationAsync(DocumentationType documentationType);
        Task<bool> SetDocumentationAsync(DocumentationType documentationType, string documentationText, CancellationToken cancellation);
        event EventHandler
            DocumentationChanged;
    }
}
