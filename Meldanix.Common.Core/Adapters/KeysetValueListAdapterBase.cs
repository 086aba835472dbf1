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

        private readonly List<IKeysetValueAdapter> _values = new List<IKeysetValueAdapter>();

        // By default the adapter keeps the keyset values it is given in a list of its own; an
        // adapter over a list type of its own overrides these members to work on that list.
        public virtual void Add(IKeysetValueAdapter keysetvalue)
        {
            _values.Add(keysetvalue);
        }

        public virtual void Clear()
        {
            _values.Clear();
        }

        public virtual long Count
        {
            get { return _values.Count; }
        }

        /// <summary>
        /// Removes every later occurrence of a value already in the list.
        /// </summary>
        public virtual void RemoveDuplicates()
        {
            List<IKeysetValueAdapter> distinct = new List<IKeysetValueAdapter>();
            foreach (IKeysetValueAdapter value in _values)
            {
                if (!distinct.Contains(value))
                {
                    distinct.Add(value);
                }
            }

            _values.Clear();
            _values.AddRange(distinct);
        }

        public virtual IEnumerator<IKeysetValueAdapter> GetEnumerator()
        {
            return _values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
