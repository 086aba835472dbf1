using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Meldanix.Web.ManagementConsole.LateBinding
{
    /// <summary>
    /// Allow VirtualDirectoryCollection to be late bound.
    /// VirtualDirectoryCollection is in the Microsoft.Web.Administration Assembly (v7.0.0.0)
    /// which will cause versioning errors if we directly reference it.
    /// </summary>
    class VirtualDirectoryCollection: LateBound, IEnumerable
    {
        /// <summary>
        /// The virtual directories of one application, reached through reflection.
        /// </summary>
        public VirtualDirectoryCollection(ServerManager serverManager, object lateBoundObject) : base(serverManager, lateBoundObject) { }

        protected override string TypeName
        {
            get
            {
                return "Microsoft.Web.Administration.VirtualDirectoryCollection";
            }
        }

        // For reasons I don't know, removing a virtual directory from IIS8
        // will cause System.Reflection.TargetInvocationException if there are
        // no parameters passed along (even if none are needed).
        public void Remove(VirtualDirectory virtDir)
        {
            // The library object is passed and the removal committed.
            InvokeMethod("Remove", new object[] { virtDir.LateBoundObject }, true);
        }

        public void Add(String name, String path)
        {
            // Only members declared on this type are listed, not inherited ones.
            MethodInfo [] methodInfos = _lateBoundType.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);

            foreach (MethodInfo methodInfo in methodInfos)
            {
                // The first method named Add is called, whatever its parameter list.
                if (methodInfo.Name == "Add")
                {
                    // If that first Add does not take two strings, Invoke throws.
                    methodInfo.Invoke(_lateBoundObject, new object[] { name, path });
                    // Stops after the first match, so no other Add is ever tried.
                    break;
                }
            }

            // The commit runs even when no Add method was found.
            _serverManager.CommitChanges();
        }

        public VirtualDirectory this[string key]
        {
            get
            {
                // Directories are looked up by path through the string indexer.
                return new VirtualDirectory(_serverManager, GetProperty<object>("Item", new Type[] { typeof(string) }, new object[] { key }));
            }
            set
            {
                // Setting by key commits at once.
                SetProperty("Item", new Type[] { typeof(string) }, new object[] { key }, value);
            }
        }

        public IEnumerator GetEnumerator()
        {
            // Yields a VirtualDirectory wrapper for each directory.
            return new VirtualDirectoryEnumerator(_serverManager, _lateBoundObject);
        }
    }
}
