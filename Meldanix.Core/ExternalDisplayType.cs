namespace Meldanix.Core
{
    /// <summary>
    /// Display types of content shown through an outside viewer. Callers cast them to
    /// <see cref="Meldanix.DisplayType"/>, so a member that is also a display type keeps that code.
    /// </summary>
    public enum ExternalDisplayType : long
    {
        JPEG = (long)Meldanix.DisplayType.JPEG,
        PNG = (long)Meldanix.DisplayType.PNG,
        Excel = 499,
    }
}
