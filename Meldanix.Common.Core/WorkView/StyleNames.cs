namespace Meldanix.Common.Core.WorkView {
    public enum StyleNames {
        Width = 0,
        Height = 1,
        BackgroundColor = 2,
        DataPresenterHeaderFontWeight = 3,
        DataPresenterHeaderBackgroundColor = 4,
        DataPresenterHeaderFontColor = 5,
        DataPresenterHeaderFontSize = 6,
        DataPresenterHeaderFontFamily = 7,
    }
}
