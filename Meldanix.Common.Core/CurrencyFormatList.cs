/*
 * Wraps a list of CurrencyFormat rows so that it also serves as an
 * ICoreObjectList<ICurrencyFormat>. Each explicit interface member forwards to the list's own
 * typed indexer, Find overloads, IndexOf or enumeration.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// A list of <see cref="CurrencyFormat"/> objects, found by ID or by name.
    /// </summary>
    public class CurrencyFormatList : DataObjectList<CurrencyFormat>, ICoreObjectList<ICurrencyFormat>
    {
        public CurrencyFormatList()
        {
        }

        public CurrencyFormatList(IEnumerable<CurrencyFormat> items)
            : base(items)
        {
        }

        public void AddRange(IEnumerable<ICurrencyFormat> items)
        {
            // Cast throws InvalidCastException, once enumerated, for any item that is not a
            // CurrencyFormat.
            AddRange(items.Cast<CurrencyFormat>());
        }

        ICurrencyFormat ICoreObjectList<ICurrencyFormat>.this[int index]
        {
            get { return this[index]; }
        }

        ICurrencyFormat ICoreObjectList<ICurrencyFormat>.Find(long id)
        {
            return Find(id);
        }

        ICurrencyFormat ICoreObjectList<ICurrencyFormat>.Find(string name)
        {
            return Find(name);
        }

        int ICoreObjectList<ICurrencyFormat>.IndexOf(ICurrencyFormat item)
        {
            // An ICurrencyFormat of another class, such as the culture default, becomes null
            // before the lookup.
            return IndexOf(item as CurrencyFormat);
        }

        IEnumerator<ICurrencyFormat> IEnumerable<ICurrencyFormat>.GetEnumerator()
        {
            return this.Cast<ICurrencyFormat>().GetEnumerator();
        }
    }
}
