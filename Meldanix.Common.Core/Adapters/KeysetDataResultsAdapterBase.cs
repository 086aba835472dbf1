/*
 * Wraps keyset lookup results; subclasses supply the typed enumerator, and the non-generic one is
 * derived from it.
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
    public abstract class KeysetDataResultsAdapterBase<T> : IKeysetDataResultsAdapter
    {
        protected KeysetDataResultsAdapterBase(T dataObject)
        {
            DataObject = dataObject;
        }

        /// <summary>
        /// The object this adapter stands for.
        /// </summary>
        protected T DataObject { get; }

        public abstract IEnumerator<IKeysetDataAdapter> GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Returns the typed enumerator, so enumerating through either interface walks the same
            // items.
            return GetEnumerator();
        }
    }
}
