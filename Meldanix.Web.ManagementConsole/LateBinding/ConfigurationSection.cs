/*
 * Wraps a library configuration section and hands out its child elements and element collections
 * as wrappers, with attribute values exposed through a string indexer. None of these calls
 * commits, so a change made through the indexer setter stays pending until something calls
 * CommitChanges on the server manager.
 */
using System.Globalization;
using System.Reflection;

namespace Meldanix.Web.ManagementConsole.LateBinding
{
    /// <summary>
    /// Allow ConfigurationSection to be late bound.
    /// ConfigurationSection is in the Microsoft.Web.Administration Assembly (v7.0.0.0)
    /// which will cause versioning errors if we directly reference it.
    /// </summary>
    class ConfigurationSection : LateBound
    {
        public ConfigurationSection(ServerManager serverManager, object lateBoundObject) : base(serverManager, lateBoundObject) { }

        protected override string TypeName
        {
            get
            {
                return "Microsoft.Web.Administration.ConfigurationSection";
            }
        }

        public ConfigurationElement GetChildElement(string elementName)
        {
            return new ConfigurationElement(_serverManager, InvokeMethod("GetChildElement", new object[] { elementName }));
        }

        public ConfigurationElementCollection GetCollection()
        {
            // Reflection resolves the overload by argument count. This call reaches the library's
            // parameterless GetCollection, and the method below reaches its one-string form.
            return new ConfigurationElementCollection(_serverManager, InvokeMethod("GetCollection"));
        }

        public ConfigurationElementCollection GetCollection(string collectionName)
        {
            return new ConfigurationElementCollection(_serverManager, InvokeMethod("GetCollection", new object[] { collectionName }));
        }

        public object this[string key]
        {
            get
            {
                // Unlike the base helpers, this looks up Item by name alone, with no parameter
                // types, and passes the key as the single index argument.
                PropertyInfo propertyInfo = _lateBoundType.GetProperty("Item");
                return propertyInfo.GetValue(_lateBoundObject,
                    BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public,
                    null, new object[] { key }, CultureInfo.CurrentCulture);
            }
            set
            {
                PropertyInfo propertyInfo = _lateBoundType.GetProperty("Item");
                propertyInfo.SetValue(_lateBoundObject, value, new object[] { key });
            }
        }
    }
}
