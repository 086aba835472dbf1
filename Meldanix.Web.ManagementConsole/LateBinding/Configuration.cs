/*
 * Wraps a library configuration object and opens its sections by path, returning each one as a
 * ConfigurationSection bound to the same server manager. Both overloads call InvokeMember directly
 * instead of going through the base class helpers, and neither commits anything.
 */
using System.Reflection;

namespace Meldanix.Web.ManagementConsole.LateBinding
{
    /// <summary>
    /// Allow Configuration to be late bound.
    /// Configuration is in the Microsoft.Web.Administration Assembly (v7.0.0.0)
    /// which will cause versioning errors if we directly reference it.
    /// </summary>
    class Configuration : LateBound
    {
        public Configuration(ServerManager serverManager, object lateBoundObject) : base(serverManager, lateBoundObject) { }

        protected override string TypeName
        {
            get
            {
                return "Microsoft.Web.Administration.Configuration";
            }
        }

        public ConfigurationSection GetSection(string sectionPath)
        {
            object o = _lateBoundType.InvokeMember("GetSection", BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.Instance, null, _lateBoundObject, new object[] { sectionPath });
            return new ConfigurationSection(_serverManager, o);
        }

        /// <summary>
        /// A location path is passed alongside the section path, so reflection resolves the
        /// library's two-string GetSection overload instead of the single-string one above.
        /// </summary>
        public ConfigurationSection GetSection(string sectionPath, string locationPath)
        {
            object configurationSectionObject = _lateBoundType.InvokeMember("GetSection", BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.Instance, null, _lateBoundObject, new object[] { sectionPath, locationPath });
            return new ConfigurationSection(_serverManager, configurationSectionObject);
        }
    }
}
