namespace Meldanix.Core.Wopi
{
    /// <summary>
    /// The names a WOPI discovery action lists in its requires attribute.
    /// </summary>
    public static class ActionRequirements
    {
        public const string Cobalt = "cobalt";
    }
}
