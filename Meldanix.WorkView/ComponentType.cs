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

        ImageButton = 36,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        AttributeItem = 37,
        Component = 38,
        ComponentScript = 39,
        ComponentTypeButton = 40,
        ComponentTypeColumn = 41,
        ComponentTypeColumnsDataPresenter = 42,
        ComponentTypeContainer = 43,
        ComponentTypeFieldDefinition = 44,
        ComponentTypeFilter = 45,
        ComponentTypeGlobalTemplate = 46,
        ComponentTypeHorizontalSeparator = 47,
        ComponentTypeHyperlink = 48,
        ComponentTypeIFrame = 49,
        ComponentTypeImage = 50,
        ComponentTypeLabel = 51,
        ComponentTypeLineBreak = 52,
        ComponentTypeRssFeed = 53,
        ComponentTypeTable = 54,
        ComponentTypeTableBody = 55,
        ComponentTypeTableColumn = 56,
        ComponentTypeTableColumns = 57,
        ComponentTypeTableColumnsGroup = 58,
        ComponentTypeTableRow = 59,
        ComponentTypeViewTemplate = 60,
        ConfigQueryDef = 61,
        ControlItem = 62,
        ControlItemBehavior = 63,
        ControlItemBehaviorColumn = 64,
        Datagrid_Column = 65,
        Datagrid_Column_Collection = 66,
        DocumentViewer = 67,
        Grid = 68,
        KeywordProjection = 69,
        LegacyScreen = 70,
        Line_Break = 71,
        ProfileScreen = 72,
        Reference = 73,
        Report = 74,
        Row = 75,
        SavedView = 76,
        ScreenInstance = 77,
        TabGroup = 78,
        TabPage = 79,
        Table_Cell = 80,
        Table_Column = 81,
        Table_Column_Collection = 82,
        Table_Row = 83,
        Table_Row_Collection = 84,
        Unused15 = 85,
        VIEW = 86,
        Fab = 87,
        LaunchScannedDoc = 88,
        FilterColumn = 89,
        Command = 90,
        Area = 91,
        CreateTemplate = 92,
        EditTemplate = 93,
        ViewTemplate = 94,
        Link = 95,
        Links = 96,
        Navigation = 97,

        // Other names the mobile callers give the types above.
        FilterControl = Filter,
        FilterComponent = Filter,
        TabsComponent = Tabs,
        // The name 120's WVClass gives a screen whose data source is a class.
        ScreenForClass = Screen,
        // The names 120's table cell and column components give their types.
        Cell = TableCell,
        Column = TableColumn,
        // The names 120's repository item factory gives the stored component types.
        ATTRIBUTE = Attribute,
        BUTTON = Button,
        CARD = Card,
        CELL = TableCell,
        QUERYCOLUMNS = TableColumnCollection,
        QUERYCOLUMN = TableColumn,
        QUERYROWS = TableRowCollection,
        QUERYROW = TableRow,
        DOCUMENTVIEWER = Document,
        FILTERCOLUMNS = FilterColumnCollection,
        FILTERCOLUMN = FilterColumn,
        DATAPRESENTER = DataPresenter,
        HYPERLINK = Hyperlink,
        INLINEFRAME = IFrame,
        IMAGE = Image,
        IMAGEBUTTON = ImageButton,
        LABEL = Label,
        LINEBREAK = LineBreak,
        PANEL = Panel,
        SCREEN = Screen,
        SEPARATOR = Separator,
        SNIPPET = Snippet,
        TABLE = Table,
        TEMPLATE = Template,
        WORKVIEWQUERY = Toolbar,
        // The names 120's configuration items give these values.
        COLUMN_COLLECTION = TableColumnCollection,
        ROW_COLLECTION = TableRowCollection,
        Region = 98,
        // The configuration repository's (017) list component, whose objects come from a screen or
        // view as a grid's do; no caller or data shows its number, so it takes an unused one.
        List = 99,
    }
}
