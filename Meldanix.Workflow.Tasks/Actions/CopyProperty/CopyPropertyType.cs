namespace Meldanix.Workflow.Tasks.Actions.CopyProperty
{
    /// <summary>
    /// Where the copy property action copies the property value to.
    /// </summary>
    public enum CopyPropertyType
    {
        /// <summary>No copy type has been configured.</summary>
        NotConfigured,

        /// <summary>To another property of the property bag.</summary>
        ToAnotherProperty,

        /// <summary>To a field of the item's E-Form.</summary>
        ToEFormField,

        /// <summary>To the node that an XPath selects in the item's XML.</summary>
        ToXPath,
        CopyProperty = ToAnotherProperty,
        CopyEForm = ToEFormField,
        CopyXMLPath = ToXPath,
        PropertyToProperty = ToAnotherProperty,
        EFormFieldToProperty = ToEFormField,
        XPathToProperty = ToXPath
    }
}
