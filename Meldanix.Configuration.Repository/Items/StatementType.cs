using System;
using System.Linq;
using Meldanix.Core.Workflow.Common;
using Meldanix.Core.Workflow.Common.Flags;
using Meldanix.Types;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Read-only repository item for a statement type, backed by a statementtype row keyed by
    /// statementnum. It exposes only derived flags and licensing state.
    /// </summary>
    [RepositoryItem(RepositoryItemType.StatementType)]
    public class StatementType : RepositoryItem<statementtype>
    {
        /// <summary>
        /// Initializes a repository item.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public StatementType(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData,
                   statementtype.Columns.STATEMENTNUM,
                   statementtype.Columns.STATEMENTNAME,
                   fnGetID, fnSetID, fnGetName, fnSetName)
        {
        }

        /// <summary>
        /// Determines whether statement distribution is enabled for the system.
        /// </summary>
        public bool IsDistributionEnabled
        {
            get
            {
                // This depends on the repository's product licence, not on this statement type, so
                // every StatementType instance gives the same answer.
                return this.Repository.IsProductLicensed(ProductType.ContentDistribution);
            }
        }

        /// <summary>
        /// Determines whether CCA jobs will bring back individual statements or
        /// do document level Save.
        /// </summary>
        public bool IsSeparateJobs
        {
            get
            {
                // Reads savefileflags rather than a general flags column; when the bit is clear,
                // the save happens at document level.
                return FlagUtility.IsFlagSet(this.dataObject.savefileflags, Meldanix.Core.Statement.StatementTypeFlags.SeparateJobsForPrintingAndArchiving);
            }
        }

        #region Private Functions

        /// <summary>
        /// Function to retrieve the ID from the 
        /// <see cref="FenteLor.statementtype"/> object.
        /// </summary>
        static readonly Func<FenteLor.statementtype, long> fnGetID =
            (o) => o.statementnum;

        /// <summary>
        /// Function to set the ID from the 
        /// <see cref="FenteLor.statementtype"/> object.
        /// </summary>
        static readonly Action<FenteLor.statementtype, long> fnSetID =
           (o, v) => o.statementnum = v;

        /// <summary>
        /// Function to retrieve the name from the 
        /// <see cref="FenteLor.statementtype"/> object.
        /// </summary>
        static readonly Func<FenteLor.statementtype, string> fnGetName =
            (o) => o.statementname;

        /// <summary>
        /// Function to set the name from the 
        /// <see cref="FenteLor.statementtype"/> object.
        /// </summary>
        static readonly Action<FenteLor.statementtype, string> fnSetName =
           (o, v) => o.statementname = v;
        #endregion
    }
} // end of namespace
