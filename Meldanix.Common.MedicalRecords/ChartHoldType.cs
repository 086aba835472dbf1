/*
 * Names six kinds of chart hold, with ReviewNote as 0, the default.
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum ChartHoldType
    {
        ReviewNote,
        Correction,
        Deficiency,
        DocumentDeficiency,
        External,
        PhysicianQuery
    }
}
