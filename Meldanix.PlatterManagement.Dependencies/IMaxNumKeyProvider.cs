namespace Meldanix.PlatterManagement.Dependencies
{
    /// <summary>
    /// Reserves numKeys keys of the given legacy key type and returns a long key.
    /// </summary>
    public interface IMaxNumKeyProvider
    {
        //(formerly) found in MaxNumKey.cs usually only legacykeys are passed in
        long GetKey(FenteLor.LegacyKeys keyType, int numKeys);
    }
}
