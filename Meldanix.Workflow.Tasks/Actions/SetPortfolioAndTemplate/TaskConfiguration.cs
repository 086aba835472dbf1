/*
 * Holds the settings of an action that sets a portfolio type and a folder template. It stores the
 * portfolio type ID, the folder template ID, a keyword type ID, and two flags: one for suppressing
 * refresh and one for taking the portfolio type from a keyword. ReadOverride and WriteOverride map
 * these to and from the action's property bag, using the key names in TaskConfigurationConstants
 * and storing each ID as a typed item ID. A value of 0 stands for an unset ID, and both methods
 * handle it separately from real IDs.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks.Actions.SetPortfolioAndTemplate
{
    /// <summary>
    /// Task configuration object to hold the Set Portfolio And Template action.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region Constructors
        /// <summary>
        /// A default constructor.
        /// </summary>
        public TaskConfiguration()
        {
        }

        #endregion Constructors

        #region Properties

        private long _portfolioTypeID = 0;
        /// <summary>
        /// A long holding the portfolio type ID.
        /// </summary>
        public long PortfolioTypeID
        {
            get => _portfolioTypeID;
            set => SetField(ref _portfolioTypeID, value);
        }

        private bool _suppressRefresh = false;
        /// <summary>
        /// A boolean indicating whether to suppress refreshing.
        /// </summary>
        public bool SuppressRefresh
        {
            get => _suppressRefresh;
            set => SetField(ref _suppressRefresh, value);
        }

        private bool _fromKeyword = false;
        /// <summary>
        /// A boolean indicating whether the selected
        /// portfolio type is from a keyword.
        /// </summary>
        public bool FromKeyword
        {
            get => _fromKeyword;
            set => SetField(ref _fromKeyword, value);
        }

        private long _keywordTypeID = 0;
        /// <summary>
        /// A long holding the keyword type ID.
        /// </summary>
        public long KeywordTypeID
        {
            get => _keywordTypeID;
            set => SetField(ref _keywordTypeID, value);
        }

        private long _folderTemplateID = 0;
        /// <summary>
        /// A long holding the folder template ID.
        /// </summary>
        public long FolderTemplateID
        {
            get => _folderTemplateID;
            set => SetField(ref _folderTemplateID, value);
        }
        #endregion

        #region Private Constants
        /// <summary>
        /// These names are the property bag keys for both reading and writing, so renaming one
        /// stops ReadOverride from finding values written under the old name.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            public const string PortfolioTypeID = "PortfolioTypeID";
            public const string SuppressRefresh = "SuppressRefresh";
            public const string FromKeyword = "FromKeyword";
            public const string KeywordTypeID = "KeywordTypeID";
            public const string FolderTemplateID = "FolderTemplateID";
        }
        #endregion

        #region ITxoTaskConfiguration methods.

        /// <summary>
        /// Implement reading the given reader.
        /// </summary>
        /// <param name="ctx">Service Provider</param>
        /// <param name="reader"></param>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            // A missing or none portfolio type leaves PortfolioTypeID unchanged, which is its
            // default of 0 on a new instance.
            if (reader.TryGetValue(TaskConfigurationConstants.PortfolioTypeID, out IItemID portfolioTypeID) &&
                !portfolioTypeID.IsNone
            )
            {
                PortfolioTypeID = portfolioTypeID.ID;
            }

            if (reader.TryGetValue(TaskConfigurationConstants.SuppressRefresh, out bool suppressRefresh))
            {
                SuppressRefresh = suppressRefresh;
            }

            if (reader.TryGetValue(TaskConfigurationConstants.FromKeyword, out bool fromKeyword))
            {
                FromKeyword = fromKeyword;
            }

            // Unlike the portfolio type and folder template, this ID is taken even when the item
            // is none, using whatever ID the item reports.
            if (reader.TryGetValue(TaskConfigurationConstants.KeywordTypeID, out IItemID keywordTypeID))
            {
                KeywordTypeID = keywordTypeID.ID;
            }

            if (
                reader.TryGetValue(TaskConfigurationConstants.FolderTemplateID, out IItemID folderTemplateID) &&
                !folderTemplateID.IsNone
            )
            {
                FolderTemplateID = folderTemplateID.ID;
            }
        }

        /// <summary>
        /// Implement writing to the given writer.
        /// </summary>
        /// <param name="ctx">Service Provider</param>
        /// <param name="writer">The reader to get configuration info from.</param>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            if (PortfolioTypeID == 0)
            {
                // An unset portfolio type is written as an Undefined item with ID -1, not as a
                // PortfolioType item with ID 0.
                writer.Set(TaskConfigurationConstants.PortfolioTypeID, IDType.Undefined, -1L);
            }
            else
            {
                writer.Set(TaskConfigurationConstants.PortfolioTypeID, IDType.PortfolioType, PortfolioTypeID);
            }

            // Both flags are written every time, so false is stored explicitly and a reader always
            // finds the keys.
            writer.Set(TaskConfigurationConstants.SuppressRefresh, SuppressRefresh);

            writer.Set(TaskConfigurationConstants.FromKeyword, FromKeyword);

            // The keyword type key is left out when not positive, and ReadOverride then keeps
            // KeywordTypeID at its current value.
            if (KeywordTypeID > 0)
            {
                writer.Set(
                    TaskConfigurationConstants.KeywordTypeID, IDType.KeywordType, KeywordTypeID);
            }

            // Uses the same Undefined and -1 handling as the portfolio type. Any nonzero ID,
            // including a negative one, is written as a FolderTemplate item.
            if (FolderTemplateID == 0)
            {
                writer.Set(TaskConfigurationConstants.FolderTemplateID, IDType.Undefined, -1L);
            }
            else
            {
                writer.Set(
                    TaskConfigurationConstants.FolderTemplateID, IDType.FolderTemplate, FolderTemplateID);
            }
        }
        #endregion ITxoTaskConfiguration methods.
    }
}
