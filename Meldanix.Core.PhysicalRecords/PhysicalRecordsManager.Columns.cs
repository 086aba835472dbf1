/*
 * Declares private nested classes of column-name constants, one class per entity type, that the
 * physical records manager passes to its query constraints, sorts and SetValue calls. Each
 * constant's value equals its own name.
 */
namespace Meldanix.Core.PhysicalRecords
{
    public partial class PhysicalRecordsManager
    {
        // The column names of the physical records entity types that the manager's queries
        // constrain, sort on and set, as the entity type repository knows them.
        private static class prcheckout
        {
            public const string itemnum = "itemnum";
            public const string checkedout = "checkedout";
            public const string datecheckedin = "datecheckedin";
            public const string posessionusernum = "posessionusernum";
        }

        private static class prdeliverymethod
        {
            public const string delivmethodname = "delivmethodname";
        }

        private static class prrepxdelivmethod
        {
            public const string repositorynum = "repositorynum";
        }

        /// <summary>
        /// Inside the manager this nested prrequest hides any other type of that name, so code
        /// needing the entity type writes it in full as FenteLor.prrequest.
        /// </summary>
        private static class prrequest
        {
            public const string itemnum = "itemnum";
            public const string pending = "pending";
            public const string recordtype = "recordtype";
            public const string requestdate = "requestdate";
            public const string requestingusernum = "requestingusernum";
        }

        private static class pruserprivilege
        {
            public const string repositorynum = "repositorynum";
            public const string flags = "flags";
            public const string usergroupnum = "usergroupnum";
        }
    }
}
