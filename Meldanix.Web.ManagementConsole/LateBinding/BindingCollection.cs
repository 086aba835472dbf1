/*
 * Wraps the library's binding collection for adding, removing, lookup by position and enumeration
 * through reflection. Add and Remove commit the server manager's changes right after the call. The
 * indexer reads by integer position and wraps each result as a Binding tied to the same server
 * manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Meldanix.Web.ManagementConsole.LateBinding
{
    /// <summary>
    /// Allow BindingCollection to be late bound.
    /// BindingCollection is in the Microsoft.Web.Administration Assembly (v7.0.0.0)
    /// which will cause versioning errors if we directly reference it.
    /// </summary>
    class BindingCollection: LateBound, IEnumerable
    {
        public BindingCollection(ServerManager serverManager, object lateBoundObject) : base(serverManager, lateBoundObject) { }

        protected override string TypeName
        {
            get
            {
                return "Microsoft.Web.Administration.BindingCollection";
            }
        }

        public void Remove(Binding binding)
        {
            InvokeMethod("Remove", new object[] { binding.LateBoundObject }, true);
        }

        public void Add(String name)
        {
            InvokeMethod("Add", new object[] { name }, true);
        }

        /// <summary>
        /// Both overloads call the library's Add by name, and reflection picks the library overload
        /// whose parameter count and types match the arguments given here.
        /// </summary>
        public void Add(String name, String path)
        {
            InvokeMethod("Add", new object[] { name, path }, true);
        }

        public IEnumerator GetEnumerator()
        {
            return new BindingEnumerator(_serverManager, _lateBoundObject);
        }

        public Binding this[int index]
        {
            get
            {
                // The int type array selects the integer indexer, so index 0 yields the first
                // binding in the library's order.
                return new Binding(_serverManager, GetProperty<object>("Item", new Type[] { typeof(int) }, new object[] { index }));
            }
            set
            {
                SetProperty("Item", new Type[] { typeof(int) }, new object[] { index }, value);
            }
        }
    }
}
