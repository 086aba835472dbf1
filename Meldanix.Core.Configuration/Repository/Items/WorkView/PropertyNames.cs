namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    /// <summary>
    /// The names of the command data properties the filter bar handlers read.
    /// </summary>
    public static class PropertyNames
    {
        public const string ID = "ID";
        public const string ApplicationID = "ApplicationID";
        public const string FilterBarID = "FilterBarID";
        public const string Sequence = "Sequence";
    }
}
