using Meldanix.Common.Core.ChangeControl.TSC;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.ChangeControl.Shared.TestSystemCreation
{
    /// <summary>
    /// Properties passed in to the test system creator to be used in the logic.
    /// </summary>
    public class TestSystemCreatorProperties
    {
        /// <summary>
        /// Gets the name of the data source.
        /// </summary>
        public string DestinationDataSource { get; }

        /// <summary>
        /// Gets the disk group path for new docs on the target database.
        /// </summary>
        public string DestinationDiskgroupPath { get; }

        /// <summary>
        /// Gets the source password.
        /// </summary>
        public string SourcePassword { get; }

        /// <summary>
        /// Gets the user accounts password.
        /// </summary>
        public string UserAccountsPassword { get; }

        /// <summary>
        /// Gets a value indicating whether only admin users are to be copied.
        /// </summary>
        public bool OnlyCopyAdminUsers { get; }

        /// <summary>
        /// Gets the maximum results.
        /// </summary>
        public int MaxResults { get; private set; }

        /// <summary>
        /// Gets the new install ID.
        /// </summary>
        public string InstallId { get; }

        /// <summary>
        /// Gets a value indicating whether detailed logs are written to the TSC log.
        /// </summary>
        public bool ShowDetailedLogs { get; }

        /// <summary>
        /// Gets a value indicating whether existing document data should be removed.
        /// </summary>
        public bool RemoveDocumentData { get; }

        /// <summary>
        /// Gets the Environment Value Set ID.
        /// </summary>
        public long EnvironmentValueSetId { get; }

        /// <summary>
        /// Gets the destination database bitness.
        /// </summary>
        public TscBitness DestinationDatabaseBitness { get; set; }

        /// <summary>
        /// Gets the custom queries the tsc run should use if custom data creation is enabled.
        /// </summary>
        public IEnumerable<TestDataCustomQuery> CustomQueries { get; } = new List<TestDataCustomQuery>();

        /// <summary>
        /// Gets the document types the tsc run should use if custom data creation is enabled.
        /// </summary>
        public IEnumerable<TestDataDocumentType> DocumentTypes { get; } = new List<TestDataDocumentType>();

        /// <summary>
        /// Initializes a new instance of the <see cref="TestSystemCreatorProperties"/> class.
        /// </summary>
        /// <param name="destinationDatasource">Identifies the destination datasource.</param>
        /// <param name="destinationDiskgroupPath">Identifies the destination diskgroup path.</param>
        /// <param name="sourcePassword">Identifies the password to access the source database.</param>
        /// <param name="resetUserPassword">Identifies the password that is to be used for all users.</param>
        /// <param name="customQueries">Identifies the custom queries to be fetch custom results from. Uses custom results for Intelligent Indexing datasets.</param>
        /// <param name="newInstallId">Identifies the new install id.</param>
        /// <param name="shouldCopyAdminUsers">Identifies if admin user should be copied.</param>
        /// <param name="docTypes">Document types to fetch intelligent indexing data.</param>
        /// <param name="maxNumber">Max documents to get intelligently indexed.</param>
        /// <param name="removeDocumentData">Identifies if doc data should be removed.</param>
        /// <param name="evmSetId">The EVM set to be used to create System Accounts.</param>
        /// <param name="showDetailedLogs">If true, additional debug logs will be written to the TSC log.</param>
        public TestSystemCreatorProperties(string destinationDatasource, string destinationDiskgroupPath, string sourcePassword, string resetUserPassword,
            IEnumerable<string> customQueries, string newInstallId, bool shouldCopyAdminUsers, IEnumerable<string> docTypes, int maxNumber, bool removeDocumentData,
            long evmSetId, bool showDetailedLogs = false)
        {
            DestinationDataSource = destinationDatasource;
            DestinationDiskgroupPath = destinationDiskgroupPath;
            SourcePassword = sourcePassword;
            UserAccountsPassword = resetUserPassword;
            // Select is lazy: the wrapper objects are rebuilt on every enumeration, and later
            // changes to the passed-in sequence show through. A null sequence throws here.
            CustomQueries = customQueries.Select(cq => new TestDataCustomQuery(cq));
            InstallId = newInstallId;
            OnlyCopyAdminUsers = shouldCopyAdminUsers;
            // Same lazy projection as CustomQueries; each enumeration creates new
            // TestDataDocumentType instances.
            DocumentTypes = docTypes.Select(doc => new TestDataDocumentType(doc));
            MaxResults = maxNumber;
            RemoveDocumentData = removeDocumentData;
            EnvironmentValueSetId = evmSetId;
            ShowDetailedLogs = showDetailedLogs;
        }

        /// <summary>
        /// Helper method to parse a TSC Profile.
        /// </summary>
        /// <param name="profile">The <see cref="TSCProfile"/> to parse.</param>
        /// <param name="sourcePw">The source password to login to the source system with.</param>
        /// <param name="destinationDataSource">The destination data source to restore the backup to.</param>
        /// <returns>A <see cref="TestSystemCreatorProperties"/> that represents the same parameters to TSC as the TSCProfile</returns>
        public static TestSystemCreatorProperties FromProfile(TSCProfile profile, string sourcePw, string destinationDataSource) =>
            new TestSystemCreatorProperties(destinationDataSource, profile.DiskGroupPath, sourcePw, profile.AllUserPassword,
                profile.CustomQueries.Select(cq => cq.Id.ToString()), profile.InstallID, profile.RemoveNonSystemAccounts, 
                profile.DocTypes.Select(doc => doc.Id.ToString()), profile.MaxResults, profile.RemoveDocumentData, profile.ValueSetId,
                profile.ShowDetailedLogs);
    }
}
