/*
 * Collection of keyword entries, each written as a 'keyword' child element and keyed by its
 * numeric id, readable or replaceable by position.
 */
using System.Configuration;

namespace Meldanix.Controls.Web.KeywordPanel.CustomValidation
{
    [ConfigurationCollection(typeof(SettingElement), AddItemName = "keyword")]
    internal class KeywordCollection : ConfigurationElementCollection
    {
        #region Overrides of ConfigurationElementCollection Indexed Property
        public KeywordElement this[int index]
        {
            get
            {
                return BaseGet(index) as KeywordElement;
            }
            // Replaces the entry at index: an existing one is removed first so BaseAdd inserts the
            // new value into the freed slot instead of pushing the old entry down one place.
            set
            {
                if (BaseGet(index) != null)
                {
                    BaseRemoveAt(index);
                }
                BaseAdd(index, value);
            }
        }
        #endregion

        #region Overrides of ConfigurationElementCollection Methods
        protected override ConfigurationElement CreateNewElement()
        {
            return new KeywordElement();
        }
        #endregion
        
        #region Overrides of ConfigurationElementCollection Properties
        /// <summary>
        /// The numeric id is the key, so two keyword entries with the same id map to one key.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((KeywordElement)element).ID;
        }
        #endregion
    }
}
