using System;
using Meldanix.Core;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// A keyword value of a known CLR type: a <see cref="Keyword"/> seen through
    /// <see cref="IKeywordValue{T}"/>. <see cref="KeywordType.CreateKeywordValue"/> picks the type
    /// from the keyword type's data type.
    /// </summary>
    public class KeywordValue<T> : Keyword, IKeywordValue<T>
    {
        public KeywordValue(KeywordType keywordType)
            : base(keywordType)
        {
        }

        public new T Value
        {
            get { return GetValue<T>(); }
            set { SetValue(value); }
        }

        public bool TrySetValue(T value, Meldanix.FailureOptions options)
        {
            string text = value == null ? null : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            return TrySetNormalizedValue(text, options);
        }
    }
}
