namespace Meldanix.Core
{
    /// <summary>
    /// How a reverse keyset lookup expands (ReverseKeysetLookupConfiguration.ExpansionType):
    /// the standard expansion, or one restricted to the configuration's keyword types.
    /// </summary>
    public enum ReverseKeysetExpansionFlag
    {
        Standard = 0,
        Restricted = 1,
    }
}
