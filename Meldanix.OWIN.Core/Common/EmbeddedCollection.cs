/*
 * Holds representations that share one Rel. It is exposed as a property so that HalFormatter
 * embeds every item under that rel's key, and it implements IRelation so the formatter can read
 * the shared rel.
 */
using System.Collections;
using System.Collections.Generic;

namespace Meldanix.OWIN.Core.Common
{
    public class EmbeddedCollection<T> : IEnumerable<T>, IRelation where T : Representation 
    {
        private readonly List<T> _list = new List<T>();

        public EmbeddedCollection(Rel rel)
        {
            // The non-null condition on rel is handed to Guard before the rel is stored.
            Guard.ValidateArgument(rel != null);

            Rel = rel;
        }

        #region IRelation Members

        public Rel Rel { get; private set; }

        public void Add(T rep)
        {
            // Overwrites whatever Rel the item had, which keeps every item grouped under this
            // collection's key when it is embedded.
            rep.Rel = Rel;

            _list.Add(rep);
        }

        #endregion

        #region IEnumerable Members

        public IEnumerator<T> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
