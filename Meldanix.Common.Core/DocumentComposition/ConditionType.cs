namespace Meldanix.Common.Core.DocumentComposition {
    public enum ConditionType {
        Equal = 0,
        NotEqual = 1,
        IsGreaterThan = 2,
        IsGreaterThanOrEqualTo = 3,
        IsLessThan = 4,
        IsLessThanOrEqualTo = 5,
        IsEmpty = 6,
        StartsWith = 7,
        EndsWith = 8,
        Contains = 9,
        Default = 10,
        Else = Default, // the otherwise clause, which has no condition text
        // Names the condition trace uses; no caller or data shows their numbers, so they take unused ones.
        Results = 11,
        ExcelExpression = 12,
    }
}
