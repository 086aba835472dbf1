namespace Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces
{
    /// <summary>
    /// Carries out one prepared deprecation.
    /// </summary>
    public interface IDeprecator
    {
        void Deprecate();
    }
}
