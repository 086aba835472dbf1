using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Meldanix.Integrations.LOBBroker;
using Meldanix.Integrations.LOBBroker.Common;
using Meldanix.Integrations.Messaging.LOBBroker;
using Meldanix.Types;
using Xunit;

namespace Meldanix.Tests.Integrations
{
    /// <summary>
    /// The line-of-business broker (parts 067/141) as the workflow action "Call LOB Broker
    /// Operation" and WorkView reach it: LOBBrokerAPIFactory.GetLocalLOBBroker, which reads the
    /// broker's configuration section and loads each data source's adapter library. The broker
    /// keeps its state in statics and reads the application configuration, so it runs in its own
    /// application domain with a configuration file of its own.
    /// </summary>
    public class LobBrokerTests
    {
        [Fact]
        public void TheLocalBrokerLoadsTheConfiguredAdapterAndRunsItsOperationOnXml()
        {
            string config = Path.Combine(Path.GetTempPath(), "lobbroker-" + Guid.NewGuid().ToString("N") + ".config");
            // The test's own configuration (its binding redirects) with the broker's section added.
            XDocument xml = XDocument.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            xml.Root.AddFirst(XElement.Parse(
                "<configSections><section name=\"Meldanix.Integrations.LOBBroker.LOBBrokerConfigSection\" type=\"Meldanix.Integrations.LOBBroker.LOBBrokerConfigSection, Meldanix.Core\" /></configSections>"));
            xml.Root.Add(XElement.Parse(
                "<Meldanix.Integrations.LOBBroker.LOBBrokerConfigSection>" +
                "<AccountsPayableAPI VendorMasterLookupSequence=\"VendorLookup\" />" +
                "<DataSources><DataSource Name=\"Erp\" LOB_DLL=\"Meldanix.Tests.dll\"><Operations>" +
                "<Operation Name=\"VendorLookup\" />" +
                "</Operations></DataSource></DataSources>" +
                "</Meldanix.Integrations.LOBBroker.LOBBrokerConfigSection>"));
            xml.Save(config);
            AppDomain domain = AppDomain.CreateDomain("lobbroker", null,
                new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            try
            {
                var run = (BrokerRun)domain.CreateInstanceAndUnwrap(typeof(BrokerRun).Assembly.FullName, typeof(BrokerRun).FullName);
                string[] results = run.Run();

                Assert.Equal("Erp", results[0]);
                Assert.Contains("VendorLookup", results[1].Split(','));
                Assert.Contains("GetOperationRequestXsd", results[1].Split(','));
                Assert.Contains("<Name>Vendor of C42</Name>", results[2]);
                Assert.Equal(ErrorCode.ERRC_EC_BROKER_BAD_OP.ToString(), results[3]);
                Assert.Equal(ErrorCode.ERRC_BASE_EMPTY_ARGUMENT.ToString(), results[4]);
            }
            finally
            {
                AppDomain.Unload(domain);
                File.Delete(config);
            }
        }

        [Fact]
        public void TheLobBrokerServiceClassAnswersUnderItsProviderAndChecksItsParameters()
        {
            // Service.asmx finds the class by its [ServiceClass] provider and name, LOBBroker\...
            string response = System.Net.WebUtility.UrlDecode(Meldanix.Services.Web.Service.Execute(
                "<requestList lcid=\"1033\" lcidui=\"1033\">" +
                "<request><action>LOBBroker\\ExecuteOperation</action><serviceProvider>LOBBroker</serviceProvider><parameters /></request>" +
                "</requestList>",
                SerializationContext.ClientDefault));
            Assert.Contains("Required input parameter 'datasource' is missing for: ExecuteOperation", response);
            Assert.Contains("LOBBrokerServiceClass", response);
        }

        /// <summary>
        /// Runs inside the broker's application domain.
        /// </summary>
        public class BrokerRun : MarshalByRefObject
        {
            public string[] Run()
            {
                var broker = LOBBrokerAPIFactory.GetLocalLOBBroker();
                return new[]
                {
                    string.Join(",", broker.GetDataSourceNameList()),
                    string.Join(",", broker.GetOperationList("Erp")),
                    broker.PerformOperation("Erp", "VendorLookup", "<VendorRequest><VendorID>C42</VendorID></VendorRequest>"),
                    ErrorOf(() => broker.PerformOperation("Erp", "NoSuchOperation", "<VendorRequest />")),
                    ErrorOf(() => broker.PerformOperation("Erp", "VendorLookup", "")),
                };
            }

            private static string ErrorOf(Func<string> call)
            {
                try
                {
                    call();
                    return "no error";
                }
                catch (LOBBrokerException ex)
                {
                    return ex.ErrorCode.ToString();
                }
            }
        }
    }

    public class VendorRequest
    {
        public string VendorID { get; set; }
    }

    public class VendorResponse
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// An adapter library's operation, as an ERP adapter writes one: the broker finds it in the
    /// data source's LOB_DLL by the operation's name.
    /// </summary>
    public class VendorLookup : DotNetInterface<VendorRequest, VendorResponse>
    {
        protected override VendorResponse DoExecute(object request, ConfigSettings configSettings)
        {
            return new VendorResponse { Name = "Vendor of " + ((VendorRequest)request).VendorID };
        }
    }
}
