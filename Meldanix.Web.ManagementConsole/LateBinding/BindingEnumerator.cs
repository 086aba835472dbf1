/*
 * Turns the library binding collection's enumerator into one that yields Binding wrappers. The
 * constructor needs an object that implements IEnumerable, and moving and resetting are handed to
 * the inner enumerator.
 */
using System.Collections;
using System.Collections.Generic;

namespace Meldanix.Web.ManagementConsole.LateBinding
{
    class BindingEnumerator : IEnumerator 
    {
        private IEnumerator _enumerator;

        private ServerManager _serverManager = null;
        private object _bindingCollectionObject = null;

        public BindingEnumerator(ServerManager serverManager, object bindingCollectionObject)
        {
            _serverManager = serverManager;
            _bindingCollectionObject = bindingCollectionObject;

            // If the collection object does not implement IEnumerable, this cast throws
            // InvalidCastException during construction.
            _enumerator = ((IEnumerable)_bindingCollectionObject).GetEnumerator();
        }

        public object Current
        {
            get
            {
                Binding binding = new Binding(_serverManager, _enumerator.Current);

                return binding;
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
