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
    }
}
