/*
 * Wraps a query object: subclasses add document types and keywords to it and run it through
 * Execute, which returns a results adapter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms;

namespace Meldanix.Common.Core.Adapters
{
    public abstract class DocumentQueryAdapterBase<T> : IDocumentQueryAdapter
    {
        protected DocumentQueryAdapterBase(T dataObject)
        {
            DataObject = dataObject;
        }

        /// <summary>
        /// The object this adapter stands for.
        /// </summary>
        protected T DataObject { get; }

        public abstract void AddDocumentType(long typeid);
        public abstract void AddKeyword(Keyword keyword);
        public abstract IDocumentResultsAdapter Execute();
        /// <summary>
        /// Date ranges are optional: a subclass that does not override this throws
        /// NotSupportedException on every call.
        /// </summary>
        public virtual void AddDateRange(DateTime start, DateTime end)
        {
            throw new NotSupportedException();
        }
    }
}
