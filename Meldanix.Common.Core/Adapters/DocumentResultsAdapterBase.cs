/*
 * Wraps a result set that callers walk with MoveNext and GetCurrent, and supplies the standard
 * dispose pattern.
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
    public abstract class DocumentResultsAdapterBase<T> : IDocumentResultsAdapter
    {
        protected DocumentResultsAdapterBase(T dataObject)
        {
            DataObject = dataObject;
        }

        /// <summary>
        /// The object this adapter stands for.
        /// </summary>
        protected T DataObject { get; }

        public void Dispose()
        {
            // Routes to the virtual overload so subclasses free their resources in one place;
            // finalization is then suppressed.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Does nothing here, so disposing a subclass that does not override it frees nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        public abstract IDocumentAdapter GetCurrent();
        public abstract bool MoveNext();
    }
}
