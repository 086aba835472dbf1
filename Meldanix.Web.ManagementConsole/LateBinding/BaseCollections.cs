/*
 * Wraps a late-bound Microsoft.Web.Administration.ApplicationCollection so callers can add,
 * remove, index and enumerate its applications while handling only Application wrappers.
 * Collection calls reach the underlying object by member name through the LateBound base.
 * ApplicationEnumerator walks the underlying collection's own enumerator and wraps each raw
 * element as it is read.
 */
using System.Collections;
using System.Collections.Generic;


namespace Meldanix.Web.ManagementConsole.LateBinding
{
    internal class ApplicationCollection : LateBound, IEnumerable
    {
        public ApplicationCollection(ServerManager serverManager, object lateBoundObject)
            : base(serverManager, lateBoundObject)
        {
        }

        protected override string TypeName
        {
            get {
                return "Microsoft.Web.Administration.ApplicationCollection";
            }
        }

        public void Remove(Application app)
        {
            // Unwraps the Application to its underlying object before calling Remove, so a null
            // app throws before the call is made.
            InvokeMethod("Remove", new object[] { app.LateBoundObject }, true);
        }

        public void Add(string name)
        {
            InvokeMethod("Add", new object[] { name }, true);
        }

        public void Add(string name, string path)
        {
            InvokeMethod("Add", new object[] { name, path }, true);
        }

        public IEnumerator GetEnumerator()
        {
            return new ApplicationEnumerator(_serverManager, _lateBoundObject);
        }

        public Application this[string key]
        {
            // Reads the Item indexer with one string argument and wraps the result in a new
            // Application.
            get { return new Application(_serverManager, GetProperty<object>(
                        "Item",
                        new System.Type[] { typeof(string) },
                        new object[] { key }));
            }
            set { SetProperty("Item", new System.Type[] { typeof(string) }, new object[] { key }, value); }
        }
    }

    class ApplicationEnumerator : IEnumerator
    {
        private IEnumerator _enumerator;
        private ServerManager _serverManager = null;
        private object _appCollectionObject = null;

        public ApplicationEnumerator(ServerManager serverManager, object appCollectionObject)
        {
            _serverManager = serverManager;
            _appCollectionObject = appCollectionObject;
            // The collection object must implement IEnumerable, or this cast throws when the
            // enumerator is built.
            _enumerator = ((IEnumerable)_appCollectionObject).GetEnumerator();
        }

        public object Current
        {
            get
            {
                // Builds a fresh Application on every read, so two reads of Current give different
                // wrapper objects.
                Application returnValue = new Application(_serverManager, _enumerator.Current);
                return returnValue;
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
