namespace Meldanix.Common.Forms
{
    /// <summary>
    /// A filled-in instance of a form template.
    /// </summary>
    public class FormInstance
    {
        /// <summary>The ID of the form instance.</summary>
        public long ID { get; set; }

        /// <summary>The form template (revision) the instance was filled in on.</summary>
        public UnityForm Form { get; set; }
    }
}
