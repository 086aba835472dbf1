/*
 * Wraps a page object for a page adapter: the constructor stores it, and subclasses read it
 * through DataObject to answer the abstract page flags, display type and file extension.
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
    public abstract class DocumentPageAdapterBase<T> : IDocumentPageAdapter
    {
        protected DocumentPageAdapterBase(T dataObject)
        {
            DataObject = dataObject;
        }

        /// <summary>
        /// The object this adapter stands for.
        /// </summary>
        protected T DataObject { get; }

        /// <summary>
        /// Casting through object lets any TData compile; at run time it succeeds only when the
        /// wrapped object is a TData, and otherwise throws InvalidCastException.
        /// </summary>
        public TData GetDataObject<TData>()
        {
            return (TData)(object)DataObject;
        }

        public abstract bool IsLatestRevision { get; }
        public abstract bool IsHtml { get; }
        public abstract bool IsVirtual { get; }
        public abstract bool IsReadOnly { get; }
        public abstract bool IsStaticHtml { get; }
        public abstract bool IsXml { get; }
        public abstract FormDisplayType FormDisplayType { get; }
        public abstract string GetFileExtension();
    }
}
