namespace Meldanix.Common.Forms
{
    /// <summary>
    /// What a form revision stores for one visual control of its template (a uffieldvisual row):
    /// the image it shows and whether it is secured by user group.
    /// </summary>
    public class FormVisual
    {
        /// <summary>The control's key in the template (uffieldvisualkey).</summary>
        public string ID { get; set; }

        /// <summary>The image document the control shows (imageitemnum); 0 for none.</summary>
        public long ImageID { get; set; }

        /// <summary>True when only the user groups the form's security names may see the control.</summary>
        public bool Secured { get; set; }
    }
}
