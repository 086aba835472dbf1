/*
 * Exposes read-only flags, one boolean for each licensed storage product or feature.
 */
namespace Meldanix.PlatterManagement.Dependencies
{
    public interface ILicenseManager
    {
        bool IsDDSLicensed { get;  }

        bool IsCenteraLicensed { get; }

        bool IsTivoliLicensed { get; }

        bool IsFileNetLicensed { get; }

        bool Is3rdPartyECMLicensed { get; }

        bool IsIxosLicensed { get; }

        bool IsDiskgroupEncryptionLicensed { get;  }
    }
}
