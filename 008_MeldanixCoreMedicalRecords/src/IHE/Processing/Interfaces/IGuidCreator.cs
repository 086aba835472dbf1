namespace Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces
{
    /// <summary>
    /// Checks GUID strings and creates new ones.
    /// </summary>
    internal interface IGuidCreator 
    {
        bool IsValidGuid(string value);
        string CreateUniqueGuid();
    }
}
