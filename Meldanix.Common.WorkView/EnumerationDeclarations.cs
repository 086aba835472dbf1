namespace Meldanix.Common.WorkView
{
    using System;

    /// <summary>
    /// Access Rights for user/group memberships
    /// </summary>
    [Flags]
    public enum AccessRight
    {
        /// <summary>access has been revoked</summary>
        None = 0,

        /// <summary>can view data / documents</summary>
        CanView = 0x1 << 0,

        /// <summary>can create data / import documents</summary>
        CanCreate = 0x1 << 1,

        /// <summary>can modify data / documents</summary>
        CanModify = 0x1 << 2,

        /// <summary>can delete data / documents</summary>
        CanDelete = 0x1 << 3,

        /// <summary>can view revision history</summary>
        CanViewHistory = 0x1 << 4,

        /// <summary>All rights have been granted</summary>
        CanDoAnything = AccessRight.CanView | AccessRight.CanCreate | AccessRight.CanModify | AccessRight.CanDelete | AccessRight.CanViewHistory,

        /// <summary>Excludes the permission from permissions (i.e doesn't inherit it)</summary>
        Exclude = 0x1 << 10
    }

    /// <summary>
    /// Aggregate types
    /// </summary>
    public enum AggregateType
    {
        /// <summary>An aggregate hasn't been calculated</summary>
        Unspecified,

        /// <summary>The aggregate is a count</summary>
        Count,

        /// <summary>The aggregate is a sum aggregate like <see cref="SumAggregate"/></summary>
        Sum,

        /// <summary>The aggregate is an average aggregate like <see cref="AverageAggregate"/></summary>
        Average,

        /// <summary>The aggregate is a maximum aggregate like <see cref="MaxAggregate"/></summary>
        Max,

        /// <summary>The aggregate is a minimum aggregate like <see cref="MinAggregate"/></summary>
        Min,

        /// <summary>Indicates the aggregate is an Add Time aggregate.</summary>
        Add,

        /// <summary>Indicates the aggregate is a Subtract Time aggregate.</summary>
        Subtract,

        /// <summary>Indicates the aggregate is a Set Time aggregate.</summary>
        Set,
    }

    /// <summary>
    /// These flags describe the behavioral characteristics for a view item.
    /// </summary>
    [Flags]
    public enum AttributeOption
    {
        /// <summary>The attribute is visible on the screen.</summary>
        Visible = 0x1 << 0,

        /// <summary>The attribute is readonly.</summary>
        ReadOnly = 0x1 << 1,

        /// <summary>The attribute is required for save/submit.</summary>
        Required = 0x1 << 2,

        /// <summary>The label for this attribute should be shown</summary>
        ShowLabel = 0x1 << 3,

        /// <summary>The attribute is a multiline text box.</summary>
        TextArea = 0x1 << 4,

        /// <summary>This attribute is a datetime field with a calendar control available.</summary>
        IconCalendar = 0x1 << 5,

        /// <summary>This attribute is a text field with a dataset control available.</summary>
        IconDataset = 0x1 << 6,

        /// <summary>This attribute is a dataset field which allows lookup of associated objects.</summary>
        IconLookup = 0x1 << 7,

        /// <summary>This attribute allows auto-creation of associated objects.</summary>
        Autocreate = 0x1 << 8,

        /// <summary>The attribute should be a radio button button group when possible.</summary>
        IsRadio = 0x1 << 9,

        /// <summary>The attribute is a dropdown box.</summary>
        IsDropdown = 0x1 << 10,

        /// <summary>This attribute is related to another attribute (this takes catch value from the other item)</summary>
        RelatedAttribute = 0x1 << 11,

        /// <summary>This attribute is displayed as a checkbox array.</summary>
        CheckboxArray = 0x1 << 12,

        /// <summary>This attribute is displayed as a listbox where multiple items can be selected.</summary>
        MultipleSelectArray = 0x1 << 13,

        /// <summary>This attribute is displayed in a dataset listbox array where multiple items can be selected.</summary>
        DatasetListBoxArray = 0x1 << 14,

        /// <summary>This attribute is displayed in a widget as a listbox.</summary>
        ListBoxArray = 0x1 << 15,

        /// <summary>This attribute is displayed as a multiline text area so other values can be selected</summary>
        MultipleTextArray = 0x1 << 16,

        /// <summary>
        /// Indicates that the user should be able to select no value when using a checkbox, radio list, or combo box.  
        /// This is achieved behind-the-scenes by prepending a blank item to the list.  
        /// </summary>
        AllowNone = 0x1 << 17,

        /// <summary>
        /// Indicates that the user should be able to select a value that represents "Other" when using a checkbox, radio list, or combo box.  
        /// This is achieved behind-the-scenes by appending a dummy item to the list.  
        /// Selecting this value will allow the user to enter a custom value
        /// </summary>
        AllowOther = 0x1 << 18,

        /// <summary>Indicates that a checkbox or radion list should be displayed vertically.</summary>
        DisplayVertical = 0x1 << 19,

        /// <summary>Indicates that a placeholder should be shown in this dataset dropdown field until a selection is made.</summary>
        IsDisplayPlaceholder = 0x1 << 20,

        /// <summary>Indicates that the multiline text area field should be resizable.</summary>
        Resizable = 0x1 << 21,

        /// <summary>
        /// Indicates that searching in PICK returns potential values and an option to add a new value. 
        /// Indicates that lookup will search for the exact text typed in.
        /// </summary>
        IsNewDatasetBehavior = 0x1 << 22,
    }

    /// <summary>
    /// These flags describe the options that can be used with CheckListFormObject
    /// </summary>
    [Flags]
    public enum CheckListOptions
    {
        /// <summary>Show the Check List Label</summary>
        ShowLabel = 0x1 << 0,
    }

    /// <summary>
    /// These describe the possible types that CheckList can be displayed as.
    /// </summary>
    public enum CheckListViewAs
    {
        /// <summary>Display as a list.</summary>
        List = 0x0,
    }

    /// <summary>
    /// This describes how a <see cref="FieldDataSet"/> should behave.
    /// </summary>
    public enum DataSetBehavior
    {
        /// <summary>Show all possible values in the list</summary>
        ShowAllValues = 0,

        /// <summary>
        /// Show only the possible values that are configured in the list.  
        /// This means that the user is presented with very specific values in PICK.  
        /// </summary>
        ShowOnlyConfigured = 1,
    }

    /// <summary>
    /// Style of dataset field.
    /// </summary>
    public enum DatasetDisplayMode
    {
        /// <summary>
        /// Dataset is currently being displayed as a dropdown box               
        /// </summary>
        dropdown_box,

        /// <summary>
        /// Dataset is currently being displayed as radio_buttons 
        /// </summary>
        radio_buttons
    }

    /// <summary>
    /// Enumeration of the type of content controlled by a value provider.
    /// </summary>
    public enum DisplayDataContentType : long
    {
        /// <summary>Inidcates the data is text</summary>
        Text = 0,

        /// <summary>Indicates the data is html</summary>
        HTML = 1,

        /// <summary>Indicates the data is excel</summary>
        MicrosoftExcel = 2,

        /// <summary>Indicates the data is word</summary>
        MicrosoftWord = 3,

        /// <summary>Indicates the data is tif</summary>
        ImageTif = 4,

        /// <summary>Indicates the data is png</summary>
        ImagePng = 5,

        /// <summary>Indicates the data is jpeg</summary>
        ImageJpg = 6,
    }

    /// <summary>
    /// Document view types are either embedded or floating.
    /// </summary>
    public enum DocumentViewType
    {
        /// <summary>indicates that the document view is embedded in the main view</summary>
        Embedded = 0x1 << 0,

        /// <summary>indicates that the document view is a popup window</summary>
        Floating = 0x1 << 1
    }

    /// <summary>
    /// Log activities.  Users can provide a descriptive what text that describes 
    /// the log item but does not describe the type of change that was made.
    /// </summary>
    public enum EventLogType
    {
        /// <summary>a user added a text comment</summary>
        TextComment = 0x0,

        /// <summary>a user performed an action</summary>
        ObjectViewed = 0x1,

        /// <summary>the object was modified</summary>
        ObjectModified = 0x2,

        /// <summary>the object was added</summary>
        ObjectAdded = 0x3,

        /// <summary>the object was deleted</summary>
        ObjectDeleted = 0x4,

        /// <summary>the object was undeleted</summary>
        ObjectUndeleted = 0x5,

        /// <summary>a document was attached to the object</summary>
        ObjectDocumentAttached = 0x6,

        /// <summary>a document was detached from the object</summary>
        ObjectDocumentDetached = 0x7,

        /// <summary>a document was updated/modified</summary>
        ObjectDocumentUpdated = 0x8,
    }

    /// <summary>
    /// Sorting and other options for external datasets
    /// </summary>
    [Flags]
    public enum ExternalDatasetFlags
    {
        /// <summary>pull values from a remote DB</summary>
        RemoteDB = 0x1 << 0,

        /// <summary>pull values from the local DB</summary>
        LocalDB = 0x1 << 1,

        /// <summary>sort the dataset by ascending order</summary>
        SortByAscendingOrder = 0x1 << 2,

        /// <summary>sort the dataset by descending order</summary>
        SortByDescendingOrder = 0x1 << 3
    }

    /// <summary>
    /// Filter bar item user settings.
    /// </summary>
    [Flags]
    public enum FilterBarItemUserSettingsFlags : long
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0,

        /// <summary>
        /// Show count.
        /// </summary>
        ShowCount = 0x1 << 0,
    }

    /// <summary>
    /// These flags describe the options for a filter value.
    /// </summary>
    [Flags]
    public enum FilterColOption
    {
        /// <summary>Nothing special about this attribute.</summary>
        None = 0,

        /// <summary>The attribute is read only.</summary>
        ReadOnly = 0x1 << 0,

        /// <summary>The attribute must have a value.</summary>
        Required = 0x1 << 1
    }

    /// <summary>
    /// Describes how to constrain a PICK filter.  
    /// For example, should search results be limited to objects that are only in the system?  
    /// Should the user be shown results across all related objects via joins?
    /// </summary>
    [Flags]
    public enum FilterExecution_BaseObjectMode
    {
        /// <summary>The user can see values from all points.</summary>
        None = 0,

        /// <summary>The user can only see values that exist in the selected parent object.</summary>
        ConstrainToRelated = 0x1 << 0,
    }

    /// <summary>
    /// Bit flags for a filter view attribute, this flag will determine if the attribute is 
    /// left or right justified in the filter view display.
    /// </summary>
    [Flags]
    public enum FilterViewAttributeFlags : long
    {
        /// <summary>The values in this column are left justified.</summary>
        LeftJustified = 0,

        /// <summary>The values in this column are right justified.</summary>
        RightJustified = 0x1 << 0,

        /// <summary>The values in this column are center justified.</summary>
        CenterJustified = 0x1 << 1,

        /// <summary>Average aggregates will appear in this column</summary>
        SummaryByAverage = 0x1 << 2,

        /// <summary>Counts will appear in this column</summary>
        SummaryByCount = 0x1 << 3,

        /// <summary>Maximums will appear in this column</summary>
        SummaryByMaximum = 0x1 << 4,

        /// <summary>Minimums will appear in this column</summary>
        SummaryByMinimum = 0x1 << 5,

        /// <summary>Sums will appear in this column</summary>
        SummaryBySum = 0x1 << 6
    }

    /// <summary>
    /// Describes how full-text documents should be returned in regards to certain attributes by a PICK filter.
    /// </summary>
    public enum FullTextEntryConstraintType
    {
        /// <summary>Return all documents whose FT content matches the input.</summary>
        AllFullTextAttributes = 1,

        /// <summary>Return only documents whose FT attribute content matches the input.</summary>
        SpecificAttribute,
    }

    /// <summary>
    /// These enumerations describe the global styles that can be applied to a view.
    /// </summary>
    public enum GlobalStyleType
    {
        /// <summary>The label for the view.</summary>
        Label = 1,

        /// <summary>Style of field.</summary>
        ViewItemInput = 2,

        /// <summary>Style of field's heading.</summary>
        FieldLabel = 3
    }

    /// <summary>
    /// This enumeration describes all possible behavioral settings for an IFRAME.
    /// </summary>
    public enum IFrameOption
    {
        /// <summary>For sandboxed IFrames, maintains the same origin as the containing page.</summary>
        sandbox_allow_same_origin = 0x1 << 0,

        /// <summary>For sandboxed IFrames, navigation to the parent/parents is allowed.</summary>
        sandbox_allow_top_navigation = 0x1 << 1,

        /// <summary>For sandboxed IFrames, forms can be submitted.</summary>
        sandbox_allow_forms = 0x1 << 2,

        /// <summary>For sandboxed IFrames, scripts are allowed to run.</summary>
        sandbox_allow_scripts = 0x1 << 3,

        /// <summary>The IFrame is to be laid out as a seamless widget.</summary>
        Seamless = 0x1 << 4,

        /// <summary>A label is to be displayed above the IFrame.</summary>
        ShowLabel = 0x1 << 5
    }

    /// <summary>
    /// Describes how a filter value will behave.
    /// </summary>
    public enum NotificationTestType
    {
        /// <summary>The condition will always return true.</summary>
        Always = 0x0,

        /// <summary>The object was added.</summary>
        WasNew = 0x1 << 0,

        /// <summary>The object was changed.</summary>
        WasChanged = 0x1 << 1,

        /// <summary>The object was deleted.</summary>
        WasDeleted = 0x1 << 2,

        /// <summary>Test object with a script.</summary>
        TestWithScript = 0x1 << 3,

        /// <summary>
        /// Tests if the value changed by testing with script if the object was changed.
        /// </summary>
        TestWithScriptWhenChanged = 0x1 << 4,

        /// <summary>
        /// Tests the object against the associated filter.  
        /// Values that did not appear in the result sets will not be included for notification.
        /// </summary>
        TestObjectAgainstFilter = 0x1 << 5,

        /// <summary>Gets the related objects from a filter.</summary>
        FilterForDependentObjects = 0x1 << 6,

        /// <summary>Tests the filter.</summary>
        TestFilterCount = 0x1 << 7,

        /// <summary>Gets the value for an attribute and tests it.</summary>
        TestAttributeValue = 0x1 << 8,

        /// <summary>Gets the value for an attribute and tests it against changed to / only when the value matches.</summary>
        TestAttributeValueChangedTo = 0x1 << 9,

        /// <summary>Gets the value for an attribute and tests it against changed to / only when the value changes.</summary>
        TestAttributeValueChanged = 0x1 << 10
    }

    /// <summary>
    /// These enumerations describe our types of ODBC password encryption.
    /// </summary>
    public enum ODBCPasswordEncryptionType
    {
        /// <summary>Use ASCII only password encryption.</summary>
        ASCIIOnlyRC4 = 0x0,

        /// <summary>
        /// Use Unicode-safe password encryption.  
        /// Unicode-safe also means there is better protection against hackers when compared to 
        /// ASCIIOnlyRC4 as the former requires the decryption client be able to decipher 
        /// the ASCII in Unicode Expanded to UTF-16.
        /// </summary>
        UnicodeSafeRC4 = 0x1
    }

    /// <summary>
    /// Describes which type of object event this is.
    /// </summary>
    /// <remarks>This enum should never be changed, regardless of actual use, as it directly maps to numeric values in the database!</remarks>
    public enum ObjectEventType
    {
        /// <summary>
        /// There wasn't a meaningful object event for this object.
        /// </summary>
        None = 0,

        /// <summary>
        /// An object was created.
        /// </summary>
        OnCreate = 2,

        /// <summary>
        /// An object was modified.
        /// </summary>
        OnModify = 4,

        /// <summary>
        /// An object was deleted.
        /// </summary>
        OnDelete = 8,
    }

    /// <summary>
    /// Status types for objects in the database.
    /// </summary>
    public enum ObjectStatus
    {
        /// <summary>
        /// Status for objects that are active.
        /// </summary>
        Active,

        /// <summary>
        /// Status for objects that are in-active.
        /// </summary>
        Inactive,

        /// <summary>
        /// Status for objects that are deleted.
        /// </summary>
        Deleted,

        /// <summary>
        /// Status for searching both active and deleted objects.
        /// </summary>
        ActiveOrDeleted,
    }

    /// <summary>
    /// The version of Outlook for integration.
    /// </summary>
    public enum OutlookIntegrationVersion
    {
        /// <summary>
        /// Outlook 2007.
        /// </summary>
        Outlook2007 = 2007,

        /// <summary>
        /// Outlook 2010.
        /// </summary>
        Outlook2010 = 2010,

        /// <summary>
        /// Outlook 2013.
        /// </summary>
        Outlook2013 = 2013,
    }

    /// <summary>
    /// Global options for screens
    /// </summary>
    [Flags]
    public enum ScreenFlags
    {
        /// <summary>
        /// Increments the document count and displays it in the Screen Banner
        /// </summary>
        DisplayStaticDocCount = 0x1 << 0,

        /// <summary>
        /// Hides the three fields displayed in the default view header when segment creation.
        /// </summary>
        HideCreationHeader = 0x1 << 1,

        /// <summary>
        /// Actions in the <b>Display Actions</b> container are displayed in a drop-down screen action control in the screen banner as opposed to as buttons in the <b>Display Actions</b> container.
        /// </summary>
        DisplayActionsInDropDown = 0x1 << 2,

        /// <summary>
        /// Displays actual name of segment in screen banner. 
        /// By default, the title is automatically set to the name of the segment being viewed, but not in edit mode.  
        /// This Flag forces it to show up.
        /// </summary>
        ShowRealNameInCreationHeader = 0x1 << 3,

        /// <summary>
        /// Allows the user to send an email with a link to the screen instance.
        /// </summary>
        AllowSendEmail = 0x1 << 4,

        /// <summary>
        /// Allows the user to copy the URL of the screen instance to the clipboard.
        /// </summary>
        AllowCopyObjectURL = 0x1 << 5
    }

    /// <summary>
    /// This enumeration describes all possible behaviors of button screen actions
    /// </summary>
    public enum ScreenVersion
    {
        /// <summary>
        /// An old enumerated value that signified this was a client-side screen framework.  
        /// Retained only for the editors.
        /// </summary>
        Classic = 0x1,

        /// <summary>
        /// Signifies an HTML5 screen framework.
        /// </summary>
        Designer = 0x2
    }

    /// <summary>
    /// This enumeration describes all possible types of scripts in a screen definition
    /// </summary>
    public enum ScriptScope
    {
        /// <summary>Indicates a script without a scope</summary>
        None,

        /// <summary>Indicates a script added to a screen </summary>
        Screen,

        /// <summary>Indicates a script added to a view</summary>
        View,

        /// <summary>Indicates a script added to a form field</summary>
        Field
    }

    /// <summary>
    /// Stock attributes.
    /// </summary>
    public enum StockAttribute
    {
        /// <summary>
        /// Object ID is globally unique and increasing.
        /// </summary>
        ObjectID = 1,

        /// <summary>
        /// The name of this object.
        /// </summary>
        RMObjectName = 2,

        /// <summary>
        /// Attribute value contains the ObjectID of this object's parent.
        /// </summary>
        ParentObjectID = 3,

        /// <summary>
        /// Attribute value contains the ClassID to which this object belongs.
        /// </summary>
        /// <remarks>Unsure if this is a bug, but PICK objects use this attribute to specify the "related class" (i.e. the output of a join filter)</remarks>
        ClassID = 4,

        /// <summary>
        /// Attribute value contains the Username of the user that created this object.
        /// </summary>
        RMCreatedBy = 5,

        /// <summary>
        /// Attribute value contains the date of this object's creation.
        /// </summary>
        CreateDate = 6,

        /// <summary>
        /// Attribute value contains the status of this object's last save.
        /// </summary>
        WriteStatus = 7,

        /// <summary>
        /// *NOT YET USED* - For future use.
        /// </summary>
        StatusID = 8,

        /// <summary>
        /// Each save to an object increments this attribute value by one.
        /// </summary>
        ObjectInstanceID = 51,

        /// <summary>
        /// This is the ID of the latest revision of this object.
        /// </summary>
        RevisionID = 52,

        /// <summary>
        /// Timestamp of the latest revision.
        /// </summary>
        RevisionDate = 53,

        /// <summary>
        /// Username of the creator of the latest revision.
        /// </summary>
        RevisionBy = 54,

        /// <summary>
        /// Indicates if the object's current state is "active".
        /// </summary>
        /// <remarks>Objects can only be "undeleted", not set active via an update.</remarks>
        ActiveStatus = 55,


        /// <summary>
        /// The Memo field.
        /// </summary>
        Memo = 90,

        /// <summary>
        /// The Text field.
        /// </summary>
        Text = 91,

        /// <summary>
        /// *NOT USED* - For future use.
        /// </summary>
        SourceAttrID = 92,

        /// <summary>
        /// *NOT USED* - For future use.
        /// </summary>
        ExtendedClassID = 93,

        /// <summary>
        /// Attribute contains the ClassName to which this object belongs.
        /// </summary>
        ClassName = 99,

        /// <summary>
        /// This attribute provides the object message
        /// </summary>
        DisplayMessage = 100,
    }

    /// <summary>
    /// Stock View Field or View Item- View Documents in a single segment
    /// </summary>
    public enum StockViewItem
    {
        /// <summary>
        /// Stock document field
        /// </summary>
        Document = 100,
    }

    /// <summary>
    /// Values used in the User UI setting for storing user preferences
    /// </summary>
    public enum UserUiSetting
    {
        /// <summary>
        /// Wether to split the screen keeping portion of screen open after running a user workflow
        /// </summary>
        ViewerSplitScreenMode = 0x1 << 0,

        /// <summary>
        /// Store start up option - on / off
        /// </summary>
        ApplicationAlwaysOn = 0x1 << 1,
    }

    /// <summary>
    /// This enumeration describes the possible client-side scripting frameworks that Application Server supports.
    /// </summary>
    public enum WebBrowserType
    {
        /// <summary>
        /// Signifies that the type could not be identified.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Signifies that the web browser is non-compliant with our HTML5 standards.
        /// </summary>
        Other = 1,

        /// <summary>
        /// Signifies that the web browser is maintaining compatiblity with IE7, but might have styling features present from IE9+.
        /// </summary>
        IE7Compatible = 7,

        /// <summary>
        /// Signifies that the web browser is using the IE9 code base.
        /// </summary>
        IE9OrLater = 9
    }

    #region Conditional expression operators

    /// <summary>
    /// a "connector" is an operand of PICK filter criteria.
    /// </summary>
    public enum wvConnector
    {
        /// <summary>Indicates the logical Boolean AND operator.</summary>
        AndConnector = 0,

        /// <summary>Indicates the logical Boolean OR operator.</summary>
        OrConnector = 1
    }

    /// <summary>
    /// The enumerated list of grouping types recognized by the PICK builder.
    /// </summary>
    public enum wvGrouping
    {
        /// <summary>Indicates that no grouping characters (parentheses) are desired.</summary>
        NoParens,

        /// <summary>Indicates a grouping operator that adds an opening parenthesis.</summary>
        OpenParen,

        /// <summary>Indicates a grouping operator that adds a closing parenthesis.</summary>
        CloseParen,

        /// <summary>Indicates a grouping operator that adds an opening and closing parenthesis.</summary>
        BothParens
    }

    /// <summary>
    /// The enumerated list of <see cref="wvOperator"/>s recognized by the PICK subsystem.
    /// </summary>
    public enum wvOperator
    {
        /// <summary>Represents =</summary>
        Equal = 0,

        /// <summary>Represents a "less than" operator</summary>
        LessThan,

        /// <summary>Represents a "greater than operator</summary>
        GreaterThan,

        /// <summary>Represents a "less than or equal to" operator</summary>
        LessThanEqual,

        /// <summary>Represents a "greater than or equal to" operator</summary>
        GreaterThanEqual,

        /// <summary>Represents a not equal to operator</summary>
        NotEqual,

        /// <summary>Represents the sounds like operator</summary>
        Soundex,

        /// <summary>Represents a matches like operator</summary>
        Like,

        /// <summary>Represents a does not match like operator</summary>
        NotLike,

        /// <summary>Represents a value that is NULL in the database.</summary>
        Null,

        /// <summary>Represents a value that is non-nullable in the database.</summary>
        NotNull,

        /// <summary>Represents the "in" operator</summary>
        In,

        /// <summary>Represents the "not in" operator</summary>
        NotIn
    }
    #endregion
}
