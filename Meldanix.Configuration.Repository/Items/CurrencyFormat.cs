using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Repository item for a currency format.
    /// </summary>
    [RepositoryItem( RepositoryItemType.CurrencyFormat )]
    public class CurrencyFormat : RepositoryItem<currencyformat>, ICurrencyFormat
    {
        /// <summary>
        /// These accessors are passed to the base class so it can read and write the item's ID and
        /// name on the data object without knowing the schema. They must stay paired with the
        /// CURRENCYFORMATNUM and CURRENCYNAME columns given to the base constructor.
        /// </summary>
        private static readonly Func<currencyformat, Int64> fnGetID = o => o.currencyformatnum;
        private static readonly Action<currencyformat, Int64> fnSetID = (o, v) => o.currencyformatnum = v;
        private static readonly Func<currencyformat, String> fnGetName = o => o.currencyname;
        private static readonly Action<currencyformat, String> fnSetName = ( o, v ) => o.currencyname = v;

        /// <summary>
        /// You should not be using this method. Use <see cref="O:CreateAsync"/> instead.
        /// </summary>
        [Obsolete( "You must use RepositoryItemFactory.CreateAsync to create this item", true )]
        public CurrencyFormat( Repository repository, RepositoryItemType itemType, RepositoryItemData itemData ) : base( repository, itemType, itemData, currencyformat.Columns.CURRENCYFORMATNUM, currencyformat.Columns.CURRENCYNAME, fnGetID, fnSetID, fnGetName, fnSetName )
        {
        }

        /// <summary>
        /// Gets the symbol that would typically appear in front of the currency display.
        /// </summary>
        public String SignSymbol => dataObject.currsymbol;

        /// <summary>
        /// Gets the decimal separator. This should always be a single character.
        /// </summary>
        public String DecimalSymbol => dataObject.decsymbol;

        /// <summary>
        /// Gets the grouping separator. This should always be a single character.
        /// </summary>
        public String GroupSymbol => dataObject.grpsymbol;

        /// <summary>
        /// Gets the number of decimal places to display in the currency.
        /// </summary>
        public Int64 DecimalPlaces => dataObject.decplaces;

        /// <summary>
        /// Gets the number of digits that should be placed in a single grouping.
        /// </summary>
        public Int64 GroupDigits => dataObject.grpdigits;

        /// <summary>
        /// Gets the display named assigned to the currency format. This property is part
        /// of how the application decides what appears in drop downs where users are able to
        /// select the currency format.
        /// </summary>
        public String CurrencyName => dataObject.currencyname;

        /// <summary>
        /// Gets the display named assigned to the currency format using ISO standards. This
        /// property is part of how the application decides what appears in drop downs where
        /// users are able to select the currency format.
        /// </summary>
        public String IsoCurrencyName => dataObject.isocurrencyname;

        /// <summary>
        /// Gets whether the currency format is currently used by the application.
        /// </summary>
        public Int64 InUse => dataObject.inuse;

        /// <summary>
        /// Gets all the currency formats.
        /// </summary>
        /// <param name="repository">Repository instance.</param>
        /// <returns>All the currency formats.</returns>
        public static Task<RepositoryItemList<CurrencyFormat>> GetCurrencyFormatsAsync( Repository repository )
        {
            // Returns the repository's list for the whole item type. Every currency format is
            // included, whatever its InUse value.
            return repository.GetAllItemsAsync<CurrencyFormat>( RepositoryItemType.CurrencyFormat );
        }

        /// <summary>
        /// Converts an item ID into this item type.
        /// Will use cached values from the repository.
        /// </summary>
        /// <param name="repository">Repository instance.</param>
        /// <param name="id">Item ID.</param>
        /// <param name="cancellation">Cancellation token.</param>
        /// <returns>Converted item.</returns>
        public static Task<CurrencyFormat> FromIDAsync( Repository repository, ItemID id, CancellationToken cancellation )
        {
            // Resolves through the repository and its cache instead of building a new item. A
            // missing ID is handled by the repository's try-get call, not here.
            return repository.TryGetRepositoryItemAsync<CurrencyFormat>( id, cancellation );
        }

        /// <summary>
        /// ID and CurrencyFormatId both read currencyformatnum, so the interface exposes the same
        /// value under two names.
        /// </summary>
        long ICurrencyFormat.ID => dataObject.currencyformatnum;

        long ICurrencyFormat.DecimalPlaces => DecimalPlaces;

        long ICurrencyFormat.GroupingDigits => GroupDigits;

        string ICurrencyFormat.DecimalSymbol => DecimalSymbol;

        string ICurrencyFormat.GroupingSymbol => GroupSymbol;

        string ICurrencyFormat.CurrencySymbol => SignSymbol;

        /// <summary>
        /// The stored mask is cast straight to CurrencyFlags without any check. Bits that have no
        /// named flag pass through unchanged.
        /// </summary>
        CurrencyFlags ICurrencyFormat.CurrencyMask => (CurrencyFlags)dataObject.currmask;

        long ICurrencyFormat.CurrencyFormatId => dataObject.currencyformatnum;

        string ICurrencyFormat.CurrencyName => CurrencyName;

        /// <summary>
        /// InUse is a numeric value, not a bool. Callers of the interface must compare it
        /// themselves.
        /// </summary>
        long ICurrencyFormat.InUse => InUse;

        string ICurrencyFormat.IsoCurrencyName => IsoCurrencyName;

        /// <summary>
        /// Gets the <see cref="System.Globalization.NumberFormatInfo"/> that describes how this
        /// <see cref="CurrencyFormat"/> should be displayed.
        /// </summary>
        public System.Globalization.NumberFormatInfo CurrencyFormatInfo => CurrencyFormatUtility.GetNumberFormatInfo( this );
    }
}
