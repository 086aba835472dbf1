namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// How a keyword value is compared.
    /// </summary>
    public enum KeywordCompareOperator : long
    {
        Equals = 0,
        IsEmpty = 1,
    }
}
