/*
 * Lets callers iterate a library element collection and receive ConfigurationElement wrappers. It
 * keeps the server manager so that each wrapper can reach the loaded assembly and commit through
 * it, and it forwards MoveNext and Reset to the inner enumerator.
 */
using System;
using System.Collections;

namespace Meldanix.Web.ManagementConsole.LateBinding
{
    class ConfigurationElementEnumerator : IEnumerator
    {
        private ServerManager _serverManager = null;
        private Object _elementCollectionObject = null;
        private IEnumerator _enumerator = null;

        public ConfigurationElementEnumerator(ServerManager serverManager, Object elementCollectionObject)
        {
            _serverManager = serverManager;
            _elementCollectionObject = elementCollectionObject;

            _enumerator = ((IEnumerable)_elementCollectionObject).GetEnumerator();
        }

        public Object Current
        {
            get
            {
                // Current wraps whatever the inner enumerator holds. Reading it before MoveNext or
                // after the end therefore behaves as the inner enumerator does.
                ConfigurationElement element = new ConfigurationElement(_serverManager, _enumerator.Current);

                return element;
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
