namespace Meldanix.Common.Core.DocumentComposition {
    public enum PlaceholderType {
        HTMLEditControl = 0,
        HTMLInputControl = 1,
        FragmentInstance = 2,
        FragmentRef = 3,
        RepeaterField = 4,
    }
}
