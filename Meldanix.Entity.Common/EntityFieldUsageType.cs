namespace Meldanix.Entity.Common
{
    /// <summary>
    /// What an entity field is used for. Read from a number or from its literal ("max num key" is
    /// Primary, "name" is PrimaryTextualKey, "key" is Key).
    /// </summary>
    public enum EntityFieldUsageType
    {
        None = 0,
        Primary = 1,
        PrimaryTextualKey = 2,
        Key = 3,
        RelatedTextKey = 4,
        Text = 5,
        Entity = 6,
        Identity = 7,
        Security = 8,
        OptLockColumn = 9
    }
}
