using System;
using System.Collections.Generic;
using System.Configuration;

namespace Meldanix.ResponsiveApps.Services.Core.Configuration
{
    /// <summary>
    /// Reads the collection of apps
    /// Apps listed in the web.config under Apps/App
    /// </summary>
    [ConfigurationCollection(typeof(ResponsiveAppElement), AddItemName = "App")]
    public class ResponsiveAppElementCollection : ConfigurationElementCollection, IResponsiveAppModelCollection
    {
        /// <summary>
        /// A collection of Meldanix.ResponsiveApps.Services.Core.Configuration.ResponsiveAppElement
        /// </summary>
        public ResponsiveAppElementCollection()
        {

        }

        /// <summary>
        /// Create a new Meldanix.ResponsiveApps.Services.Core.Configuration.ResponsiveAppElement
        /// </summary>
        /// <returns>A new Meldanix.ResponsiveApps.Services.Core.Configuration.ResponsiveAppElement</returns>
        protected override ConfigurationElement CreateNewElement()
        {
            // Called by the configuration system for each App entry read from config.
            return new ResponsiveAppElement();
        }

        /// <summary>
        /// Find a key based on an Meldanix.ResponsiveApps.Services.Core.Configuration.ResponsiveAppElement
        /// The key will be contained within the element - validate it's there.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        protected override object GetElementKey(ConfigurationElement element)
        {
            // Null is rejected before the type check so it gets its own exception.
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            var elementCast = element as ResponsiveAppElement;

            // Anything not a ResponsiveAppElement is refused, so every stored item can be read as
            // one.
            if (!(element is ResponsiveAppElement))
            {
                throw new ArgumentException("Element is not Meldanix.ResponsiveApps.Services.Core.Configuration.ResponsiveAppElement", "element");
            }

            // The element itself serves as its own key.
            return elementCast;
        }

        /// <summary>
        /// Add an instance of an Meldanix.ResponsiveApps.Services.Core.Configuration.ResponsiveAppElement to the collection
        /// Unlock the element, add the element, and re-lock the element
        /// </summary>
        /// <param name="element"></param>
        public void Add(ResponsiveAppElement element)
        {
            // The current lock state is kept so the collection is left as it was found.
            bool wasLocked = LockItem;

            // BaseAdd throws on a locked collection, so the lock is lifted just for the add.
            LockItem = false;

            BaseAdd(element);

            LockItem = wasLocked;
        }

        /// <summary>
        /// Get all of the Meldanix.ResponsiveApps.Services.Core.Configuration.ResponsiveAppElement
        /// </summary>
        /// <returns></returns>
        public new IEnumerator<IResponsiveAppModel> GetEnumerator()
        {
            // Because this hides the base method with new, only references typed as this
            // collection get the typed enumerator. Code holding it as
            // ConfigurationElementCollection still gets the untyped one.
            return
            new Meldanix.Authentication.Configuration.Polymorphic.GenericEnumeratorWrapper<IResponsiveAppModel>(base.GetEnumerator());
        }
    }
}
