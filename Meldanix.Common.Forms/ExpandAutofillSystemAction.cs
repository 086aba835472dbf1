using System.Collections.Generic;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// An auto-fill action that expands a keyset (its parameter) into the form's keyword-bound
    /// fields when its source field changes.
    /// </summary>
    public class ExpandAutofillSystemAction : FormSystemAction
    {
        /// <summary>The document type (or other object type) the form stores to.</summary>
        public long ObjectTypeID { get; set; }

        public DataSourceType DataSourceType { get; set; }

        /// <summary>The form's keyword-bound fields, which the keyset's values fill.</summary>
        public List<FormField> KeywordFields { get; } = new List<FormField>();
    }
}
