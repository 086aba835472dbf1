/*
 * Helpers for custom queries. GetCustomQueryProperties loads the query property list once into the
 * session cache and reuses it after that. TryGetTranslatedTokenValue uses that list to find a
 * localized text for a token.
 */
using System;

using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Types;
using FenteLor;
using Meldanix.Security;
using Meldanix.Common;
using Meldanix.Configuration;
using Meldanix.Core.Data;

namespace Meldanix.Core
{
	/// <summary>
    /// This class contains many utilities and helper methods for dealing
    /// with domain custom queries.
	/// </summary>
	public static class CustomQueryUtility
	{
        internal static QueryPropertyList GetCustomQueryProperties(Session Session)
        {
            QueryPropertyList Properties;
            // On the first call for a session, the list is loaded through the data access created
            // for the session's data source and stored under CacheKey.CustomQueryProperties. Later
            // calls return the cached list.
            if (!Session.Cache.TryGetItem<QueryPropertyList>(CacheKey.CustomQueryProperties, out Properties))
            {
                ICustomQueryDataAccess CqData = CustomQueryDataAccessRegistry.Instance.GetService().Create(Session.DataSourceName);
                Properties = CqData.GetQueryProperties();
                Session.Cache.AddItem(CacheKey.CustomQueryProperties, Properties);
            }
            return Properties;
        }

        public static bool TryGetTranslatedTokenValue(Session Session, CustomQueryToken Token, out String TranslatedValue)
        {
            QueryPropertyList CQProperties = CustomQueryUtility.GetCustomQueryProperties(Session);
            TranslatedValue = String.Empty;
            long ObjectID = Token.ID;
            long SubType;
            long SubID;
            LocalizedConfigItem ExtraInfo;
            // Keyword tokens use sub type 1 and must hold a parseable number in Field1. Other
            // tokens use sub type 2: their Field1 and Field2 table and column names are matched
            // against the property list, and the matching property's ID becomes the sub ID. A
            // failed parse or a failed match returns false.
            if (Token.IsKeyword())
            {
                SubType = 1;
                if (!long.TryParse(Token.Field1, out SubID)) return false;
            }
            else
            {
                SubType = 2;
                String Table = Token.Field1;
                String Column = Token.Field2;
                QueryProperty Property;
                if (!CQProperties.TryFindByTableNameAndColumnName(Table, Column, out Property)) return false;
                SubID = Property.ID;
            }
            // The lookup is keyed by the token's cqnum, the sub type and the sub ID. A missing
            // item or an empty translated text returns false, with TranslatedValue left as
            // String.Empty.
            ExtraInfo = LocalizedConfigItem.GetLocalizedExtraInfo(Session.DataSourceName, ConfigurationItemType.CQToken, ObjectID, SubType, SubID);
            if (ExtraInfo != null && StringUtils.IsNotNullOrEmpty(ExtraInfo.TranslatedValue))
            {
                TranslatedValue = ExtraInfo.TranslatedValue;
                return true;
            }
            return false;
        }
	}
}
