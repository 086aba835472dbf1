namespace Meldanix.Common.Core.DocumentComposition {
    public enum TemplateType {
        Any = 0,
        XmlTestDataAsRequestXml = 1,
        WordOpenXml = 2,
        V1 = 3,
        LabelExpress = 4,
        Office = 5,
        V3 = 6, // the composition version BaseModule checks; no caller or data shows its number
    }
}
