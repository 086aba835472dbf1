#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    /// <summary>
    /// Type of the Components instance.
    /// </summary>
    public enum ComponentType
    {
        /// <summary>
        /// Unknown is -1, so zero stays for ResponsiveApplication and a default value is an
        /// application, not unknown.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Numbers 17 and 18 are unused; keep every existing number, including those of deprecated
        /// layouts, so that stored components still map correctly.
        /// </summary>
        ResponsiveApplication = 0,

        Page = 1,

        Panel = 2,

        /// <summary>
        /// Forms Attribute widget
        /// </summary>
        Attribute = 3,

        Button = 4,

        /// <summary>
        /// Deprecated Forms Layout
        /// </summary>
        Card = 5,

        /// <summary>
        /// Deprecated Forms Layout
        /// </summary>
        Folder = 6,

        /// <summary>
        /// Deprecated Forms Layout
        /// </summary>
        Datagrid = 7,

        /// <summary>
        /// Deprecated Forms Layout
        /// </summary>
        Tabs = 8,

        /// <summary>
        /// Deprecated Forms Layout
        /// </summary>
        Tab = 9,

        /// <summary>
        /// Deprecated Forms Layout
        /// </summary>
        LinkList = 10,

        /// <summary>
        /// Deprecated Forms Layout
        /// </summary>
        LinkListItem = 11,

        /// <summary>
        /// Label sits among the deprecated layout types but is not marked deprecated here.
        /// </summary>
        Label = 12,

        /// <summary>
        /// Deprecated Forms Layout
        /// </summary>
        Template = 13,

        Screen = 14,

        View = 15,

        Field = 16,

        Filter = 17,

        FilterColumnCollection = 18,

        /// <summary>
        /// Deprecated Forms Layout
        /// </summary>
        Image = 19,

        Separator = 20,

        LineBreak = 21,

        Hyperlink = 22,

        IFrame = 23,

        /// <summary>
        /// Deprecated Forms Layout
        /// </summary>
        Toolbar = 24,

        Table = 25,

        TableRowCollection = 26,

        TableColumnCollection = 27,

        TableRow = 28,

        TableColumn = 29,

        TableCell = 30,

        /// <summary>
        /// Table, DataPresenter and Datagrid subparts run from 25 to 33; the order matters only
        /// through these numbers.
        /// </summary>
        DataPresenter = 31,

        DatagridColumnCollection = 32,

        DatagridColumn = 33,

        Document = 34,

        Snippet = 35,

        ImageButton = 36
    }
}
