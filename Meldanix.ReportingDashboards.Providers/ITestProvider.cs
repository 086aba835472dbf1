/*
 * Exposes internal construction of columns, column collections and data rows to other assemblies.
 * Data flows from CreateRDColumn into CreateRDColumnCollection, whose result is the only input
 * CreateRDDataRow takes.
 */
namespace Meldanix.ReportingDashboards.Providers
{
    using System;
    using System.Collections.Generic;

    using Shared.Data;
    using Shared.Enumerations;
    using Shared.Services;
    using Shared.Services.Data;

    /// <summary>
    /// Used to access internal methods from other assemblies
    /// </summary>
    internal interface ITestProvider
    {
        /// <summary>
        /// Takes the interface as a type argument and returns one Type, not a list.
        /// </summary>
        Type GetTypesImplementingInterface<T>();

        /// <summary>
        /// The two service arguments are optional and default to null.
        /// </summary>
        IRDColumn CreateRDColumn(
            IServiceProvider prov, 
            string columnName, 
            ReportDataTypeCode reportDataTypeCode, 
            string displayName, 
            bool useDisplayName, 
            RDColumnSerializationOptions columnSerialization, 
            IRDColumnService rdColumnService = null, 
            IReportDataTypeCodeService dataTypeCodeService = null);

        IRDColumnCollection CreateRDColumnCollection(
            IServiceProvider prov,
            IEnumerable<IRDColumn> columns);

        IRDDataRow CreateRDDataRow(
            IRDColumnCollection columns);
    }
}
