/*
 * Exposes currency formats as elements of the "currencyFormat" collection, either one format
 * picked by ID or every format the session's provider returns. The ID overload turns the ID into a
 * format object and hands it to the object overload, which builds the list. The "none" and empty
 * context types skip the lookup and pass null, so the object overload enumerates all formats.
 * Context types are matched after ToLowerInvariant, so "currencyFormat" in the ContextTypes array
 * meets the case "currencyformat".
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Public;
using FenteLor;

namespace Meldanix.Core.Compatibility
{
    internal class CurrencyFormatElementProvider : ElementProvider
    {
        #region Constants

        /// <summary>
        /// Static arrays are returned by reference from the properties below and shared by every
        /// instance.
        /// </summary>
        private static string[] _collections = new string[] { "currencyFormat" };
        private static string[] _contexts = new string[] { "currencyFormat", GlobalConstants.ContextNone };

        #endregion // Constants

        #region Protected Methods

        internal override string[] CollectionTypes
        {
            get { return _collections; }
        }

        internal override string[] ContextTypes
        {
            get { return _contexts; }
        }

        internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, long contextID, ElementProviderProperties properties)
        {
            // contextType must not be null, because ToLowerInvariant is called on it directly.
            switch (contextType.ToLowerInvariant())
            {
                case "currencyformat":
                    CurrencyFormat currencyFormat = (CurrencyFormat)session.CurrencyFormatProvider.GetCurrencyFormats().Find(contextID);
                    return GetElements<Telement, TelementList>(session, contextType, currencyFormat, properties);

                case "none":
                case "":
                    return GetElements<Telement, TelementList>(session, contextType, null, properties);

                default:
                    break;
            }

            // Unrecognized context types yield an empty list named "CurrencyFormat" without
            // touching the provider.
            return ElementProvider.MakeList<TelementList>(session, "CurrencyFormat");
        }

        internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, object context, ElementProviderProperties properties)
        {
            var list = ElementProvider.MakeList<TelementList>(session, "CurrencyFormat");

            // Context types not handled here fall through and return the empty list.
            switch (contextType.ToLowerInvariant())
            {
                case "currencyformat":
                    {
                        // The ID overload passes null for an unknown ID; that gives an empty list.
                        CurrencyFormat currencyFormat = context as CurrencyFormat;
                        if (currencyFormat != null)
                        {
                            ElementProviderUtility<Telement, TelementList>.CreateElement(session, currencyFormat, list);
                        }
                    }
                    break;

                case "none":
                case "":
                    // Each format is cast from the interface to CurrencyFormat before
                    // CreateElement, giving one element per format in the order the provider
                    // yields them.
                    foreach (ICurrencyFormat currencyFormat in session.CurrencyFormatProvider.GetCurrencyFormats())
                    {
                        ElementProviderUtility<Telement, TelementList>.CreateElement(session, (CurrencyFormat)currencyFormat, list);
                    }
                    break;

                default:
                    break;
            }

            return list;
        }

        #endregion // Protected Methods
    }
}
