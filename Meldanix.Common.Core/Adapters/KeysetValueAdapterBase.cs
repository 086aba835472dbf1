/*
 * Wraps a keyset value: subclasses create a keyword from it, copy it into an existing keyword and
 * name its keyword type.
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
    public abstract class KeysetValueAdapterBase<T> : IKeysetValueAdapter
    {
        protected KeysetValueAdapterBase(T dataObject)
        {
            DataObject = dataObject;
        }

        /// <summary>
        /// The object this adapter stands for.
        /// </summary>
        protected T DataObject { get; }

        /// <summary>
        /// Casting through object lets any TData compile; it succeeds only when the wrapped object
        /// is a TData.
        /// </summary>
        public TData GetDataObject<TData>()
        {
            return (TData)(object)DataObject;
        }

        /// <summary>
        /// Not declared on IKeysetValueAdapter, so callers reach it only through this base type.
        /// </summary>
        public abstract bool CopyValueToKeyword(Keyword keywordAdapter);
        public abstract Keyword CreateKeyword();
        public abstract KeywordType KeywordType { get; }
    }
}
