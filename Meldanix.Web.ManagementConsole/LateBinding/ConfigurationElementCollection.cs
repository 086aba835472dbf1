using System;
using System.Collections;

namespace Meldanix.Web.ManagementConsole.LateBinding
{
    /// <summary>
    /// Allow ConfigurationElementCollection to be late bound.
    /// ConfigurationElementCollection is in the Microsoft.Web.Administration Assembly (v7.0.0.0)
    /// which will cause versioning errors if we directly reference it.
    /// </summary>
    class ConfigurationElementCollection : LateBound, IEnumerable
    {
        /// <summary>
        /// A collection of configuration elements, reached through reflection.
        /// </summary>
        public ConfigurationElementCollection(ServerManager serverManager, object lateBoundObject) : base(serverManager, lateBoundObject) { }

        protected override string TypeName
        {
            get
            {
                return "Microsoft.Web.Administration.ConfigurationElementCollection";
            }
        }

        public bool AllowsAdd
        {
            get
            {
                // Read through reflection and cast to bool.
                return GetProperty<bool>("AllowsAdd");
            }
            set
            {
                // Assigning it commits changes on the server.
                SetProperty("AllowsAdd", value);
            }
        }

        public void Add(ConfigurationElement element)
        {
            // The wrapped LateBoundObject is passed, so the library receives its own
            // object.
            InvokeMethod("Add", new Object[] { element.LateBoundObject }, true);
        }

        public void Clear()
        {
            // Clear is committed at once, so the emptied collection is saved straight away.
            InvokeMethod("Clear", new Object[] { }, true);
        }

        public IEnumerator GetEnumerator()
        {
            // Each item comes back as a ConfigurationElement wrapper.
            return new ConfigurationElementEnumerator(_serverManager, _lateBoundObject);
        }

        public ConfigurationElement CreateElement()
        {
            // The new element is not added or committed here; a caller adds it with Add
            // afterwards.
            return new ConfigurationElement(_serverManager, InvokeMethod("CreateElement"));
        }

        public ConfigurationElement CreateElement(string name)
        {
            // Creates an element with the given tag name without committing anything.
            return new ConfigurationElement(_serverManager, InvokeMethod("CreateElement", new Object[] { name }));
        }
    }
}
