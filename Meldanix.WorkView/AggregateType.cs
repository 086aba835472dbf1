namespace Meldanix.WorkView
{
    /// <summary>
    /// Types of WorkView aggregates
    /// </summary>
    public enum AggregateType
    {
        /// <summary>
        /// Values start at 11 rather than 1, so a cast from a stored number must use these exact
        /// values; 0 means no aggregate was chosen.
        /// </summary>
        Unspecified = 0,

        // The class trigger types ClassTrigger names, in the order it relies on (Value to
        // AttributeCopy are the ones that set a local attribute); no caller or data shows their
        // numbers, so they take the unused ones below Count.
        Value = 1,

        AttributeCopy = 2,

        AttributeInverse = 3,

        Count = 11,

        Sum = 12,

        Average = 13,

        Max = 14,

        Min = 15,

        Add = 16,

        Subtract = 17,

        Set = 18,

        Evaluate = 19,

        Product = 20,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        DBAverage = 21,
        DBCount = 22,
        DBMax = 23,
        DBMin = 24,
        DBProduct = 25,
        DBSum = 26,
        WVCount = 27,
        WVSum = 28,
        RelatedAttributeFormulaBucketLists = 29,
        Repeating = 30,
    }
}
