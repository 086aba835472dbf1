/*
 * Declares a keyset row's settable name and table number and its read-only primarykeywordtypeid.
 */
namespace Meldanix.Common.Core.Data
{
    public interface IKeysetDataObject
    {
        string keysetname { get; set; }
        long keysettablenum { get; set; }
        long primarykeywordtypeid { get; }
    }
}
