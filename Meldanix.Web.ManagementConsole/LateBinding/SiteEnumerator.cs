/*
 * Yields Site wrappers while it iterates the library site collection. MoveNext and Reset are
 * forwarded to the collection's own enumerator, and each wrapper gets the server manager so the
 * site can resolve its type and commit.
 */
using System.Collections;
using System.Collections.Generic;

namespace Meldanix.Web.ManagementConsole.LateBinding
{
    /// <summary>
    /// Allow Enumerator in the Microsoft.Web.Administration Assembly (v7.0.0.0)
    /// which will cause versioning errors if we directly reference it.
    /// </summary>
    class SiteEnumerator : IEnumerator 
    {
        private ServerManager _serverManager = null;
        private object _siteCollectionObject = null;
        private IEnumerator _enumerator = null;

        public SiteEnumerator(ServerManager serverManager, object siteCollectionObject)
        {
            _serverManager = serverManager;
            _siteCollectionObject = siteCollectionObject;

            _enumerator = ((IEnumerable)_siteCollectionObject).GetEnumerator();
        }

        public object Current
        {
            get
            {
                // Every read creates a new Site, so two reads compared by reference are never
                // equal, even for the same library site.
                Site site = new Site(_serverManager, _enumerator.Current);

                return site;
            }
        }

        public bool MoveNext()
        {
            return _enumerator.MoveNext();
        }

        public void Reset()
        {
            _enumerator.Reset();
        }
    }
}
