namespace Meldanix.Common.Forms
{
    /// <summary>
    /// A user-defined data set of the forms (a ufdataset row): a named list of values a form
    /// field can pick from.
    /// </summary>
    public class UFUserDataset
    {
        /// <summary>The data set number (ufdatasetnum); 0 for one not stored yet.</summary>
        public long ID { get; set; }

        /// <summary>The data set name (ufdatasetname).</summary>
        public string Name { get; set; }
    }
}
