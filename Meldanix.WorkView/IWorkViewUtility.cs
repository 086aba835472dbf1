/*
 * WorkView helpers, each taking the session, data source name or object it works against: macro
 * string resolution, a user's rights on an object, dotted-address conversion, default attribute
 * values and relations, filter creation and filter SQL, user and group lookup, display values and
 * parsing of ID lists.
 */
using System.Collections.Generic;
using Meldanix.Keywords;
using Meldanix.Workflow;
using Microsoft.Extensions.Logging;
using Meldanix.WorkView.Data;
using FenteLor;
using Meldanix.Data.Legacy;
using Meldanix.Data;

namespace Meldanix.WorkView
{
    public partial interface IWorkViewUtility
    {
        long DetermineCatalogIDFromFilter(IFilter filter, IApplication appFromServerContext);
        /// <summary>
        /// Resolves a macro string against an object here, or against the session alone in the next
        /// overload; forceMasking defaults to false in both.
        /// </summary>
        string ResolveStringValue(IObject wvObject, string macroString, bool forceMasking = false);
        string ResolveStringValue(ISession session, string value, bool forceMasking = false);
        /// <summary>
        /// Resolves against attribute values still pending rather than ones already saved.
        /// </summary>
        string ResolveStringValueFromUncommittedAttributeValues(ISession session, string macroString, IAttributeValueList pendingAttributeValues);
        AccessRight GetUsersObjectRights(ISession session, IClass wvClass, IObject wvObject);
        AccessRight GetUsersObjectRights(ISession session, IClass wvClass, IObject wvObject, IObject parentObject);
        /// <summary>
        /// With three arguments a call binds to the three-parameter overload and with four to the
        /// four-parameter one, since C# prefers a candidate that fills no optional parameter from
        /// its default; reaching this one takes five arguments or fromAppCloning named.
        /// </summary>
        AccessRight GetUsersObjectRights(ISession session, IClass wvClass, IObject wvObject, IObject parentObject = null, bool fromAppCloning = false);
        string ConvertToNamedDottedAddress(string dataSourceName, string dottedAddress);
        IAttributeValue CreateDefaultAttributeValue(ISession session, IObjectDataAccess ObjectDataAccess, IAttribute attribute, IAttributeValueList pendingAttributeValues);
        long ResolveDefaultRelation(ISession session, IObjectDataAccess ObjectDataAccess, IAttribute attribute, string relatedValue, int bracketIdx);
        bool ShouldOverrideTruncate(ISession session, long filterId, bool isInlineEdit, ICoreObjectList<IViewItemFilterColumn> editableFilterColumns = null);
        List<long> StringToIDList(string source, char separator = ',');
        bool HasRightsToDirectory(string path);
        string NumericDottedAddressToNamedDottedAddressFromDataBase(string dataSourceName, long classID, string dottedAddress);
        IFilter CreateFilter(ISession session, rmfilter filterDbObject, rmfilterviewattribute[] filterViewAttributeList, rmfiltersort[] filterSortList, rmfilterconstraint[] filterConstraintList, rmfilterentryattribute[] filterEntryAttributeList);
        /// <summary>
        /// Both GetFilterSQLByID overloads include the ORDER BY clause by default and leave
        /// formatForHumans and includeActiveStatus off; their last flags differ: this one is
        /// forAutofill, the IFilter overload has bypassSecurityAttributes and also needs a
        /// DataOperation.
        /// </summary>
        string GetFilterSQLByID(ISession session, long filterID, bool includeOrderByClause = true, bool formatForHumans = false, bool includeActiveStatus = false, bool forAutofill = false);
        string GetFilterSQLByID(ISession session, IFilter filter, DataOperation dop, bool includeOrderByClause = true, bool formatForHumans = false, bool includeActiveStatus = false, bool bypassSecurityAttributes = false);
        IUser UserFromName(string dataSourceName, string userName, UserType userType);
        IUserGroup GetUserGroupFromName(string dataSourceName, string name);
        string CreateDBAggregateProductString(string columnName, DatabaseProvider dbProvider, string returnAsAlias = null);
        AttributeType GetLastAttributeTypeForDottedAddress(string datasourceName, IClass wvClass, string dottedAddress);
        /// <summary>
        /// The result is typed object, so callers cast it by the AttributeType they passed;
        /// currencyAsDecimal defaults to false.
        /// </summary>
        object GetDefaultValueForDataType(AttributeType dataType, bool currencyAsDecimal = false);
        ICoreObjectList<IKeywordRecord> GetKeywordRecordsForGroup(IEnumerable<IKeywordRecord> keywordRecords, long groupID);
        bool IsTextIDColumn(string columnName);
        bool IsUniqueIndexable(IAttribute attribute);
        ILogger GetLogger();
        string GetDisplayValue(string dataSourceName, string dottedAddress, object rawValue);
        string GetDisplayValue(IAttribute attribute, object rawValue);

        /// <summary>
        /// Unlike StringToIDList, takes includeFailedParses, which sets how entries that fail to
        /// parse are treated, and returns an IEnumerable rather than a List; the separator defaults
        /// to a comma in both.
        /// </summary>
        IEnumerable<long> StringToIDs(string source, bool includeFailedParses, char separator = ',');
    }
}
