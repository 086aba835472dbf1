namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// The upper limits that OBA components give in AllowedChildTypes for children that may be
    /// added without a fixed count (an application's screens, an action group's actions).
    /// CanAddChildComponent allows a child while the count of such children is below the value.
    /// </summary>
    public enum InsertionPriority
    {
        Layout = int.MaxValue,
        Child = int.MaxValue,
    }
}
