namespace Meldanix.Common.Core.DocumentComposition {
    public enum ROIBatchType {
        GatherExternalMedicalRecord = 0,
    }
}
