/*
 * Reaches the report services in four ways. The handler is resolved from the program's container.
 * A non-public static method is invoked by reflection to list the registered query engines by type
 * name and to look up two SQL macros. A command package is built from Element lists and must
 * refuse an unknown command type. An external system is built from a stored type number, and the
 * channel chosen for it is checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Meldanix.Common.Core;
using Meldanix.Core.ReportServices;
using Meldanix.Core.ReportServices.Configuration;
using Meldanix.ReportingDashboards;
using Meldanix.Types;
using Xunit;

namespace Meldanix.Tests.Reporting
{
    /// <summary>
    /// The reporting dashboards' report services (105, with 086/134/170 and report capture 117), as
    /// the program's container and its add-in scan reach them.
    /// </summary>
    public class ReportServicesTests
    {
        [Fact]
        public void TheServiceMethodHandlerComesFromTheProgramsContainer()
        {
            // ReportingDashboardsProviderInitializer fills the container; every dependency of the
            // handler must be registered for it to be built.
            Assert.IsType<ServiceMethodHandler>(ServiceProvider.GetRequiredService<IServiceMethodHandler>());
        }

        [Fact]
        public void TheAddInScanRegistersTheQueryEnginesAndMacrosOfEveryPart()
        {
            // The static scan of the program's assembly for IReportServicesAddIn (105's own, report
            // capture's, workflow's, EIS messaging's).
            var getAll = typeof(QueryEngineManager).GetMethod("GetAll", BindingFlags.Static | BindingFlags.NonPublic);
            // GetAll is static and takes no arguments, so Invoke gets null for both; engines are
            // compared by type name, so the test needs no compile-time reference to their classes.
            var engines = ((IEnumerable<Meldanix.Core.ReportServices.QueryEngines.QueryEngine>)getAll.Invoke(null, null))
                .Select(e => e.GetType().Name).ToList();
            Assert.Contains("SqlQueryEngine", engines);
            Assert.Contains("DKTQueryEngine", engines);
            Assert.Contains("ReportCaptureEngine", engines);
            Assert.Contains("ReportCaptureAdminEngine", engines);
            // Each macro is looked up by name; a non-null result means it was registered by the
            // scan.
            Assert.NotNull(QueryEngineManager.GetSqlMarcoFunction("OPTIONSELECT_ALL"));
            Assert.NotNull(QueryEngineManager.GetSqlMarcoFunction("SECURITYKEYWORDVALUE_TABLE"));
        }

        [Fact]
        public void ACommandPackageBuildsEachHandlerByItsTypeAndRefusesAnUnknownType()
        {
            var commands = new ElementList();
            // __Type__ picks the handler class, and __LockScope__ carries the ID and scope kind
            // the handler exposes as its LockScope.
            commands.Add(new Element("e", "__Type__", "DeleteCategory", "__Tag__", "t1", "categoryid", 5L,
                "__LockScope__", new Element("e", "ID", 3L, "Scope", "Group")));
            var package = new CommandHandlerPackage(new Element("e", "Commands", commands));

            CommandHandler handler = package.Commands.Single();
            // The handler class name is the __Type__ value with Command appended, as
            // DeleteCategory gives DeleteCategoryCommand.
            Assert.Equal("DeleteCategoryCommand", handler.GetType().Name);
            Assert.Equal("DeleteCategory", handler.CommandType.ToString());
            Assert.Equal(3L, handler.LockScope.ID);
            Assert.Equal("Group", handler.LockScope.Type.ToString());

            var unknown = new ElementList();
            unknown.Add(new Element("e", "__Type__", "NoSuchCommand"));
            // ToList makes the handlers get built inside the Throws lambda, where the unknown type
            // raises ArgumentException.
            Assert.Throws<ArgumentException>(() => new CommandHandlerPackage(new Element("e", "Commands", unknown)).Commands.ToList());
        }

        [Fact]
        public void ABatchIsSentThroughTheChannelOfItsExternalSystemsStoredType()
        {
            // ReportCaptureData picks the channel of each external system a batch goes to; the
            // system's type is the number stored in the externalsystem row.
            var pick = typeof(Meldanix.Core.ReportCapture.ReportCaptureData)
                .GetMethod("GetReportCaptureChannel", BindingFlags.Static | BindingFlags.NonPublic);
            // Creates an ExternalSystem through its non-public constructor from a row with the
            // given extsystemtype, and returns the type name of the channel picked for it.
            Func<long, string> channelFor = storedType =>
            {
                var system = (Meldanix.Core.ExternalSystem)Activator.CreateInstance(typeof(Meldanix.Core.ExternalSystem),
                    BindingFlags.Instance | BindingFlags.NonPublic, null,
                    new object[] { "dsn", new FenteLor.externalsystem { extsystemtype = storedType } }, null);
                return pick.Invoke(null, new object[] { system }).GetType().Name;
            };
            // Stored types 2, 9 and 10 each map to a different channel class.
            Assert.Equal("MeditechReportCaptureChannel", channelFor(2));
            Assert.Equal("MeditechClientServerChannel", channelFor(9));
            Assert.Equal("MeditechMATChannel", channelFor(10));
            // Type 4 has no channel: NotImplementedException is thrown, and Invoke wraps it in
            // TargetInvocationException.
            var other = Assert.Throws<TargetInvocationException>(() => channelFor(4));
            Assert.IsType<NotImplementedException>(other.InnerException);
        }
    }
}
