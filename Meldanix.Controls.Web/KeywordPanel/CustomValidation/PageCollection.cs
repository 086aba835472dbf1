/*
 * Collection of 'page' entries keyed by their location in upper case, readable by position or by
 * location; the string lookup upper-cases its argument too, so matching ignores letter case.
 */
using System;
using System.Configuration;

namespace Meldanix.Controls.Web.KeywordPanel.CustomValidation
{
    [ConfigurationCollection(typeof(SettingElement), AddItemName = "page")]
    internal class PageCollection : ConfigurationElementCollection
    {
        #region Overrides of ConfigurationElementCollection
        public PageElement this[int index]
        {
            get
            {
                return BaseGet(index) as PageElement;
            }
            // Same remove-then-insert replacement as the KeywordCollection indexer.
            set
            {
                if (BaseGet(index) != null)
                {
                    BaseRemoveAt(index);
                }
                BaseAdd(index, value);
            }
        }

        public PageElement this[string pageLocation]
        {
            // Example: a page stored with location "~/Forms/Edit.aspx" has key
            // "~/FORMS/EDIT.ASPX", so this["~/forms/edit.aspx"] finds it; a null location returns
            // null without calling BaseGet.
            get
            {
                return pageLocation != null ? BaseGet(pageLocation.ToUpperInvariant()) as PageElement : null;
            }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new PageElement();
        }

        protected override Object GetElementKey(ConfigurationElement element)
        {
            return ((PageElement)element).Location.ToUpperInvariant();
        }
        #endregion
    }
}
