using Meldanix.Unity.Extensions;
using Meldanix.Unity.Services;

namespace Meldanix.Unity
{
    /// <summary>
    /// Currency formats used to display currency values.
    /// </summary>
    public sealed class CurrencyFormat : UnityObject, IIndexed, IIndexedByID, IIndexedByName
    {
        /// <summary>
        /// The currency's symbol (e.g. '$' for US dollars).
        /// </summary>
        public string CurrencySymbol { get; internal set; }

        /// <summary>
        /// The number of places after the decimal to display.
        /// </summary>
        public long DecimalPlaces { get; internal set; }

        /// <summary>
        /// The currency decimal separator (e.g. '.').
        /// </summary>
        public string DecimalSymbol { get; internal set; }

        /// <summary>
        /// The number of digits per group (e.g. 3 for the thousandths group.).
        /// </summary>
        public long GroupDigits { get; internal set; }

        /// <summary>
        /// The currency grouping separator (e.g. ',').
        /// </summary>
        public string GroupSymbol { get; internal set; }

        /// <summary>
        /// The ISO name (e.g. USD, CAD, EUR).
        /// </summary>
        public string IsoName { get; internal set; }

        /// <summary>
        /// The currency format flags (e.g. bits indicate if symbol is a suffix or prefix, 
        /// if there is a space after the currency's symbol, etc).
        /// </summary>
        public CurrencyFlags Mask { get; internal set; }

        /// <summary>
        /// The currency format ID.
        /// </summary>
        public long ID { get; internal set; }

        /// <summary>
        /// The name of the currency
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// Only internal code can construct this type; its properties are filled through the
        /// internal setters after construction.
        /// </summary>
        internal CurrencyFormat(Application application)
            : base(application)
        {
        }
    }
}
