/*
 * Field attribute carrying unlocalized fallback text, an optional resource key and a first-in-list
 * flag; ToString returns the fallback text.
 */
using System;

namespace Meldanix.WorkView.Shared.Attributes
{
    [AttributeUsage(AttributeTargets.Field)]
    public class LocalizationAttribute : Attribute
    {
        public LocalizationAttribute()
        {
            UnLocalizedValue = String.Empty;
        }

        public LocalizationAttribute(string unLocalizedValue)
        {
            // A null argument becomes an empty string, so UnLocalizedValue is never null.
            UnLocalizedValue = unLocalizedValue ?? String.Empty;
        }

        public string UnLocalizedValue { get; private set; }
        public string ResourceKey { get; set; }
        public bool FirstInList { get; set; }
        public override string ToString()
        {
            return UnLocalizedValue;
        }
    }
}
