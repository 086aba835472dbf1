namespace Meldanix.WorkView.Enumerations
{
    ///<summary> Specifies the Data Grid density. </summary>
    ///<seealso cref="Meldanix.WorkView.IUserLayoutSettings"/>
    ///<seealso cref="Meldanix.WorkView.Extensions.UserLayoutSettingsExtensions"/>
    public enum DataGridDisplayDensity
    {
        ///<summary> Comfortable density mode for the Data Grid. This density allows for leaner text tags.</summary>
        [System.Runtime.Serialization.EnumMember(Value = "comfortable")]
        Comfortable,
        ///<summary> Cosy density mode for the Data Grid. This density allows more items to fit on the screen.</summary>
        [System.Runtime.Serialization.EnumMember(Value = "cosy")]
        Cosy,
        ///<summary> Compact density mode for the Data Grid. This density allows for the most items to fit on the screen.</summary>
        [System.Runtime.Serialization.EnumMember(Value = "compact")]
        Compact
    }

    ///<summary> DeleteObjectsStatus enum </summary>
    ///<seealso cref="Meldanix.WorkView.IDeleteObjectsResult"/>
    ///<seealso cref="Meldanix.WorkView.Extensions.DeleteObjectsResultExtensions"/>
    public enum DeleteObjectsStatus
    {
        ///<summary> Failed to delete the objects. </summary>
        [System.Runtime.Serialization.EnumMember(Value = "failedToDeleteObjects")]
        FailedToDeleteObjects,
        ///<summary> Successfully deleted the objects. </summary>
        [System.Runtime.Serialization.EnumMember(Value = "success")]
        Success
    }

    ///<summary> Specifies the field type. </summary>
    ///<seealso cref="Meldanix.WorkView.Services.Rest.V3.Models.FilterColumnModel"/>
    public enum FieldType
    {
        ///<summary> Date only; no time data. </summary>
        [System.Runtime.Serialization.EnumMember(Value = "date")]
        Date,
        ///<summary> date and time data. </summary>
        [System.Runtime.Serialization.EnumMember(Value = "dateTime")]
        DateTime,
        ///<summary> A single number value. </summary>
        [System.Runtime.Serialization.EnumMember(Value = "number")]
        Number,
        ///<summary> A string value. </summary>
        [System.Runtime.Serialization.EnumMember(Value = "string")]
        String,
        ///<summary> A boolean value. </summary>
        [System.Runtime.Serialization.EnumMember(Value = "boolean")]
        Boolean,
        ///<summary> A currency value. </summary>
        [System.Runtime.Serialization.EnumMember(Value = "currency")]
        Currency,
    }

    ///<summary> Specifies the alignment of the column. </summary>
    ///<seealso cref="Meldanix.WorkView.Services.Rest.V3.Models.FilterColumnModel"/>
    public enum FilterColumnModelAlignment
    {
        ///<summary> Left alignment of the column. </summary>
        [System.Runtime.Serialization.EnumMember(Value = "left")]
        Left,
        ///<summary> Center alignment of the column. </summary>
        [System.Runtime.Serialization.EnumMember(Value = "center")]
        Center,
        ///<summary> Right alignment of the column. </summary>
        [System.Runtime.Serialization.EnumMember(Value = "right")]
        Right
    }

    ///<summary>
    /// Specifies the notification source type.
    ///</summary>
    public enum NotificationSource
    {
        ///<summary>
        ///Undefined source.
        ///</summary>
        None,
        ///<summary>
        ///System Defined Notification.
        ///</summary>
        ExistingNotification,
        ///<summary>
        ///Notification Widget Component.
        ///</summary>
        CustomNotification,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        AdHocEmail = 3,
    }

    ///<summary> Specifies the source type defining how to obtain object data. </summary>
    public enum ObjectSourceType
    {
        ///<summary> Uninitialized object source. </summary>
        None = 0,
        ///<summary> Obtain object data using a key value. </summary>
        PropertyValue = 103,
        ///<summary> Obtain object data using the current item. </summary>
        CurrentItem = 104,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        ItemContext = 105,
    }

    /// <summary>
    /// Kinds of template. The numbers are set explicitly, so reordering or inserting members does
    /// not change any existing value. There is no Flags attribute, and All is 3, not the
    /// combination of the other two: Display | Notification gives 1. So All must be tested by
    /// equality, not built up or checked with bitwise operations on the other members. Also, no
    /// member has the value 2, so casting 2 to this type gives an unnamed value. Unlike the other
    /// enums in this file, these members have no EnumMember attributes, so serializers that honor
    /// those attributes have no lowercase names to use here.
    /// </summary>
    public enum TemplateEnum
    {
        ///<summary>
        ///The Display.
        ///</summary>
        Display = 0,
        ///<summary>
        ///The Notification.
        ///</summary>
        Notification = 1,
        ///<summary>
        ///The All.
        ///</summary>
        All = 3,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        ActionRetention = 4,
        Blail = 5,
        HTML = 6,
        Message = 7,
        Report = 8,
        Txt = 9,
        WHEREClause = 10,
        WorkView = 11,
        // The configuration repository's (017) names for a message template's kinds: a "tmp"
        // file is an HTML template, any other a text one (as the WorkView doctor copies them).
        MESSAGE_TEMPLATE_FILE = HTML,
        MESSAGE_TEMPLATE_RESOURCE = Txt,
    }

    ///<summary> Specifies how the filter column will be represented in the user interface. </summary>
    ///<seealso cref="FilterColumnModel"/>
    public enum VisualizationType
    {
        ///<summary> A plain input for a cell value. </summary>
        [System.Runtime.Serialization.EnumMember(Value = "input")]
        Input,
        ///<summary> A combo box that displays values in a list. </summary>
        [System.Runtime.Serialization.EnumMember(Value = "select")]
        Select,
        ///<summary> An input that provides an automatically suggested list of values. </summary>
        [System.Runtime.Serialization.EnumMember(Value = "autocomplete")]
        Autocomplete
    }
}
