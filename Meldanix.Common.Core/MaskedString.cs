using System;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// A value entered through a keyword mask: the mask, its static characters and the value.
    /// </summary>
    public class MaskedString : Meldanix.Keywords.IMaskedString
    {
        /// <summary>
        /// The forms in which the value can be read.
        /// </summary>
        public enum Format
        {
            Raw,
            RawValue,
            Stripped,
            Database,
            Formatted,
            Masked,
            MaskedUnsecured,
            NotMasked,
            Mask,
            ViewMask,
            List,
            String
        }

        /// <summary>
        /// How trailing static characters are treated when the mask is set.
        /// </summary>
        public enum Style
        {
            Blank,
            StripTrailing,
            Unmasked
        }

        private string _value = string.Empty;

        public string Mask { get; set; }

        public string Static { get; set; }

        public Style MaskStyle { get; private set; }

        public bool FullFieldEntry { get; set; }

        /// <summary>
        /// The character that unfilled positions of the mask show (a blank unless set).
        /// </summary>
        public char FillCharacter { get; set; } = ' ';

        /// <summary>
        /// The value as entered.
        /// </summary>
        public string Text
        {
            get { return _value; }
        }

        public int StaticCharacterCount
        {
            get { return string.IsNullOrEmpty(Static) ? 0 : Static.Length; }
        }

        public void SetMask(string mask, string maskStatics, Style style)
        {
            SetMask(mask, maskStatics, style, false);
        }

        public void SetMask(string mask, string maskStatics, Style style, bool fullFieldRequired)
        {
            Mask = mask;
            Static = maskStatics;
            MaskStyle = style;
            FullFieldEntry = fullFieldRequired;
        }

        public void TrySetMask(string mask, string maskStatics)
        {
            SetMask(mask, maskStatics, Style.Blank);
        }

        public void SetValue(string value)
        {
            _value = value ?? string.Empty;
        }

        public void SetValue(string value, Format format)
        {
            SetValue(value);
        }

        public bool TrySetValue(string value, Format format)
        {
            SetValue(value);
            return true;
        }

        public bool TryGetString(Format format, ref string value)
        {
            value = GetString(format);
            return true;
        }

        public string GetString(Format format)
        {
            switch (format)
            {
                case Format.Raw:
                case Format.RawValue:
                case Format.Stripped:
                case Format.Database:
                    return _value;
                case Format.Mask:
                    return Mask;
                default:
                    throw new NotSupportedException(string.Format("MaskedString does not format values as {0}.", format));
            }
        }

        public bool ValidateString(string value, Format format)
        {
            return value != null && (!FullFieldEntry || string.IsNullOrEmpty(Mask) || value.Length >= Mask.Length - StaticCharacterCount);
        }
    }
}
