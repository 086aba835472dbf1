/*
 * Wraps one keyset data object for subclasses, which read it through DataObject and expose its
 * keyset values as a skeleton list.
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
    public abstract class KeysetDataAdapterBase<T> : IKeysetDataAdapter
    {
        protected KeysetDataAdapterBase(T dataObject)
        {
            DataObject = dataObject;
        }

        /// <summary>
        /// The object this adapter stands for.
        /// </summary>
        protected T DataObject { get; }

        public abstract Meldanix.Common.Core.KeysetValueSkeletonList KeysetValues { get; }
    }
}
