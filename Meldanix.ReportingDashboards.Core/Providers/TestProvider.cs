/*
 * Builds column, column-collection and data-row objects, resolving their service dependencies from
 * the IServiceProvider passed to each method, and finds the class in this assembly that implements
 * a given interface. Type lookups go through a private ReflectionData index, which scans every
 * type in the assembly once on first use and then answers from a dictionary keyed by interface.
 * The column helper takes optional service overrides, so a caller can supply its own
 * IRDColumnService or IReportDataTypeCodeService instead of the registered ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Meldanix.Common;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions.Meldanix.Core;
using Meldanix.Common.Core;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Core.Data;
using Meldanix.ReportingDashboards.Shared.Services;
using Microsoft.Extensions.DependencyInjection;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.Shared.Services.Data;

namespace Meldanix.ReportingDashboards.Core.Providers
{
    class TestProvider : ITestProvider
    {
        private readonly IServiceProvider _serviceProvider;

        private readonly ReflectionData _reflectionData = new ReflectionData();

        public TestProvider(IServiceProvider serviceProvider)
        {
            Guard.VerifyArgumentNotNull( serviceProvider, "serviceProvider" );
            _serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Returns the one implementing type, returns null when there is none, and throws when two
        /// or more are found. The index lists every type whose GetInterfaces includes Tiface, so an
        /// interface that extends Tiface, or an abstract class, counts alongside the concrete class
        /// and can trigger the exception.
        /// </summary>
        public Type GetTypesImplementingInterface<Tiface>()
        {
            var classTypes = _reflectionData.GetTypesImplementingInterface<Tiface>();
            if( classTypes.Count() > 1 )
            {
                throw new Exception(string.Format("Found multiple types implementing interface {0}", typeof(Tiface)));
            }
            return classTypes.FirstOrDefault();
        }

        public IRDColumn CreateRDColumn(
            IServiceProvider prov,
            string columnName,
            ReportDataTypeCode reportDataTypeCode,
            string displayName,
            bool useDisplayName,
            RDColumnSerializationOptions columnSerialization,
            IRDColumnService rdColumnService = null,
            IReportDataTypeCodeService dataTypeCodeService = null)
        {
            Guard.VerifyArgumentNotNull(prov, "prov");

            // Explicit arguments win over registrations, and GetRequiredService throws
            // InvalidOperationException when a service is neither supplied nor registered.
            // ICoreAbsStrings has no override and is always resolved from prov.
            var serviceProvider = rdColumnService ?? prov.GetRequiredService<IRDColumnService>();
            var reportDataTypeCodeService =
                dataTypeCodeService ?? prov.GetRequiredService<IReportDataTypeCodeService>();

            // With useDisplayName false, the column name also serves as the display name:
            // columnName "Total" with displayName "Sum" gives a column named and shown as "Total".
            if (useDisplayName)
            {
                return new RDColumn(
                    columnName,
                    displayName,
                    reportDataTypeCode,
                    prov.GetRequiredService<ICoreAbsStrings>(),
                    serviceProvider,
                    reportDataTypeCodeService,
                    columnSerialization);
            }

            return new RDColumn(
                columnName,
                columnName,
                reportDataTypeCode,
                prov.GetRequiredService<ICoreAbsStrings>(),
                serviceProvider,
                reportDataTypeCodeService,
                columnSerialization);
        }

        public IRDColumnCollection CreateRDColumnCollection(IServiceProvider prov, IEnumerable<IRDColumn> columns)
        {
            Guard.VerifyArgumentNotNull(prov, "prov");

            return new RDColumnCollection(
                columns,
                prov.GetRequiredService<ICoreAbsStrings>(),
                prov.GetRequiredService<IRDColumnService>());
        }

        public IRDDataRow CreateRDDataRow(IRDColumnCollection columns)
        {
            return new RDDataRow(columns);
        }

        private class ReflectionData
        {
            private bool _initialized = false;
            private object _lock = new object();
            /// <summary>
            /// Maps each interface to every type in the assembly that implements it, directly or
            /// through inheritance; it is filled once under _lock and only read afterwards.
            /// </summary>
            private readonly Dictionary<Type, List<Type>> _ifaceType2ClassList = new Dictionary<Type, List<Type>>();

            public ReflectionData()
            {
            }

            /// <summary>
            /// Returns an empty sequence for an interface that no type implements, so
            /// GetTypesImplementingInterface sees a count of zero instead of a missing key.
            /// </summary>
            public IEnumerable<Type> GetTypesImplementingInterface<Tiface>()
            {
                EnsureInitialized();
                List<Type> types;
                if (!_ifaceType2ClassList.TryGetValue(typeof(Tiface), out types))
                {
                    return Enumerable.Empty<Type>();
                }
                return types;

            }

            /// <summary>
            /// The outer test skips the lock once the index exists. The inner test stops a thread
            /// that waited on the lock from scanning again and adding every type a second time.
            /// _initialized is set only after the full scan.
            /// </summary>
            private void EnsureInitialized()
            {
                if (!_initialized)
                {
                    lock (_lock)
                    {
                        if (!_initialized)
                        {
                            foreach (var cls in Assembly.GetAssembly(typeof(TestProvider)).GetTypes())
                            {
                                foreach (var iface in cls.GetInterfaces())
                                {
                                    List<Type> types;
                                    if (!_ifaceType2ClassList.TryGetValue(iface, out types))
                                    {
                                        types = new List<Type>();
                                        _ifaceType2ClassList.Add(iface, types);
                                    }
                                    types.Add(cls);
                                }
                            }
                            _initialized = true;
                        }
                    }
                }
            }
        }
    }
}
