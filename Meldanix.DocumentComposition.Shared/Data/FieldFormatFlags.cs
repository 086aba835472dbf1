using System;

namespace Meldanix.DocumentComposition.Shared.Data
{
    [Flags]
    public enum FieldFormatFlags : long
    {
        None = 0,
        /// <summary>
        /// Lower Case, ALL
        /// </summary>
        LowerCase = 1,

        /// <summary>
        /// Proper Case, Each Word
        /// </summary>
        ProperNounCasing = 2,

        /// <summary>
        /// Uppper Case, ALL
        /// </summary>
        UpperCase = 4,

        /// <summary>
        /// Equals 0x07, covering all case options. Clear any case setting with flags &amp;
        /// ~CaseCorrectionMask, or test whether one is set with flags &amp; CaseCorrectionMask.
        /// </summary>
        CaseCorrectionMask = LowerCase | UpperCase | ProperNounCasing,
        // The names the composer's case formatting uses.
        AllLowercase = LowerCase,
        AllUppercase = UpperCase,
        FirstLetterCapital = ProperNounCasing
    }
}
