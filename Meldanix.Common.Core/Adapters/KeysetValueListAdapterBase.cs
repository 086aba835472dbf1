using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms;

namespace Meldanix.Common.Core.Adapters
{
    public abstract class KeysetValueListAdapterBase<T> : IKeysetValueListAdapter
    {
        protected KeysetValueListAdapterBase(T dataObject)
        {
            DataObject = dataObject;
        }

        /// <summary>
        /// The object this adapter stands for.
        /// </summary>
        protected T DataObject { get; }

        public abstract void Add(IKeysetValueAdapter keysetvalue);
        public abstract void Clear();
        public abstract long Count { get; }
        public abstract void RemoveDuplicates();
        public abstract IEnumerator<IKeysetValueAdapter> GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
