/*
 * Marks a class with the name of a provider class and, optionally, the parameter types and values
 * for that class's constructor. At most one may be applied per class, and subclasses inherit it.
 * Nothing here checks that the types and values agree in count or kind.
 */
using System;

namespace Meldanix.Applications.Web.Providers
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class ProviderAttribute : Attribute
    {
        public ProviderAttribute(String className)
        {
            _name = className;
        }

        #region Data

        private String _name;
        private Type[] _parameterTypes;
        private object[] _parameterValues;

        #endregion Data

        #region Properties

        public String ProviderClassName
        {
            get { return _name; }
            set { _name = value; }
        }
        public Type[] ConstructorParameterTypes
        {
            get { return _parameterTypes; }
            set { _parameterTypes = value; }
        }
        public object[] ConstructorParameterValues
        {
            get { return _parameterValues; }
            set { _parameterValues = value; }
        }

        #endregion Properties
    }
}
