namespace Meldanix.WorkView.Unity.ElementWrappers
{
    /// <summary>
    /// Interface defining a column added by the user
    /// </summary>
    public interface IAddedColumnElementWrapper
    {
        /// <summary>
        /// Value of the name of the Added Column
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// TYpe of attribute
        /// </summary>
        AttributeType Type { get; }
    }
}
