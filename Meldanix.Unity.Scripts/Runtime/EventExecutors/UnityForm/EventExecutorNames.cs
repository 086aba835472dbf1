namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.UnityForm
{
    /// <summary>
    /// Hold class for unity forms names.
    /// </summary>
    public static class EventExecutorNames
    {
        /// <summary>
        /// Name for <see cref="UnityFormCustomActionEventEventExecutor"/>.
        /// </summary>
        public static readonly string IUnityFormCustomActionEventScript =
            typeof(UnityFormCustomActionEventEventExecutor).FullName;
    }
}
