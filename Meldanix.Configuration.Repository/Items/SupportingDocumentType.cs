using System;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow.Tasks;
using Meldanix.Common;
using System.Threading;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Read-only repository item for a supporting document type, backed by an amsupportdoctype row.
    /// Its kind is decoded from bits in the flags column.
    /// </summary>
    [RepositoryItem(RepositoryItemType.SupportingDocumentType)]
    public class SupportingDocumentType : RepositoryItem<amsupportdoctype>
    {
        #region Constructors

        /// <summary>
        /// Initializes a Supporting Doc Type.
        /// </summary>
        /// <param name="repository">
        /// Repository the supporting 
        /// type is part of.
        /// </param>
        /// <param name="itemType">
        /// The type of the Repository Item.
        /// </param>
        /// <param name="itemData">
        /// This is the object that contains all the data squared away, ready
        /// for initialization.
        /// </param>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public SupportingDocumentType(
            Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData,
                  amsupportdoctype.Columns.AMSUPPDOCTYPENUM,
                  amsupportdoctype.Columns.AMSUPPDOCTYPENAME,
                  _fnGetID, _fnSetID, _fnGetName, _fnSetName)
        {
        } // End Constructor.

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the FileTypeNum of the Supporting Doc type.
        /// </summary>
        public long FileTypeNum
        {
            get
            {
                return this.dataObject.filetypenum;
            }
        }

        /// <summary>
        /// Gets a value indicating whether or not the Supporting Doc Type is
        /// a template type.
        /// </summary>
        public bool IsTemplate
        {
            get
            {
                // Bit value 4 in flags marks a template. IsTagTemplate relies on this same bit.
                return FlagUtility.IsFlagSet(this.dataObject.flags, 4L);
            }
        }

        /// <summary>
        /// Gets a value indicating whether or not the Supporting Doc Type is
        /// a form style sheet.
        /// </summary>
        public bool IsStyleSheet
        {
            get
            {
                // Bit value 8 marks a style sheet. It is tested on its own, so a type can carry
                // both the template and style-sheet bits.
                return FlagUtility.IsFlagSet(this.dataObject.flags, 8L);
            }
        }

        /// <summary>
        /// Gets a value indicating whether or not the Supporting Doc Type is 
        /// a compile template type.
        /// </summary>
        public bool IsCompileTemplate
        {
            get
            {
                // Bit value 16 is tested on its own, apart from the template and style-sheet bits.
                return FlagUtility.IsFlagSet(this.dataObject.flags, 16L);
            }
        }

        /// <summary>
        /// Gets a value indicating whether or not the Supporting Doc Type is 
        /// a tag template type.
        /// </summary>
        public bool IsTagTemplate
        {
            get
            {
                // Derived, with no flag of its own. For example, flags 4 gives true, while flags
                // 12 (4 + 8) gives false because the style-sheet bit is also set.
                return this.IsTemplate && !this.IsStyleSheet;
            }
        }

        #endregion Properties


        #region Static Method

        /// <summary>
        /// Retrieves a RepositoryItemList of all Supporting DocTypes in the 
        /// repository.
        /// </summary>
        /// <param name="repository">Repository to retrieve the item list from</param>
        /// <returns>A RepositoryItemList of all SupportingDocumentType in the repository</returns>
        public static Task<RepositoryItemList<SupportingDocumentType>> GetSupportingDocumentTypesAsync(Repository repository)
        {
            return repository.GetAllItemsAsync<SupportingDocumentType>(RepositoryItemType.SupportingDocumentType);
        }

        /// <summary>
        /// Retrieves the Supporting document type from the ID
        /// </summary>
        /// <param name="repository">Repository to retrieve the item list from</param>
        /// <param name="id">ID of the Item to Retrieve</param>
        public static Task<SupportingDocumentType> GetSupportingDocumentTypeFromIdAsync(Repository repository, IItemID id, CancellationToken cancellation)
        {
            // The cast gives null for any IItemID that is not an ItemID; what the repository then
            // returns for a null ID is up to the repository.
            return repository.TryGetRepositoryItemAsync<SupportingDocumentType>(id as ItemID, cancellation);
        }
        #endregion Static Method

        #region Private Functions

        /// <summary>
        /// Function to retrieve the ID from the 
        /// <see cref="FenteLor.amsupportdoctype"/> object.
        /// </summary>
        static readonly Func<FenteLor.amsupportdoctype, long> _fnGetID =
            (o) => o.amsuppdoctypenum;

        /// <summary>
        /// Function to set the ID from the 
        /// <see cref="FenteLor.amsupportdoctype"/> object.
        /// </summary>
        static readonly Action<FenteLor.amsupportdoctype, long> _fnSetID =
            (o, v) => o.amsuppdoctypenum = v;

        /// <summary>
        /// Function to retrieve the name from the 
        /// <see cref="FenteLor.amsupportdoctype"/> object.
        /// </summary>
        static readonly Func<FenteLor.amsupportdoctype, string> _fnGetName =
            (o) => o.amsuppdoctypename;

        /// <summary>
        /// Function to set the name from the 
        /// <see cref="FenteLor.amsupportdoctype"/> object.
        /// </summary>
        static readonly Action<FenteLor.amsupportdoctype, string> _fnSetName =
            (o, v) => o.amsuppdoctypename = v;

        #endregion
    }

} // end of namespace
