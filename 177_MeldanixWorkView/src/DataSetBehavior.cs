namespace Meldanix.WorkView
{
    /// <summary>
    /// Zero shows all values, so an unset value does not restrict the set.
    /// </summary>
    public enum DataSetBehavior
    {
        ShowAllValues = 0,
        ShowOnlyConfigured = 1
    }
}
