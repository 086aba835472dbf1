/*
 * Wraps the library's site collection so sites can be added by name, removed, looked up by name
 * and enumerated as Site wrappers. Add and Remove commit right after the library call, while the
 * indexer getter does not.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Meldanix.Web.ManagementConsole.LateBinding
{
    /// <summary>
    /// Allow SiteCollection to be late bound.
    /// SiteCollection is in the Microsoft.Web.Administration Assembly (v7.0.0.0)
    /// which will cause versioning errors if we directly reference it.
    /// </summary>
    class SiteCollection: LateBound, IEnumerable
    {
        public SiteCollection(ServerManager serverManager, object lateBoundObject) : base(serverManager, lateBoundObject) { }

        protected override string TypeName
        {
            get
            {
                return "Microsoft.Web.Administration.SiteCollection";
            }
        }

        public void Remove(ApplicationPool appPool)
        {
            // Only the library object held inside the wrapper is passed on, so the library
            // receives its own object.
            InvokeMethod("Remove", new object[] { appPool.LateBoundObject }, true);
        }

        public void Add(String name)
        {
            InvokeMethod("Add", new object[] { name }, true);
        }

        public IEnumerator GetEnumerator()
        {
            return new SiteEnumerator(_serverManager, _lateBoundObject);
        }

        public Site this[string key]
        {
            get
            {
                // The string type array selects the library collection's name-keyed indexer, and
                // the object it returns is wrapped as a Site.
                return new Site(_serverManager, GetProperty<object>("Item", new Type[] { typeof(string) }, new object[] { key }));
            }
            set
            {
                SetProperty("Item", new Type[] { typeof(string) }, new object[] { key }, value);
            }
        }
    }
}
