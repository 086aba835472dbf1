namespace Meldanix.Common.Core.Healthcare
{
    /// <summary>
    /// Where the rows of a medical records list are grouped by a display column (its GroupIndex):
    /// ClientAndServer (client and server both, as the bit flags 1 | 2) groups them on both sides.
    /// </summary>
    public enum EnumItemGroup : long
    {
        ClientAndServer = 3
    }
}
