/*
 * Lists value-generation modes as a long-backed enum. The numbers run from 0 to 23 in a row with
 * no gaps, so each stored number maps to exactly one name.
 */
namespace Meldanix.Common.Core.Workflow.Enumerations
{
    /// <summary>
    /// How an item generator makes a keyword or attribute value.
    /// </summary>
    public enum GeneratorValueTypes : long
    {
        /// <summary>
        /// Since this member is 0, an unset field of this type reads as Undefined.
        /// </summary>
        Undefined = 0,
        Unknown = 1,
        Static = 2,
        Constant = 3,
        Sequence = 4,
        Consecutive = 5,
        DatabaseSequence = 6,
        WVSequence = 7,
        NumericRange = 8,
        NumericalRandom = 9,
        Range = 10,
        DateRange = 11,
        RandomDate = 12,
        Reference = 13,
        Currency = 14,
        Code = 15,
        Keyword = 16,
        Location = 17,
        Time = 18,
        SelectByRandomValueFromDataSet = 19,
        DataSetValue = 20,
        NumberRange = 21,
        RandomDateRange = 22,
        RandomNumberRange = 23,
    }
}
