namespace Meldanix.Common.Core.DocumentComposition {
    public enum ROITemplateType {
        BillingStatement = 0,
        CoverSheet = 1,
        Inventory = 2,
        BILL = 3,
        BillStatement = 4,
    }
}
