namespace Meldanix.Common.Forms
{
    /// <summary>
    /// Makes the form data set objects.
    /// </summary>
    public static class DatasetFactory
    {
        /// <summary>A stored user-defined data set, by its name and number.</summary>
        public static UFUserDataset UFUserDatasetExisting(string name, long id)
        {
            return new UFUserDataset { ID = id, Name = name };
        }
    }
}
