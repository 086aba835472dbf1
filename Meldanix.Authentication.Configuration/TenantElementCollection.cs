/*
 * Holds tenant elements, written as tenant nodes and keyed by name, and usable through
 * ITenantCollection.
 */
namespace Meldanix.Authentication.Configuration
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;

    [ConfigurationCollection(typeof(TenantElement), AddItemName="tenant")]
    public class TenantElementCollection :
        ConfigurationElementCollection, ITenantCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new TenantElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            if (null == element)
                throw new ArgumentNullException("element");

            TenantElement tenant = element as TenantElement;
            // A null element, or one of another type, throws instead of yielding a key.
            if (!(element is TenantElement))
                throw new ArgumentException("element is not an app server element", "element");

            return tenant.Name;
        }

        public void Add(TenantElement element)
        {
            // Saves LockItem, clears it for the BaseAdd and restores the saved value afterwards,
            // so the add runs with the lock cleared.
            bool lockItem = LockItem;
            LockItem = false;
            BaseAdd(element);
            LockItem = lockItem;
        }

        /// <summary>
        /// Hides the base enumerator. A foreach over a TenantElementCollection-typed variable
        /// yields ITenant items, while a base-typed variable still enumerates untyped elements.
        /// </summary>
        public new IEnumerator<ITenant> GetEnumerator()
        {
            return new Polymorphic.GenericEnumeratorWrapper<ITenant>(base.GetEnumerator());
        }
    }
}
