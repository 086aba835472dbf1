/*
 * Wraps the library's application pool collection so callers can add, remove, look up and
 * enumerate pools through reflection. Add and Remove commit the server manager's changes straight
 * away, and each pool handed back is a new ApplicationPool wrapper tied to the same server
 * manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Meldanix.Web.ManagementConsole.LateBinding
{
    /// <summary>
    /// Allow ApplicationPoolCollection to be late bound.
    /// ApplicationPoolCollection is in the Microsoft.Web.Administration Assembly (v7.0.0.0)
    /// which will cause versioning errors if we directly reference it.
    /// </summary>
    class ApplicationPoolCollection: LateBound, IEnumerable
    {
        public ApplicationPoolCollection(ServerManager serverManager, object lateBoundObject) : base(serverManager, lateBoundObject) { }

        protected override string TypeName
        {
            get
            {
                return "Microsoft.Web.Administration.ApplicationPoolCollection";
            }
        }

        public void Remove(ApplicationPool appPool)
        {
            // The pool's underlying library object is passed rather than the wrapper, so the
            // library's Remove receives an object of its own type, and the true flag commits the
            // removal at once.
            InvokeMethod("Remove", new object[] { appPool.LateBoundObject }, true);
        }

        public void Add(String name)
        {
            InvokeMethod("Add", new object[] { name }, true);
        }

        public IEnumerator GetEnumerator()
        {
            return new ApplicationPoolEnumerator(_serverManager, _lateBoundObject);
        }

        public ApplicationPool this[string key]
        {
            get
            {
                return new ApplicationPool(_serverManager, GetProperty<object>("Item", new Type[] {typeof(string)}, new object[] {key}));
            }
            set
            {
                SetProperty("Item", new Type[] { typeof(string) }, new object[] { key }, value);
            }
        }
    }
}
