using System;
using System.Globalization;
using System.Reflection;

namespace Meldanix.Web.ManagementConsole.LateBinding
{
    /// <summary>
    /// Allow ConfigurationElement to be late bound.
    /// ConfigurationElement is in the Microsoft.Web.Administration Assembly (v7.0.0.0)
    /// which will cause versioning errors if we directly reference it.
    /// </summary>
    class ConfigurationElement : LateBound
    {
        /// <summary>
        /// One configuration element, reached through reflection.
        /// </summary>
        public ConfigurationElement(ServerManager serverManager, object lateBoundObject) : base(serverManager, lateBoundObject) { }

        protected override string TypeName
        {
            get
            {
                return "Microsoft.Web.Administration.ConfigurationElement";
            }
        }

        public Object this[string key]
        {
            get
            {
                // Looks up the string indexer, which reflection names "Item".
                PropertyInfo propertyInfo = _lateBoundType.GetProperty("Item", new Type[] { typeof(string) });
                // The value is read through reflection using the key as the single index.
                return propertyInfo.GetValue(_lateBoundObject,
                    BindingFlags.GetProperty | BindingFlags.GetField | BindingFlags.NonPublic,
                    null, new object[] { key }, CultureInfo.CurrentCulture);
            }
            set
            {
                // Nothing is committed here, unlike SetProperty, so the caller has to call
                // CommitChanges.
                PropertyInfo propertyInfo = _lateBoundType.GetProperty("Item", new Type[] { typeof(string) });
                propertyInfo.SetValue(_lateBoundObject, value, new object[] { key });
            }
        }

        public String ElementTagName
        {
            get
            {
                // Read through the shared reflection helper.
                return GetProperty<string>("ElementTagName");
            }
            set
            {
                // This set commits straight away, unlike the indexer above.
                SetProperty("ElementTagName", value);
            }
        }
    }
}
