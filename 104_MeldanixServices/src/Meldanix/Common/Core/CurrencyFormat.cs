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
            get
            {
                var info = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
                CurrencyFlags mask = CurrencyMask;
                bool symbolAfter = (mask & CurrencyFlags.SymbolAfter) != 0;
                bool space = (mask & CurrencyFlags.Whitespace) != 0;
                info.CurrencySymbol = (mask & CurrencyFlags.CurrencySymbol) != 0 ? CurrencySymbol ?? string.Empty : string.Empty;
                info.CurrencyDecimalDigits = (int)DecimalPlaces;
                info.CurrencyDecimalSeparator = string.IsNullOrEmpty(DecimalSymbol) ? "." : DecimalSymbol;
                info.CurrencyGroupSeparator = (mask & CurrencyFlags.GroupSeparator) != 0 ? GroupingSymbol ?? string.Empty : string.Empty;
                info.CurrencyGroupSizes = new[] { GroupingDigits > 0 ? (int)GroupingDigits : 3 };
                info.CurrencyPositivePattern = symbolAfter ? (space ? 3 : 1) : (space ? 2 : 0);
                if ((mask & CurrencyFlags.MinusSign) != 0)
                {
                    info.CurrencyNegativePattern = symbolAfter ? (space ? 8 : 5) : (space ? 9 : 1);
                }
                else
                {
                    info.CurrencyNegativePattern = symbolAfter ? (space ? 15 : 4) : (space ? 14 : 0);
                }
                return info;
            }
        }

        public string GetString(decimal amount)
        {
            return amount.ToString("C", CurrencyFormatInfo);
        }

        public override string ToString()
        {
            return CurrencyName;
        }
    }
}
