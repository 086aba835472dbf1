namespace Meldanix.Core.MedicalRecords.Resources
{
    /// <summary>
    /// Messages of the medical records lists that the web client shows.
    /// </summary>
    internal static class UiWebStrings
    {
        internal static string ExceptionPhysicianListForNotAPhysician
        {
            get { return "Only a physician can be added to a physician list."; }
        }
    }
}
