/*
 * Supplies the reflection plumbing that every wrapper shares. Each instance pairs a library object
 * with its type, loaded from the server manager's assembly, and reads and writes that object's
 * properties and invokes its methods by name. Derived classes override TypeName to choose the
 * library type, which the constructor resolves straight away. Property writes always commit
 * through the server manager, while method calls commit only when asked to.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace Meldanix.Web.ManagementConsole.LateBinding
{
    /// <summary>
    /// Base class to be inherited by classes that need to late bind
    /// instead of including a reference which will cause
    /// versioning errors.
    /// </summary>
    class LateBound
    {
        /// <summary>
        /// All wrappers created from this one share this server manager, so their commits go
        /// through one place.
        /// </summary>
        protected ServerManager _serverManager = null;
        protected Assembly _microsoftAssembly = null;
        protected Object _lateBoundObject = null;
        protected Type _lateBoundType = null;

        public LateBound() { }

        /// <summary>
        /// Create a late bound object.
        /// </summary>
        /// <param name="serverManager">Server Manager the late bound object lives on.</param>
        /// <param name="lateBoundObject">Late bound object</param>
        public LateBound(ServerManager serverManager, Object lateBoundObject)
        {
            _serverManager = serverManager;
            // serverManager must not be null. Every wrapper resolves its types from the same
            // loaded assembly.
            _microsoftAssembly = serverManager.MicrosoftAssembly;
            _lateBoundObject = lateBoundObject;
            // LoadType reads the virtual TypeName during construction, so the derived override
            // runs before the derived constructor body. This works because each override returns a
            // constant string.
            LoadType();
        }

        public object LateBoundObject
        {
            get
            {
                return _lateBoundObject;
            }
        }

        // Load the type from the Microsoft assembly
        private void LoadType()
        {
            // Assembly.GetType returns null for a name it cannot find. Every later property or
            // method call would then fail with a NullReferenceException.
            _lateBoundType = _microsoftAssembly.GetType(TypeName);
        }

        protected virtual string TypeName
        {
            get
            {
                // The base class names no library type. Constructing a wrapper through the
                // two-argument constructor without overriding TypeName throws here.
                throw new NotImplementedException("TypeName must be implemented.");
            }
        }

        protected T GetProperty<T>(string name)
        {
            // With an empty type array, Type.GetProperty looks for a non-indexed property, which
            // is why null indexers are passed.
            return GetProperty<T>(name, new Type[] { }, null,
                    BindingFlags.GetProperty | BindingFlags.Public | BindingFlags.GetField | BindingFlags.Instance);
        }

        protected T GetProperty<T>(string name, BindingFlags bindingFlags)
        {
            return GetProperty<T>(name, new Type[] { }, null, bindingFlags);
        }

        protected T GetProperty<T>(string name, Type[] indexedTypes, object[] indexers)
        {
            return GetProperty<T>(name, indexedTypes, indexers, BindingFlags.GetProperty | BindingFlags.Public | BindingFlags.GetField | BindingFlags.Instance);
        }

        protected T GetProperty<T>(string name, Type[] indexedTypes, object[] indexers, BindingFlags bindingFlags)
        {
            PropertyInfo propertyInfo = _lateBoundType.GetProperty(name, indexedTypes);
            // The cast unboxes value results, so T must match the library property's type. For
            // example, GetProperty<long> on an int property throws InvalidCastException.
            return (T)propertyInfo.GetValue(_lateBoundObject, bindingFlags, null, indexers, CultureInfo.CurrentCulture);
        }

        protected void SetProperty(string name, object value)
        {
            SetProperty(name, new Type[] { }, null, value);
        }

        protected void SetProperty(string name, Type[] indexedTypes, object[] indexers, object value)
        {
            PropertyInfo propertyInfo = _lateBoundType.GetProperty(name, indexedTypes);

            propertyInfo.SetValue(_lateBoundObject, value, BindingFlags.GetField | BindingFlags.GetProperty | BindingFlags.Public, null, indexers, CultureInfo.CurrentCulture);

            // Each property write is saved at once, so setting three properties in a row commits
            // three times.
            _serverManager.CommitChanges();
        }

        protected Object InvokeStaticMethod(string methodName)
        {
            return InvokeStaticMethod(methodName, new object[] { });
        }

        protected Object InvokeStaticMethod(string methodName, Object[] parameters)
        {
            return _lateBoundType.InvokeMember(methodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod, null, null, parameters);
        }

        protected Object InvokeMethod(string methodName)
        {
            return InvokeMethod(methodName, new object[] { }, false);
        }

        protected Object InvokeMethod(string methodName, Object[] parameters)
        {
            return InvokeMethod(methodName, parameters, false);
        }

        protected Object InvokeMethod(string methodName, Object[] parameters, bool commit)
        {
            return InvokeMethod(methodName, parameters, BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.Public, commit);
        }

        protected Object InvokeMethod(string methodName, Object[] parameters, BindingFlags bindingFlags, bool commit)
        {
            // An exception thrown inside the library method arrives wrapped in a
            // TargetInvocationException, and a failing call never reaches the commit below.
            Object ret = _lateBoundType.InvokeMember(methodName, bindingFlags, null, _lateBoundObject, parameters);

            if (commit)
            {
                _serverManager.CommitChanges();
            }

            return ret;
        }
    }
}
