/*
 * Presents a list of derived objects as a read-only ICoreObjectList of their base type without
 * copying. Every member forwards to the wrapped list, relying on TDerived being a reference type
 * that converts to TBase.
 */
using System.Collections.Generic;
using Meldanix;

namespace Meldanix.WorkView.Core
{
    public class CoreObjectListWrapper<TBase,TDerived> : ICoreObjectList<TBase>
        where TDerived : class, TBase
    {
        private readonly ICoreObjectList<TDerived> _wrappedList;

        public CoreObjectListWrapper(ICoreObjectList<TDerived> wrappedList)
        {
            _wrappedList = wrappedList;
        }

        public int Count
        {
            get
            {
                return _wrappedList.Count;
            }
        }

        public TBase this[int index]
        {
            get
            {
                return _wrappedList[index];
            }
        }

        public TBase Find(long id)
        {
            return _wrappedList.Find(id);
        }

        public TBase Find(string name)
        {
            return _wrappedList.Find(name);
        }

        public int IndexOf(TBase item)
        {
            // A null item or one of another TBase subtype fails the "as" conversion and reports -1
            // rather than being passed to the wrapped list.
            TDerived derivedItem = item as TDerived;
            if (derivedItem == null)
            {
                return -1;
            }

            return _wrappedList.IndexOf(derivedItem);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _wrappedList.GetEnumerator();
        }

        public IEnumerator<TBase> GetEnumerator()
        {
            // IEnumerator<TDerived> converts to IEnumerator<TBase> through interface covariance
            // because TDerived is a class.
            return _wrappedList.GetEnumerator();
        }
    }
}
