/*
 * Base list of currency formats that keeps the Application passed to its constructor; the
 * parameterless constructor leaves Application null.
 */
using Meldanix.Unity.Extensions;
using Meldanix.Unity.Services;

namespace Meldanix.Unity
{
    /// <summary>
    /// Represents a list of CurrencyFormats
    /// </summary>
    public class CurrencyFormatList : SearchableIndexedList<CurrencyFormat>
    {
        internal Application Application { get; }

        internal CurrencyFormatList()
        {
        }

        internal CurrencyFormatList(Application application)
        {
            Application = application;
        }
    }
}
