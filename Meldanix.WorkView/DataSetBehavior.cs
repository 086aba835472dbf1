namespace Meldanix.WorkView
{
    /// <summary>
    /// Zero shows all values, so an unset value does not restrict the set.
    /// </summary>
    public enum DataSetBehavior
    {
        ShowAllValues = 0,
        ShowOnlyConfigured = 1,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Legacy = 2,
        ViewerObjectExtension = 3,
    }
}
