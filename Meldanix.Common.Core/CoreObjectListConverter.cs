using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// A read-only view of a list of <typeparamref name="TIn"/> items as a list of
    /// <typeparamref name="TOut"/>: each item is converted when it is read, so the view follows the
    /// source list. Find works like <see cref="CoreObjectList{T}"/>'s, by ID or by name when the items
    /// are indexed that way.
    /// </summary>
    public class CoreObjectListConverter<TOut, TIn> : ICoreObjectList<TOut>
    {
        private readonly Func<TIn, TOut> _convert;
        private readonly IEnumerable<TIn> _source;

        public CoreObjectListConverter(Func<TIn, TOut> convert, IEnumerable<TIn> source)
        {
            _convert = convert ?? throw new ArgumentNullException(nameof(convert));
            _source = source ?? Enumerable.Empty<TIn>();
        }

        public int Count
        {
            get { return _source.Count(); }
        }

        public TOut this[int index]
        {
            get { return _convert(_source.ElementAt(index)); }
        }

        public TOut Find(long id)
        {
            return this.FirstOrDefault(item => item is ICoreObjectIndexedById indexed && indexed.ID == id);
        }

        public TOut Find(string name)
        {
            return this.FirstOrDefault(item => item is ICoreObjectIndexedByName named && string.Equals(named.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public int IndexOf(TOut item)
        {
            int index = 0;
            foreach (TOut converted in this)
            {
                if (EqualityComparer<TOut>.Default.Equals(converted, item))
                {
                    return index;
                }
                index++;
            }
            return -1;
        }

        public IEnumerator<TOut> GetEnumerator()
        {
            foreach (TIn item in _source)
            {
                yield return _convert(item);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
