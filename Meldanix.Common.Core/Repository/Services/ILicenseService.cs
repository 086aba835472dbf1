namespace Meldanix.Common.Core.Repository.Services
{
    /// <summary>
    /// Tells which products the connected system is licensed for.
    /// </summary>
    public interface ILicenseService
    {
    }
}
