/*
 * XAML markup extension that supplies a localized string looked up by Key from Strings, optionally
 * placed into StringFormat.
 */
using Meldanix.Localization;
using System;
using System.Windows.Markup;

namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    public class LocalizedStringExtension : MarkupExtension
    {
        string _key;
        string _stringFormat;

        /// <summary>
        /// Lets the key be given positionally in XAML; the parameterless constructor serves the
        /// Key= property form.
        /// </summary>
        public LocalizedStringExtension(string key)
        {
            this._key = key;
        }

        public LocalizedStringExtension()
        {

        }

        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        public string StringFormat
        {
            get { return _stringFormat; }
            set { _stringFormat = value;}
        }


        public override object ProvideValue(System.IServiceProvider provider)
        {
            if (String.IsNullOrEmpty(_stringFormat))
            {
                return Strings.GetString(_key);
            }
            else
            {
                // StringFormat is a composite format with the localized text as {0}: format "{0}:"
                // and text Name give Name:.
                return String.Format(_stringFormat, Strings.GetString(_key));
            }
        }
    }
}
