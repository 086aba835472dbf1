namespace Meldanix
{
    /// <summary>
    /// How a rotation setting is applied.
    /// </summary>
    public enum RotationSettingMode
    {
        /// <summary>
        /// Relative is 0, so a rotation mode field that was never set reads as Relative.
        /// </summary>
        Relative = 0,
        Absolute = 1,
        AdditionToExistingRotationType = 2,
        Normal = 3,
        Permanent = 4,
        SetRotation = 5,
    }
}
