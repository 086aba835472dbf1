using System;
using Meldanix.Common.Core.Keywords;
using Meldanix.Types;

namespace Meldanix.Core.Canvas
{
    /// <summary>
    /// Utility methods for <see cref="Meldanix.Common.Core.Keywords.Keyword"/>.
    /// </summary>
    public static class KeywordUtility
    {
        /// <summary>
        /// Returns a keyword built from a keyword element.
        /// </summary>
        /// <param name="session">The unity session being utilized by the Canvas server.</param>
        /// <param name="kwdElem">The keyword element to extract the Keyword type id and value from.</param>
        /// <param name = "isLocalized">Is the keyword element value localized?</param>
        /// <returns>A keyword built from the Keyword Element</returns>
        public static Meldanix.Common.Core.Keywords.Keyword GetKeywordFromElement(Session session, Element kwdElem, bool isLocalized = false)
        {
            // The element must carry "ID" and "Value". A missing or non-numeric ID makes
            // Convert.ToInt64 throw, or Convert turns a null into 0.
            var kwdTypeId = Convert.ToInt64(kwdElem["ID"]);
            var kwdValue = Convert.ToString(kwdElem["Value"]);
            var kwdType = KeywordType.FromID(session.DataSourceName, kwdTypeId);
            var kwd = KeywordType.CreateKeyword(session, kwdType);
            // A localized value is only tried, so a value that does not parse may leave the
            // keyword unset without any error. A normalized value is set directly.
            if (isLocalized)
            {
                kwd.TrySetLocalizedString(kwdValue);
            }
            else
            {
                kwd.SetNormalizedString(kwdValue);
            }

            // Only currency keywords read "CurrencyFormat", and they must carry it.
            if (kwd.DataType == Meldanix.Keywords.KeywordDataType.Currency)
            {
                var currencyId = Convert.ToInt64(kwdElem["CurrencyFormat"]);
                kwd.CurrencyFormat = (Meldanix.Common.Core.CurrencyFormat)session.CurrencyFormatProvider.GetCurrencyFormatByID(currencyId);
            }
            return kwd;
        }
    }
}
