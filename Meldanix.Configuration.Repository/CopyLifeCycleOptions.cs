namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// A class that holds the options to use when copying a life cycle
    /// using the <see cref="LifeCycleManager.CopyLifeCycleAsync(Items.WFLifeCycle, string, CopyLifeCycleOptions, Common.Core.Repository.ProgressContext, System.Threading.CancellationToken)" /> method.
    /// </summary>
    public class CopyLifeCycleOptions
    {
        /// <summary>
        /// The name of the newly copied life cycle
        /// </summary>
        public string NewLifeCycleName { get; set; }

        /// <summary>
        /// Indicates if life cycle scoped items should also be copied
        /// </summary>
        public bool CopyLifeCycleScopedItems { get; set; }

        /// <summary>
        /// Indicates if the life cycle should still be marked as a classic life cycle
        /// or if it should be converted to a Unity life cycle if it is not already.
        /// </summary>
        /// <remarks>
        /// Unity life cycles must use Unity life cycle scoped items
        /// Enabling Unity on a classic life cycle will mark it as a Unity life cycle.
        /// Classic life cycle scoped items will not be copied when this is enabled.
        /// </remarks>
        public bool ConvertToUnityLifeCycle { get; set; }
    }
}
