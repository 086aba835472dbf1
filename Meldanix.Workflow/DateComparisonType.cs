namespace Meldanix.Workflow
{
    /// <summary>
    /// How a date rule compares the item's date (date 1) with the compare date (date 2).
    /// </summary>
    public enum DateComparisonType
    {
        Date1IsFewerThanTimePeriodBeforeDate2,
        Date1IsFewerThanTimePeriodAfterDate2,
        Date1IsGreaterThanTimePeriodBeforeDate2,
        Date1IsGreaterThanTimePeriodAfterDate2,
        Date1IsBeforeDate2,
        Date1IsEqualToDate2,
        Date1IsAfterDate2,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        AreEqual = 7,
        IsAfter = 8,
        IsBefore = 9,
        IsEmpty = 10,
        IsMoreThan = 11,
        IsNotEmpty = 12,
        IsWithin = 13,
    }
}
