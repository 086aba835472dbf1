/*
 * Builds the filter constraints that limit a filter's query to what the session user's security
 * attributes allow. GetConstraints matches every class security attribute against every user
 * security attribute. Matching grants become Equal, IsNull or IN constraints, and matching
 * exclusion attributes are set aside. The grants are then wrapped in grouping flags, and the
 * exclusions are handed to addInExclusionConstraints, which appends NotEqual, IsNotNull or NOT IN
 * constraints. A "*" data value stands for every value. The IsOriginalSecurityAttributeBehavior
 * flag is read once from a system property and cached; it changes which rights count as a grant.
 */
using Meldanix.Common.Core;
using FenteLor;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Meldanix.WorkView.Core;

/// <summary>
/// One instance serves one filter: the base class gets filter.Class, and every constraint built
/// here takes its FilterID from the same filter.
/// </summary>
internal class FilterQuerySecurityAttributeResolver : SecurityAttributeResolver, IFilterQuerySecurityAttributeResolver
{
    #region Private Fields

    private readonly IDataObjectHelper _dataObjectHelper;
    /// <summary>
    /// Compared with the number of IDs in an IN list, so a list of 1001 IDs sets
    /// suppressParameterization and a list of exactly 1000 does not.
    /// </summary>
    private const long MAXPARAMETERIZATIONLIMIT = 1000;

    /// <summary>
    /// Stays null until IsOriginalSecurityAttributeBehavior is first read, then holds that answer
    /// for the rest of this instance's life.
    /// </summary>
    private bool? _isOriginalSecurityAttributeBehavior;

    #endregion

    #region Internal Constructors

    internal FilterQuerySecurityAttributeResolver(IDataObjectHelper dataObjectHelper, ISession session, IFilter filter, 
        ISecurityResolverFactory securityResolverFactory, IObjectDataAccess objectDataAccess)
                : base(dataObjectHelper, session, filter.Class, securityResolverFactory, objectDataAccess)
    {
        _dataObjectHelper = dataObjectHelper;
        // Kept for FilterID, Class and ClassID, which every constraint and address conversion
        // below needs.
        Filter = filter;
    }

    #endregion

    #region Private Properties

    private ISystemPropertyProvider SystemPropertyProvider => _dataObjectHelper.ProviderAccess.SystemPropertyProvider;

    private IFilter Filter { get; set; }

    #endregion

    #region Public Methods

    /// <summary>
    /// Returns null, not an empty list, on the early exit, so callers must check for null.
    /// suppressParameterization becomes true once any IN list is longer than
    /// MAXPARAMETERIZATIONLIMIT.
    /// </summary>
    public ICoreObjectList<IFilterConstraint> GetConstraints(out bool suppressParameterization)
    {
        suppressParameterization = false;
        CoreObjectList<IFilterConstraint> constraints = null;
        var exclusionList = false;
        if (ClassSecurityAttributes.Count == 0 || LegacyWorkView.Session_Authentication_SignedProperties_ServiceLogin(_session))
        {
            return constraints;
        }
        // Exclusions are gathered across all definitions during the main loop and are only turned
        // into constraints after the grant constraints have been finished.
        var exclusionAttributes = new CoreObjectList<IUserSecurityAttribute>();
        constraints = [];
        var foundAll = false;
        // Fetched once and reused for every definition, so the nested loop costs definitions ×
        // attributes comparisons and only one provider call.
        var attrs = UserSecurityAttributeProvider.GetUserSecurityAttributes(_session);
        foreach (var definition in ClassSecurityAttributes)
        {
            foreach (UserSecurityAttribute attribute in attrs)
            {
                var rights = attribute.Rights;

                // Exclusion attributes are checked before foundAll, so they are still collected
                // after a "*" grant. One attribute can be added more than once if several
                // definitions share its token name.
                if (attribute.IsExclusion)
                {
                    if ((rights & AccessRight.TokenAccess) == AccessRight.TokenAccess &&
                        string.Compare(definition.TokenName, attribute.TokenName, true) == 0)
                    {
                        exclusionAttributes.Add(attribute);
                    }
                    continue;
                }

                // After a "*" grant, no further grants are considered for any later definition
                // either.
                if (foundAll)
                {
                    continue;
                }

                // In the original behavior any assigned right counts as a grant. Otherwise the
                // TokenAccess bit must be set.
                if (IsOriginalSecurityAttributeBehavior)
                {
                    if (rights == AccessRight.NotAssigned)
                    {
                        continue;
                    }
                }
                else if ((rights & AccessRight.TokenAccess) != AccessRight.TokenAccess)
                {
                    continue;
                }

                if (string.Compare(definition.TokenName, attribute.TokenName, true) != 0)
                {
                    continue;
                }
                var dataValue = GetDataValue(attribute);
                // The case-insensitive "*" replaces the whole list, which drops constraints
                // already built for earlier definitions. It also resets exclusionList, so
                // exclusions are applied again even if an earlier empty list had suppressed them.
                if (string.Compare(dataValue.Value, "*", true) == 0)
                {
                    constraints = new CoreObjectList<IFilterConstraint>();
                    foundAll = true;
                    exclusionList = false;
                    continue;
                }
                var dataAddress = definition.DataAddress;
                var objList = new CoreObjectList<IObject>();
                var objs = (ICoreObjectList<IObject>)objList;
                // A colon marks an indirect address. The allowed objects are reached from the user
                // identity objects by following associated fields, and a "~#" prefix starts from
                // the base identity object instead.
                if (dataAddress.Contains(":"))
                {
                    var userIdentity = attribute.DataValue.StartsWith("~#") ?
                        GetUserIdentityBaseObject() : GetUserIdentityObjects();

                    // The leading colon is kept. For example "A:B:C" gives ":B:C".
                    var associatedFieldPath = dataAddress.Substring(dataAddress.IndexOf(':'));

                    // Paths with more than one segment are reversed. Trace ":B:C": the segments B
                    // and C build "B:", then "C:B:", which is trimmed and prefixed to give ":C:B".
                    // A single segment such as ":B" has its last colon at 0 and is left unchanged.
                    if (associatedFieldPath.LastIndexOf(':') != 0)
                    {
                        var newIndirectPath = string.Empty;
                        foreach (var field in associatedFieldPath.Substring(1).Split(':'))
                        {
                            newIndirectPath = $"{field}:{newIndirectPath}";
                        }

                        associatedFieldPath = ":" + newIndirectPath.TrimEnd(':');
                    }

                    foreach (var user in userIdentity)
                    {
                        // Objects from every identity are merged into one list without removing
                        // duplicates, so the same ID can appear twice in the IN list.
                        objList.AddRange(GetAssociatedObjects(user, associatedFieldPath));
                    }
                }
                else
                {
                    // Scalar values become a single Equal or IsNull constraint, and the loop
                    // continues without reaching the IN-list code below.
                    if (ValueTypeIsNotList(dataValue.Type))
                    {

                        var constraint = new FilterConstraint(_session.DataSourceName, DataObjectHelper)
                        {
                            FilterID = Filter.ID,
                            DataAddress = WorkViewUtility.ConvertToNumericDottedAddress(_dataObjectHelper.ProviderAccess, _session.DataSourceName, Filter.Class, dataAddress)
                        };
                        if (dataValue.Type == SecurityAttributeDataValue.DataValueType.NullValue)
                        {
                            constraint.Operator = wvOperator.IsNull;
                        }
                        else
                        {
                            constraint.Operator = wvOperator.Equal;
                            constraint.AttributeValue = dataValue.Value;
                        }
                        constraint.ConnectorFlags = wvConnector.AndConnector;
                        constraint.GroupingFlags = wvGrouping.NoParens;
                        constraints.Add(constraint);
                        continue;
                    }
                    // Any other value type is treated as a list, and its objects feed the IN list.
                    objs = dataValue.List;
                }

                // An empty object list yields an IsNull constraint on data address "1". It also
                // sets exclusionList, and that setting lasts unless a later "*" grant resets it.
                if (objs.Count == 0)
                {
                    var constraint = new FilterConstraint(_session.DataSourceName, DataObjectHelper);
                    constraint.FilterID = Filter.ID;
                    constraint.DataAddress = "1";
                    constraint.Operator = wvOperator.IsNull;
                    constraint.AttributeValue = string.Empty;
                    constraint.ConnectorFlags = wvConnector.AndConnector;
                    constraint.GroupingFlags = wvGrouping.NoParens;
                    constraints.Add(constraint);

                    //suppress override of *
                    exclusionList = true;
                }
                else
                {
                    // In this scenario the IN expression in sql has thousands of IDs
                    // resulting in too many parameters or too much SQL
                    // So suppress the paramaterization
                    if (objs.Count > MAXPARAMETERIZATIONLIMIT)
                    {
                        // Once set, the flag stays true for the rest of the call even if later
                        // lists are short.
                        suppressParameterization = true;
                    }

                    var constraint = new FilterConstraint(_session.DataSourceName, DataObjectHelper);
                    constraint.FilterID = Filter.ID;
                    constraint.Operator = wvOperator.In;
                    constraint.ConnectorFlags = wvConnector.AndConnector;
                    constraint.GroupingFlags = wvGrouping.NoParens;
                    // An address that starts with a colon uses data address "1". Otherwise only
                    // the part before the first colon is converted, so "A:B" converts just "A".
                    if (dataAddress.StartsWith(":"))
                    {
                        constraint.DataAddress = "1";
                    }
                    else
                    {
                        var address = dataAddress;
                        if (address.Contains(":"))
                        {
                            address = address.Remove(address.IndexOf(':'));
                        }
                        constraint.DataAddress = WorkViewUtility.ConvertToNumericDottedAddress(_dataObjectHelper.ProviderAccess, _session.DataSourceName, Filter.Class, address);
                    }
                    // Builds the IN value from object IDs. IDs 5 and 9 give "(5,", then "(5,9,",
                    // and finally "(5,9)". The list is known to be non-empty here, so a trailing
                    // comma is always present.
                    var constValue = new StringBuilder("(", 32);
                    foreach (var obj in objs)
                    {
                        constValue.Append(obj.ID)
                            .Append(",");
                    }

                    //remove last comma
                    if (constValue[constValue.Length - 1] == ',')
                    {
                        constValue.Remove(constValue.Length - 1, 1);
                    }

                    constValue.Append(")");

                    constraint.AttributeValue = constValue.ToString();

                    constraints.Add(constraint);
                }
            }
        }

        // The fallback runs only when nothing was produced, there were no exclusions and no "*"
        // grant. After a "*" grant the list is allowed to stay empty.
        if (!exclusionAttributes.Any() && !foundAll && ClassSecurityAttributes.Count > 0 && constraints.Count == 0)
        {
            // We got no results from the above code, and had something here that should have generated
            // a constraint.
            // This might indicate something is wrong. It might also indicate that this user doesn't have
            // one of the necessary Class Security Attributes.
            var constraint = new FilterConstraint(_session.DataSourceName, DataObjectHelper)
            {
                FilterID = Filter.ID,
                DataAddress = "1",
                Operator = wvOperator.IsNull,
                AttributeValue = string.Empty,
                ConnectorFlags = wvConnector.AndConnector,
                GroupingFlags = wvGrouping.NoParens
            };
            constraints.Add(constraint);
        }

        //wrap the constraints in parens
        if (constraints.Count > 1)
        {
            // With exactly one constraint, its NoParens flag is left alone. With two or more, the
            // first opens a group and the last closes it.
            constraints[0].GroupingFlags = wvGrouping.OpenGrouping;
            constraints[constraints.Count - 1].GroupingFlags = wvGrouping.CloseGrouping;
        }

        //remove last And
        if (constraints.Count >= 1)
        {
            // The last grant's And connector is cleared. The exclusion constraints appended
            // afterwards also carry None, and that append is skipped when an empty grant list set
            // exclusionList.
            constraints[constraints.Count - 1].ConnectorFlags = wvConnector.None;
        }

        // process exclusion attributes unless exclusions are explicitly suppressed
        if (!exclusionList && exclusionAttributes.Count > 0)
            addInExclusionConstraints(constraints, exclusionAttributes);

        return constraints;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// True for the two scalar kinds, NullValue and Value. Every other kind is read through
    /// dataValue.List.
    /// </summary>
    private bool ValueTypeIsNotList(SecurityAttributeDataValue.DataValueType valueType)
    {
        return valueType == SecurityAttributeDataValue.DataValueType.NullValue ||
            valueType == SecurityAttributeDataValue.DataValueType.Value;
    }

    /// <summary>
    /// Follows the grant logic with negated operators: IsNotNull, NotEqual and NotIn. Every
    /// constraint added here has connector None and NoParens. An exclusion "*" adds an IsNull
    /// constraint on "1" and returns at once, which skips any remaining exclusions.
    /// </summary>
    private void addInExclusionConstraints(CoreObjectList<IFilterConstraint> constraints,
        ICoreObjectList<IUserSecurityAttribute> exclusionAttributes)
    {
        //For every exclusion security attribute, see if there are class security attributes
        //with the same tokenName
        var attrs = UserSecurityAttributeProvider.GetUserSecurityAttributes(_session);
        foreach (var definition in ClassSecurityAttributes)
        {
            foreach (UserSecurityAttribute attribute in exclusionAttributes)
            {
                if (string.Compare(definition.TokenName, attribute.TokenName, true) != 0)
                {
                    continue;
                }
                var dataValue = GetDataValue(attribute);
                if (string.Compare(dataValue.Value, "*", true) == 0)
                {
                    var constraint = new FilterConstraint(_session.DataSourceName, DataObjectHelper)
                    {
                        FilterID = Filter.ID,
                        DataAddress = "1",
                        Operator = wvOperator.IsNull,
                        AttributeValue = string.Empty,
                        ConnectorFlags = wvConnector.None,
                        GroupingFlags = wvGrouping.NoParens
                    };
                    constraints.Add(constraint);
                    return;
                }
                var dataAddress = definition.DataAddress;
                var objList = new CoreObjectList<IObject>();
                var objs = (ICoreObjectList<IObject>)objList;
                if (dataAddress.Contains(":"))
                {
                    ICoreObjectList<IObject>? userIdentity = null;
                    // With a "~U#" prefix, the parsed data value is used as a user ID and resolved
                    // to one object through GetObjectBySecurityValue. Convert.ToInt64 throws if
                    // that value is not numeric.
                    if (attribute.DataValue.StartsWith("~U#"))
                    {
                        var userID = Convert.ToInt64(dataValue.Value);
                        var user = GetObjectBySecurityValue(Filter.ClassID, userID, dataAddress);
                        userIdentity = new CoreObjectList<IObject> { user };
                    }
                    else
                    {
                        userIdentity = attribute.DataValue.StartsWith("~#") ?
                            GetUserIdentityBaseObject() : GetUserIdentityObjects();
                    }

                    var associatedFieldPath = dataAddress.Substring(dataAddress.IndexOf(':'));

                    if (associatedFieldPath.LastIndexOf(':') != 0)
                    {
                        var newIndirectPath = string.Empty;
                        foreach (var field in associatedFieldPath.Substring(1).Split(':'))
                        {
                            newIndirectPath = $"{field}:{newIndirectPath}";
                        }

                        associatedFieldPath = ":" + newIndirectPath.TrimEnd(':');
                    }

                    foreach (var user in userIdentity)
                    {
                        objList.AddRange(GetAssociatedObjects(user, associatedFieldPath));
                    }
                }
                else
                {
                    // NullValue gives IsNotNull. A plain value gives NotEqual with the value as
                    // the operand.
                    if (ValueTypeIsNotList(dataValue.Type))
                    {
                        var constraint = new FilterConstraint(_session.DataSourceName, DataObjectHelper)
                        {
                            FilterID = Filter.ID,
                            DataAddress = WorkViewUtility.ConvertToNumericDottedAddress(_dataObjectHelper.ProviderAccess, _session.DataSourceName, Filter.Class, dataAddress)
                        };

                        if (dataValue.Type == SecurityAttributeDataValue.DataValueType.NullValue)
                        {
                            constraint.Operator = wvOperator.IsNotNull;
                        }
                        else
                        {
                            constraint.Operator = wvOperator.NotEqual;
                            constraint.AttributeValue = dataValue.Value;
                        }
                        constraint.ConnectorFlags = wvConnector.None;
                        constraint.GroupingFlags = wvGrouping.NoParens;
                        constraints.Add(constraint);
                        continue;
                    }
                    else
                    {
                        objs = dataValue.List;
                    }
                }

                // Addresses and value lists here are built the same way as in the grant path, but
                // the operator is NotIn.
                var innerConstraint = new FilterConstraint(_session.DataSourceName, DataObjectHelper)
                {
                    FilterID = Filter.ID,
                    Operator = wvOperator.NotIn,
                    ConnectorFlags = wvConnector.None,
                    GroupingFlags = wvGrouping.NoParens
                };
                if (dataAddress.StartsWith(":"))
                {
                    innerConstraint.DataAddress = "1";
                }
                else
                {
                    var address = dataAddress;
                    if (address.Contains(":"))
                    {
                        address = address.Remove(address.IndexOf(':'));
                    }

                    innerConstraint.DataAddress =
                        WorkViewUtility.ConvertToNumericDottedAddress(_dataObjectHelper.ProviderAccess, _session.DataSourceName, Filter.Class, address);
                }
                // Here the list can be empty. Its last character is then "(" rather than a comma,
                // nothing is removed, and the value becomes "()".
                var constValue = new StringBuilder("(", 32);
                foreach (var obj in objs)
                {
                    constValue.Append(obj.ID)
                        .Append(",");
                }

                //remove last comma
                if (constValue[constValue.Length - 1] == ',')
                {
                    constValue.Remove(constValue.Length - 1, 1);
                }

                constValue.Append(")");

                innerConstraint.AttributeValue = constValue.ToString();

                constraints.Add(innerConstraint);
            }
        }
    }

    #endregion

    /// <summary>
    /// Looks up the "OrigSecAttrFilterBehavior" system property for the session's data source. A
    /// nonzero number means true, and a missing property means false. If Convert.ToInt64 throws,
    /// the field stays null and the next read tries again.
    /// </summary>
    private bool IsOriginalSecurityAttributeBehavior
    {
        get
        {
            if (!_isOriginalSecurityAttributeBehavior.HasValue)
            {
                var sys = SystemPropertyProvider.GetSystemProperties(_session.DataSourceName).Find("OrigSecAttrFilterBehavior");
                if (sys != null)
                {
                    var value = Convert.ToInt64(sys.Value);
                    _isOriginalSecurityAttributeBehavior = value != 0;
                }
                else
                {
                    _isOriginalSecurityAttributeBehavior = false;
                }
            }
            return _isOriginalSecurityAttributeBehavior.Value;
        }
    }
}
