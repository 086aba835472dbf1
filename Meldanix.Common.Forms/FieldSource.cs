namespace Meldanix.Common.Forms
{
    /// <summary>
    /// Where a form field's value comes from: the uffield row's fieldsource column. Keyword-bound
    /// fields are source 1, their parameter the keyword type (or a repeater's keyword group).
    /// </summary>
    public enum FieldSource : long
    {
        // The value the user enters, held only in the form document's XML.
        Data = 0,
        Keywords = 1,
        DocumentProperty = 2,
        WorkItemPropertyBag = 3,
        // A value another module holds, such as an agenda item's.
        External = 6,
        // The source the application enabler's field list leaves out (the forms data access
        // passes 2 to that query).
        Application = 2,
        Keyword = Keywords,
        ExternalSource = External,
        // The workflow property that the work item's property bag holds.
        WorkflowProperty = WorkItemPropertyBag,
    }
}
