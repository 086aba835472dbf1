namespace Meldanix.WorkView.Unity.ElementWrappers
{
    /// <summary>
    /// Wraps a view action for scripts.
    /// </summary>
    public interface IViewActionElementWrapper
    {
        /// <summary>
        /// Id of the current View Action
        /// </summary>
        long Id { get; }

        /// <summary>
        /// Name of the current View Action
        /// </summary>
        string Name { get; }
    }
}
