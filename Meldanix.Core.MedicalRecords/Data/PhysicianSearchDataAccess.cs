/*
 * Looks up physicians in physicianinfo with static-query where and order clauses. Search matches
 * one full-name column and sorts by it. SearchByName combines optional first-name, last-name and
 * specialty filters and sorts by last name, then first name. Both always add a filter requiring
 * USERNUM greater than 0. A name value that HasWildcard flags is compared with Like, otherwise
 * with Equal. The session-based constructor stores the session so that OnSessionAttach can place
 * it on the session state.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
namespace Meldanix.Core.MedicalRecords.Data;

using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

/// <summary>
/// Item Type Data Access search methods for Physician objects.
/// </summary>
internal class PhysicianSearchDataAccess
    : DataAccessBase
{
    /// <summary>
    /// Stays null when the datasource-name constructor is used, and OnSessionAttach then leaves the
    /// session state unchanged.
    /// </summary>
    private Session _session;

    /// <summary>
    /// Initializes a new instance of the PhysicianSearchDataAccess class.
    /// (Needed for Aspect Instrumentation to work properly.)
    /// </summary>
    /// <param name="datasourceName">The name of the target datasource as specified in the sql.xml file</param>
    internal PhysicianSearchDataAccess(string datasourceName)
        : base(datasourceName)
    {
    }

    /// <summary>
    /// Takes the datasource name from the session and keeps the session itself for OnSessionAttach.
    /// </summary>
    internal PhysicianSearchDataAccess(Session session)
        : base(session.DataSourceName)
    {
        _session = session;
    }

    /// <summary>
    /// Performs the search
    /// </summary>
    /// <param name="properties">The physician search properties</param>
    /// <returns>The list of physicians</returns>
    [Obsolete("Do not use. Use SearchByName")]
    internal PhysicianList Search(PhysicianSearchProperties properties)
    {
        var files = new PhysicianList();
        // getNameWhereClause returns an empty clause rather than null when Name is empty, so it is
        // added to without a check. With no name, only the specialty and USERNUM filters apply.
        WhereClause filter = getNameWhereClause(properties);
        WhereClause specialtyFilter = getSpecialtyWhereClause(properties);

        if (specialtyFilter != null)
        {
            filter.Add(specialtyFilter);
        }

        filter.Add(getValidUserWhereClause());

        OrderClause orderByClause = getNameOrderClause();
        return this.NewDataOperation().SelectList<PhysicianList>(filter, orderByClause);
    }

    /// <summary>
    /// Each helper here returns null when its field is empty, hence the checks. If all three are
    /// empty, the only filter left is USERNUM greater than 0, which matches every valid physician.
    /// </summary>
    internal PhysicianList SearchByName(PhysicianSearchProperties properties)
    {
        var files = new PhysicianList();
        var filter = new WhereClause();

        WhereClause firstNameFilter = getFirstNameWhereClause(properties);
        if (firstNameFilter != null)
        {
            filter.Add(firstNameFilter);
        }

        WhereClause lastNameFilter = getLastNameWhereClause(properties);
        if (lastNameFilter != null)
        {
            filter.Add(lastNameFilter);
        }

        WhereClause specialtyFilter = getSpecialtyWhereClause(properties);
        if (specialtyFilter != null)
        {
            filter.Add(specialtyFilter);
        }

        filter.Add(getValidUserWhereClause());

        OrderClause orderByClause = getLastNameFirstNameOrderClause();
        return this.NewDataOperation().SelectList<PhysicianList>(filter, orderByClause);
    }

    private static WhereClause getNameWhereClause(PhysicianSearchProperties properties)
    {
        var filter = new WhereClause();

        if (!string.IsNullOrEmpty(properties.Name))
        {
            // A value that HasWildcard flags becomes a LIKE pattern; any other value must match
            // the full name exactly.
            if (AbstractSearchProperties.HasWildcard(properties.Name))
            {
                filter.Add(physicianinfo.Columns.FULLPHYSNAME, properties.Name, Operator.Like);
            }
            else
            {
                filter.Add(physicianinfo.Columns.FULLPHYSNAME, properties.Name, Operator.Equal);
            }
        }

        return filter;
    }

    /// <summary>
    /// Returns null, not an empty clause, when FirstName is null or empty, so callers add nothing.
    /// </summary>
    private static WhereClause getFirstNameWhereClause(PhysicianSearchProperties properties)
    {
        WhereClause whereClause = null;
        if (!StringUtils.IsNullOrEmpty(properties.FirstName))
        {
            whereClause = new WhereClause();
            if (AbstractSearchProperties.HasWildcard(properties.FirstName))
            {
                whereClause.Add(physicianinfo.Columns.FIRSTNAME, properties.FirstName, Operator.Like);
            }
            else
            {
                whereClause.Add(physicianinfo.Columns.FIRSTNAME, properties.FirstName, Operator.Equal);
            }
        }

        return whereClause;
    }

    private static WhereClause getLastNameWhereClause(PhysicianSearchProperties properties)
    {
        WhereClause whereClause = null;
        if (!StringUtils.IsNullOrEmpty(properties.LastName))
        {
            whereClause = new WhereClause();
            if (AbstractSearchProperties.HasWildcard(properties.LastName))
            {
                whereClause.Add(physicianinfo.Columns.LASTNAME, properties.LastName, Operator.Like);
            }
            else
            {
                whereClause.Add(physicianinfo.Columns.LASTNAME, properties.LastName, Operator.Equal);
            }
        }

        return whereClause;
    }

    private static WhereClause getValidUserWhereClause()
    {
        var filter = new WhereClause();

        // Excludes physician rows whose USERNUM is 0 or negative.
        filter.Add(physicianinfo.Columns.USERNUM, 0, Operator.GreaterThan);

        return filter;
    }

    private static OrderClause getNameOrderClause()
    {
        var orderByClause = new OrderClause();

        orderByClause.Add(physicianinfo.Columns.FULLPHYSNAME);

        return orderByClause;
    }

    private static OrderClause getLastNameFirstNameOrderClause()
    {
        var orderByClause = new OrderClause();

        orderByClause.Add(physicianinfo.Columns.LASTNAME);
        orderByClause.Add(physicianinfo.Columns.FIRSTNAME);

        return orderByClause;
    }

    private static WhereClause getSpecialtyWhereClause(PhysicianSearchProperties properties)
    {
        WhereClause filter = null;

        if (properties.SpecialtyID.HasValue)
        {
            filter = new WhereClause();
            // Added only when SpecialtyID has a value; the specialty must then match exactly.
            filter.Add(physicianinfo.Columns.PROVSPECIALTYNUM, properties.SpecialtyID.Value, Connector.And);
        }

        return filter;
    }

    /// <summary>
    /// Copies the stored session onto the state object only when one was supplied through the
    /// session constructor.
    /// </summary>
    protected internal override void OnSessionAttach(ISessionState obj)
    {
        if (_session is not null)
        {
            obj.SessionObject = _session;
        }
    }
}
