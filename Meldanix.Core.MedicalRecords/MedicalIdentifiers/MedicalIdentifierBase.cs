using System;
using Meldanix.Common.Core.Keywords;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Data;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Interfaces;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Services;

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers
{
    /// <summary>
    /// The base class that should be used to implement the medical identifier on multiple layers of the 
    /// viewer.
    /// </summary>
    internal abstract class MedicalIdentifierBase<TableContainer, PrimaryTable>
        where TableContainer : DataObjectContainer<PrimaryTable>, IMedicalIdentifier, new()
        where PrimaryTable : DataObject, new()
    {
        #region FromID

        /// <summary>
        /// Creates a <see cref="TableContainer"/> from the <see cref="TableContainer.Identifier"/>.
        /// </summary>
        public static TableContainer FromID(Session session, long id)
        {
            return FromID<PrimaryTable>(session, id);
        }

        /// <summary>
        /// Creates a <see cref="TableContainer"/> from the <see cref="TableContainer.Identifier"/>.
        /// This overload specifies a different table to perform the lookup on.
        /// </summary>
        /// <typeparam name="TLookupTable">The <see cref="DataObject"/> that will perform the lookup</typeparam>
        public static TableContainer FromID<TLookupTable>(Session session, long id)
            where TLookupTable : DataObject, new()
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(session, nameof(session));

            // Ids of zero or below are treated as not found rather than as an error, unlike the
            // list overload, which rejects them.
            if (id <= 0)
            {
                return default(TableContainer);
            }

            TableContainer result = null;

            var the = FromIDList<DataObjectList<TableContainer>, TLookupTable>(session, id.AsEnumerable<long>());

            // Only an exact single match is returned; zero or several matches give null.
            if (the.Count == 1)
            {
                result = the.ToList()[0];
            }

            return result;
        }

        public static TList FromID<TList, TLookupTable>(Session session, long id)
            where TList : DataObjectList<TableContainer>, new()
            where TLookupTable : DataObject, new()
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(session, nameof(session));
            // The list form rejects non-positive ids outright, whereas the single form returns
            // null for them.
            Meldanix.Common.Guard.VerifyArgumentGreaterThanZero(id, nameof(id));
            return FromIDList<TList, TLookupTable>(session, id.AsEnumerable<long>());
        }

        /// <summary>
        /// Creates a <see cref="TableContainer"/> from the <see cref="TableContainer.Identifier"/>.
        /// This overload specifies a lookup value against the ID that the <see cref="TableContainer"/>
        /// is being created from.
        /// </summary>
        /// <param name="primaryID">The primary identifier used to lookup an object (e.g. Chart Number)</param>
        /// <param name="assigningAuthority">Constraints the lookup to a specific assigning authority</param>
        public static TableContainer FromID(Session session, string primaryID, string assigningAuthority)
        {
            return FromID(session, primaryID, assigningAuthority, new QueryTokenList());
        }

        /// <summary>
        /// Creates a <see cref="TableContainer"/> from the <see cref="TableContainer.Identifier"/>.
        /// This overload specifies a lookup value against the ID that the <see cref="TableContainer"/>
        /// is being created from.
        /// </summary>
        /// <param name="primaryID">The primary identifier used to lookup an object (e.g. Chart Number)</param>
        /// <param name="assigningAuthority">Constraints the lookup to a specific assigning authority</param>
        /// <param name="queryTokens">Constrains the lookup to a specific site type (e.g. works with MRMS specific charts)</param>
        public static TableContainer FromID(
            Session session,
            string primaryID,
            string assigningAuthority,
            QueryTokenList queryTokens)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(session, nameof(session));
            Meldanix.Common.Guard.StringIsNotNullOrWhitespace(primaryID, nameof(primaryID));
            Meldanix.Common.Guard.VerifyArgumentNotNull(queryTokens, nameof(queryTokens));

            // A throwaway instance is created only to read which metadata type identifies this
            // container.
            IMedicalIdentifier me = (IMedicalIdentifier)new TableContainer();

            // If this type of identifier should be looked up with an assigning authority
            // and one isn't provided return an empty list since it is trivial to return
            // everything that matches the chart number.
            if (ChartMetaData.GetChartMetaData(session.DataSourceName)[me.PrimaryIdentifierMetaDataType].UsesAssigningAuthority
                && string.IsNullOrWhiteSpace(assigningAuthority))
            {
                return default(TableContainer);
            }

            var dataAccess = new MedicalLookupDataAccess<TableContainer, PrimaryTable>(session);
            return dataAccess.GetTableContainerFromPrimaryIdentifiers(primaryID, assigningAuthority, queryTokens);
        }

        /// <summary>
        /// Returns a list of <see cref="TableContainer"/> objects that match the given ID
        /// </summary>
        public static IEnumerable<TableContainer> FromID(Session session, string primaryID)
        {
            return FromID<DataObjectList<TableContainer>>(session, primaryID);
        }

        /// <summary>
        /// Returns a list of <see cref="TableContainer"/> objects that match the given ID
        /// </summary>
        public static TList FromID<TList>(Session session, string primaryID)
            where TList : DataObjectList<TableContainer>, new()
        {
            return FromID<TList, TableContainer>(session, primaryID);
        }

        /// <summary>
        /// Returns a list of <see cref="TableContainer"/> objects that match the given ID
        /// This overload allows for a different lookup table to be used.
        /// </summary>
        public static TList FromID<TList, TLookupContainer>(
            Session session,
            string primaryID)
            where TList : DataObjectList<TableContainer>, new()
            where TLookupContainer : IMedicalIdentifier, new()
        {
            return FromID<TList, TLookupContainer>(session, primaryID, new QueryTokenList());
        }

        /// <summary>
        /// Returns a list of <see cref="TableContainer"/> objects that match the given ID
        /// </summary>
        public static TList FromID<TList, TLookupContainer>(
            Session session,
            string primaryID,
            QueryTokenList queryTokens)
            where TList : DataObjectList<TableContainer>, new()
            where TLookupContainer : IMedicalIdentifier, new()
        {
            // Passes true for allowEmptyAssigningAuthority, so these overloads never apply the
            // authority requirement.
            return FromID<TList, TLookupContainer, PrimaryTable>(session, primaryID, string.Empty, true, queryTokens);
        }

        /// <summary>
        /// Returns a list of <see cref="TableContainer"/> objects that match the given ID and Assigning Authority
        /// </summary>
        public static TList FromID<TList, TLookupContainer>(
            Session session,
            string primaryID,
            string assigningAuthority)
            where TList : DataObjectList<TableContainer>, new()
            where TLookupContainer : IMedicalIdentifier, new()
        {
            return FromID<TList, TLookupContainer, PrimaryTable>(session, primaryID, assigningAuthority);
        }

        /// <summary>
        /// Returns a list of <see cref="TableContainer"/> objects that match the given ID and Assigning Authority
        /// </summary>
        public static TList FromID<TList, TLookupContainer>(
            Session session,
            string primaryID,
            string assigningAuthority,
            QueryTokenList queryTokens)
            where TList : DataObjectList<TableContainer>, new()
            where TLookupContainer : IMedicalIdentifier, new()
        {
            return FromID<TList, TLookupContainer, PrimaryTable>(
                session, primaryID, assigningAuthority, queryTokens);
        }

        public static TList FromID<TList, TLookupContainer, TLookupTable>(
            Session session,
            string primaryID,
            string assigningAuthority)
             where TList : DataObjectList<TableContainer>, new()
            where TLookupContainer : IMedicalIdentifier, new()
            where TLookupTable : DataObject, new()
        {
            return FromID<TList, TLookupContainer, TLookupTable>(session, primaryID, assigningAuthority, new QueryTokenList());
        }

        public static TList FromID<TList, TLookupContainer, TLookupTable>(
            Session session,
            string primaryID,
            string assigningAuthority,
            QueryTokenList queryTokens)
            where TList : DataObjectList<TableContainer>, new()
            where TLookupContainer : IMedicalIdentifier, new()
            where TLookupTable : DataObject, new()
        {
            // Passes false, so the configured authority requirement is enforced.
            return FromID<TList, TLookupContainer, TLookupTable>(session, primaryID, assigningAuthority, false, queryTokens);
        }

        #endregion

        #region FromDocument

        /// <summary>
        /// Creates a <see cref="TableContainer"/> by reading specific keywords on the given document.
        /// </summary>
        public static TableContainer FromDocument(Session session, Document document)
        {
            var query = FromDocument<DataObjectList<TableContainer>>(session, document);
            var result = default(TableContainer);

            // FromKeywords can return an empty list, never null, but anything other than exactly
            // one match yields null.
            if (query != null && query.Count == 1)
            {
                result = query.ToList()[0];
            }

            return result;
        }

        public static TList FromDocument<TList>(Session session, Document document)
            where TList : DataObjectList<TableContainer>, new()
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(session, nameof(session));
            Meldanix.Common.Guard.VerifyArgumentNotNull(document, nameof(document));

            // Passes true to DocumentKeywords; the chart identifier is read from those keywords.
            return FromKeywords<TList>(session, document.DocumentKeywords(true));
        }

        #endregion

        #region FromKeyword

        /// <summary>
        /// Creates a <see cref="TableContainer"/> by reading specific keywords on the given keyword list.
        /// </summary>
        public static TableContainer FromKeywords(Session session, KeywordList keywords)
        {
            var query = FromKeywords<DataObjectList<TableContainer>>(session, keywords);
            var result = default(TableContainer);

            if (query != null && query.Count == 1)
            {
                result = query.ToList()[0];
            }

            return result;
        }

        public static TList FromKeywords<TList>(Session session, KeywordList keywords)
            where TList : DataObjectList<TableContainer>, new()
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(session, nameof(session));
            Meldanix.Common.Guard.VerifyArgumentNotNull(keywords, nameof(keywords));

            var result = new TList();
            IMedicalIdentifier me = (IMedicalIdentifier)new TableContainer();
            string currentValue;

            // Get the type of identifier this object is configured to use and retrieve the value
            if (!keywords.TryGetChartMetaData(
                session,
                me.PrimaryIdentifierMetaDataType,
                out currentValue) || string.IsNullOrWhiteSpace(currentValue))
            {
                // A missing or blank identifier keyword gives an empty list, not an error.
                return result;
            }

            ChartMetaData identifierMetaData =
                ChartMetaData.GetChartMetaData(session.DataSourceName)[me.PrimaryIdentifierMetaDataType];

            if (identifierMetaData == null)
            {
                return result;
            }

            // When an authority is required but no authority keyword is found, the result stays
            // empty instead of searching by number alone.
            if (identifierMetaData.UsesAssigningAuthority)
            {
                string assigningAuthority;

                if (keywords.TryGetChartMetaDataAssigningAuthority(
                    session,
                    me.PrimaryIdentifierMetaDataType,
                    out assigningAuthority))
                {
                    result = FromID<TList, TableContainer>(session, currentValue, assigningAuthority);
                }
            }
            else
            {
                // Without an authority requirement, every record matching the number is returned.
                result = FromID<TList>(session, currentValue);
            }

            return result;
        }
        #endregion

        public static TList FromIDList<TList>(Session session, IEnumerable<long> idList)
            where TList : DataObjectList<TableContainer>, new()
        {
            return FromIDList<TList, PrimaryTable>(session, idList);
        }

        public static TList FromIDList<TList, TLookupTable>(Session session, IEnumerable<long> idList)
            where TList : DataObjectList<TableContainer>, new()
            where TLookupTable : DataObject, new()
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(session, nameof(session));
            Meldanix.Common.Guard.VerifyArgumentNotNull(idList, nameof(idList));

            var dataAccess = new MedicalLookupDataAccess<TableContainer, PrimaryTable>(session);
            return dataAccess.GetListFromIDList<TList, TLookupTable>(idList.ToList());
        }

        /// <summary>
        /// All string lookups end here; the configured requirement is applied only when the caller
        /// has not already allowed an empty authority.
        /// </summary>
        private static TList FromID<TList, TLookupContainer, TLookupTable>(
                    Session session,
                    string primaryID,
                    string assigningAuthority,
                    bool allowEmptyAssigningAuthority,
                    QueryTokenList queryTokens)
            where TList : DataObjectList<TableContainer>, new()
            where TLookupContainer : IMedicalIdentifier, new()
            where TLookupTable : DataObject, new()
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(session, nameof(session));
            Meldanix.Common.Guard.StringIsNotNullOrWhitespace(primaryID, nameof(primaryID));

            IMedicalIdentifier me = (IMedicalIdentifier)new TLookupContainer();
            // The metadata type comes from TLookupContainer, which may differ from TableContainer,
            // so the authority rule follows the lookup type.
            ChartMetaData md = ChartMetaData.GetChartMetaData(session.DataSourceName)[me.PrimaryIdentifierMetaDataType];

            if (!allowEmptyAssigningAuthority && md.UsesAssigningAuthority)
            {
                // If this type of identifier should be looked up with an assigning authority
                // and one isn't provided return an empty list since it is trivial to return
                // everything that matches the chart number.
                if (string.IsNullOrWhiteSpace(assigningAuthority))
                {
                    // An empty list, not null, so callers can count the result safely.
                    return new TList();
                }

            }
            else
            {
                // Otherwise the lookup may be done without an assigning authority.
                allowEmptyAssigningAuthority = true;
            }

            var dataAccess = new MedicalLookupDataAccess<TableContainer, PrimaryTable>(session);
            return dataAccess.GetListFromPrimaryIdentifier<TList, TLookupContainer, TLookupTable>(
                primaryID,
                assigningAuthority,
                allowEmptyAssigningAuthority,
                queryTokens);
        }
    }
}
