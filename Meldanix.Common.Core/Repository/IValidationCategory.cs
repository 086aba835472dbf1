namespace Meldanix.Common.Core.Repository
{
    /// <summary>
    /// A kind of validation issue (a task configuration issue, a disabled rule, ...). The ID lets a
    /// caller leave whole categories out of a result.
    /// </summary>
    public interface IValidationCategory
    {
        long ID { get; }

        string Name { get; }

        string Description { get; }

        ValidationIssueSeverity DefaultSeverity { get; }
    }
}
