/*
 * Declares a disposable contract for creating a work item from archive identifiers and a
 * NameValueCollection container.
 */
using System;
using System.Collections.Specialized;

namespace Meldanix.SAPIntegration
{
    public interface IWorkItemWriter : IDisposable
    {
        void CreateWorkItem(string arRepository, string arcDocID, string objectID, string sapDocType,
            string late, NameValueCollection container);
    }
}
