namespace Meldanix.Core.PhysicalRecords
{
    /// <summary>
    /// The names of the physical records entity types, as the entity type repository knows them
    /// (the names of their tables).
    /// </summary>
    internal static class ResourceName
    {
        public const string prcheckout = "prcheckout";
        public const string prdeliverymethod = "prdeliverymethod";
        public const string pritemlocation = "pritemlocation";
        public const string prrepository = "prrepository";
        public const string prrepxdelivmethod = "prrepxdelivmethod";
        public const string prrequest = "prrequest";
        public const string pruserprivilege = "pruserprivilege";
    }
}
