/*
 * Adapts the library virtual directory collection's enumerator to yield VirtualDirectory wrappers.
 * VirtualDirectoryCollection.GetEnumerator creates it, passing the server manager and the raw
 * library collection. MoveNext and Reset are forwarded, and Current wraps the inner current item
 * each time it is read.
 */
using System;
using System.Collections;

namespace Meldanix.Web.ManagementConsole.LateBinding
{
    /// <summary>
    /// Allow Enumerator in the Microsoft.Web.Administration Assembly (v7.0.0.0)
    /// which will cause versioning errors if we directly reference it.
    /// </summary>
    class VirtualDirectoryEnumerator: IEnumerator
    {
        private ServerManager _serverManager = null;
        private Object _virtDirCollectionObject = null;
        private IEnumerator _enumerator = null;

        public VirtualDirectoryEnumerator(ServerManager serverManager, Object virtDirCollectionObject)
        {
            _serverManager = serverManager;
            _virtDirCollectionObject = virtDirCollectionObject;

            // The collection object must implement IEnumerable, or construction fails with an
            // InvalidCastException.
            _enumerator = ((IEnumerable)_virtDirCollectionObject).GetEnumerator();
        }

        public Object Current
        {
            get
            {
                VirtualDirectory virtDir = new VirtualDirectory(_serverManager, _enumerator.Current);

                return virtDir;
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
