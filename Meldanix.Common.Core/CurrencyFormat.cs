using System;
using System.Globalization;
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// One currency format of a data source: a row of currencyformat.
    /// </summary>
    public class CurrencyFormat : CoreDataObjectContainerDataSourceBased<currencyformat>, ICurrencyFormat, ICoreObjectIndexedById, ICoreObjectIndexedByName, INameLocalized
    {
        public CurrencyFormat()
        {
        }

        /// <summary>
        /// The data source's default currency format, the one a keyword type without its own
        /// uses: no row of the data source holds it, so it is CurrencyFormatUtility's (the current
        /// culture's currency), whichever data source asks.
        /// </summary>
        public static ICurrencyFormat GetDefault(string dataSourceName)
        {
            return CurrencyFormatUtility.GetDefault();
        }

        public long ID
        {
            get { return dataObject.currencyformatnum; }
        }

        public long CurrencyFormatId
        {
            get { return ID; }
        }

        public string CurrencyName
        {
            get { return dataObject.currencyname; }
        }

        public string Name
        {
            get { return CurrencyName; }
        }

        public string NameLocalized
        {
            get { return CurrencyName; }
        }

        public string IsoCurrencyName
        {
            get { return dataObject.isocurrencyname; }
        }

        public long DecimalPlaces
        {
            get { return dataObject.decplaces; }
        }

        public long GroupingDigits
        {
            get { return dataObject.grpdigits; }
        }

        public string DecimalSymbol
        {
            get { return dataObject.decsymbol; }
        }

        public string GroupingSymbol
        {
            get { return dataObject.grpsymbol; }
        }

        public string CurrencySymbol
        {
            get { return dataObject.currsymbol; }
        }

        public CurrencyFlags CurrencyMask
        {
            get { return (CurrencyFlags)dataObject.currmask; }
        }

        public long InUse
        {
            get { return dataObject.inuse; }
        }

        /// <summary>
        /// The number format of this currency: its symbols and digits, with the symbol and the
        /// minus sign placed as the currency mask says.
        /// </summary>
        public NumberFormatInfo CurrencyFormatInfo
        {
            get { return CurrencyFormatUtility.GetNumberFormatInfo(this); }
        }

        public string GetString(decimal amount)
        {
            return CurrencyFormatUtility.GetString(this, amount);
        }

        public override string ToString()
        {
            return CurrencyName;
        }
    }
}
