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

        public T Value
        {
            get { return GetValue<T>(); }
            set { SetValue(value); }
        }

        public bool TrySetNormalizedValue(string value)
        {
            return TrySetNormalizedString(value);
        }

        public bool TrySetNormalizedValue(string value, Meldanix.FailureOptions options)
        {
            return Check(TrySetNormalizedString(value), value, options);
        }

        public bool TrySetLocalizedValue(string value)
        {
            return TrySetLocalizedString(value);
        }

        public bool TrySetLocalizedValue(string value, Meldanix.FailureOptions options)
        {
            return Check(TrySetLocalizedString(value), value, options);
        }

        private bool Check(bool succeeded, string value, Meldanix.FailureOptions options)
        {
            if (!succeeded && (options & Meldanix.FailureOptions.ThrowException) != 0)
            {
                throw new FormatException(string.Format("'{0}' is not a valid value for keyword type {1}.", value, KeywordType.Name));
            }
            return succeeded;
        }
    }
}
