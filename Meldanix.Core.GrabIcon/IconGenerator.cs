namespace Meldanix.Core.GrabIcon
{
    /// <summary>
    /// The icon generator that CoreUtility's static constructor creates once, before the first use
    /// of any CoreUtility helper. The parts only construct it: no caller reads a member of it, and
    /// nothing in the parts shows what it generates, so it holds no members beyond its constructor.
    /// </summary>
    internal sealed class IconGenerator
    {
    }
}
