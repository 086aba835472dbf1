namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Analysis states of a chart item (chartxitemdata.analysisstatus) beyond those of
    /// ChartXItemDataAnalysisStatus, whose numbers they do not take.
    /// </summary>
    public enum ItemAnalStatus
    {
        ITEM_ANAL_LOOSE_NOT_FILED = 12
    }
}
