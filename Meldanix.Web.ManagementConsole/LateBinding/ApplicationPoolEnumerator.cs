/*
 * Adapts the library collection's own enumerator so that iteration yields ApplicationPool
 * wrappers. MoveNext and Reset pass straight through, and each read of Current builds a new
 * wrapper around the library's current item.
 */
using System.Collections;
using System.Collections.Generic;

namespace Meldanix.Web.ManagementConsole.LateBinding
{
    class ApplicationPoolEnumerator : IEnumerator 
    {
        private IEnumerator _enumerator;

        private ServerManager _serverManager = null;
        private object _appPoolCollectionObject = null;

        public ApplicationPoolEnumerator(ServerManager serverManager, object appPoolCollectionObject)
        {
            _serverManager = serverManager;
            _appPoolCollectionObject = appPoolCollectionObject;

            _enumerator = ((IEnumerable)_appPoolCollectionObject).GetEnumerator();
        }

        public object Current
        {
            get
            {
                // Because a new wrapper is built on every read, two reads of Current give distinct
                // objects over the same library item.
                ApplicationPool appPool = new ApplicationPool(_serverManager, _enumerator.Current);

                return appPool;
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
