namespace Meldanix.Canvas.Automation
{
    /// <summary>
    /// How a WorkView object created by a UPOP action is kept.
    /// </summary>
    public enum CreationType
    {
        Persist = 0,
        NoPersist = 1
    }
}
