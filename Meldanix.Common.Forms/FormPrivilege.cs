namespace Meldanix.Common.Forms
{
    /// <summary>What the user may do with one field of a form instance.</summary>
    public class FormPrivilege
    {
        /// <summary>The field's key.</summary>
        public string FieldID { get; set; }

        public bool CanView { get; set; }

        public bool CanEdit { get; set; }
    }
}
