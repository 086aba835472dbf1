/*
 * Row-shaped data for a tenant: its customer, install, environment, database location and a parent
 * tenant number, held as longs and strings.
 */
using System;

namespace Meldanix.Core.AdvancedAdmin.Common.Interfaces
{
    public interface ITenant : IAdminOperation
    {
        long aatenantnum { get; set; }
        long aacustomernum { get; set; }
        string installid { get; set; }
        string tenantname { get; set; }
        long systemtype { get; set; }
        /// <summary>
        /// Stores an EnvironmentType as long, so (EnvironmentType)8 reads back as Staging and 0 as
        /// Unknown.
        /// </summary>
        long environmenttype { get; set; }
        long dbprovidertype { get; set; }
        string dbproviderversion { get; set; }
        long dbhostnum { get; set; }
        string dbinstancename { get; set; }
        string dbdatabasename { get; set; }
        long dbport { get; set; }
        string dbversion { get; set; }
        DateTime firstdeployed { get; set; }
        DateTime effectivefrom { get; set; }
        /// <summary>
        /// Has the same type as aatenantnum, so it can hold another tenant's number.
        /// </summary>
        long parenttenantnum { get; set; }
        long flags { get; set; }
    }
}
