// Stand-in for the Infragistics ASP.NET controls (see Infragistics.csproj).
using System.Web.UI;

namespace Infragistics.Web.UI
{
    /// <summary>A sort order.</summary>
    public enum SortDirection
    {
        None = 0,
        Ascending = 1,
        Descending = 2
    }

    /// <summary>A boolean that can be left to its default.</summary>
    public enum DefaultableBoolean
    {
        NotSet = 0,
        True = 1,
        False = 2
    }

    /// <summary>
    /// Holds one cell's template: the row's data item and the cell it is rendered in.
    /// </summary>
    public class TemplateContainer : Control, INamingContainer, IDataItemContainer
    {
        public TemplateContainer(object dataItem, object item, int dataItemIndex)
        {
            DataItem = dataItem;
            Item = item;
            DataItemIndex = dataItemIndex;
        }

        public object DataItem { get; private set; }

        /// <summary>The cell (a GridControls.GridRecordItem for a grid).</summary>
        public object Item { get; private set; }

        public int DataItemIndex { get; private set; }

        public int DisplayIndex
        {
            get { return DataItemIndex; }
        }
    }
}

namespace Infragistics.WebUI.Shared.AppStyling
{
    /// <summary>Application-wide styling of the controls.</summary>
    public static class AppStylingManager
    {
        private static readonly AppStylingSettings _settings = new AppStylingSettings();

        public static AppStylingSettings Settings
        {
            get { return _settings; }
        }
    }

    /// <summary>Where the controls' style sets are read from.</summary>
    public class AppStylingSettings
    {
        public string StyleSetPath { get; set; }
    }
}
