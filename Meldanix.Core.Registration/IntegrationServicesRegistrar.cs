/*
 * Starts up to three integration registrars for one data source, one for each of its integration
 * products whose license is present. Each registrar is resolved from its class string through the
 * base Registrar's scan map, then created and given the data source name. Types exposes the same
 * three class strings, so the scan can map them beforehand. Each load has its own exception
 * handling, so one failing integration is logged and the others still run.
 */
using System;
using System.Collections.Generic;
using Meldanix.Core.License;

namespace Meldanix.Core.Registration
{
    class IntegrationServicesRegistrar : Registrar
    {
        const string MessageBrokerInitializerClassID = "Meldanix.Integrations.MessageBroker.MessageBrokerRegistrar, Meldanix.Integrations.MessageBroker";
        const string MessageItemInitializerClassID = "Meldanix.Integrations.EISWorkflowMessaging.MessageItemRegistrar, Meldanix.Integrations.EISWorkflowMessaging";
        const string UsageBasedLicenseInitializerClassID = "Meldanix.Core.License.VolumeBasedLicense.UsageBasedLicenseRegistrar, Meldanix.Core";
     
        public override void Register(string dataSourceName)
        {
            LicenseManager lm = LicenseManager.GetLicenseManager(dataSourceName);
            LoadEisRegistrar(lm, ProductType.MessageBroker, MessageBrokerInitializerClassID, dataSourceName);
            LoadEisRegistrar(lm, ProductType.EISWorkflowMessaging, MessageItemInitializerClassID, dataSourceName);
            LoadEisRegistrar(lm, ProductType.UsageBasedLicense, UsageBasedLicenseInitializerClassID, dataSourceName);
        }

        /// <summary>
        /// Returns null when the product is unlicensed, the class string was never mapped, or
        /// creation or initialization throws.
        /// </summary>
        private IIntegrationRegistrar LoadEisRegistrar(LicenseManager lm, ProductType pt, string dllId, string dataSourceName)
        {
            IIntegrationRegistrar registrarObject = null;
            try
            {
                if (lm.IsProductLicensePresent(pt))
                {
                    Type registrar = GetType(dllId);
                    if (registrar != null)
                    {
                        // A hard cast: a type that is not an IIntegrationRegistrar throws
                        // InvalidCastException, which the catch below logs.
                        registrarObject = (IIntegrationRegistrar)Activator.CreateInstance(registrar);
                        if (registrarObject != null)
                        {
                            registrarObject.InitializeRegistrar(dataSourceName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.ErrorViewerWriter.Write(ex);
            }
            return registrarObject;
        }

        internal override string Name
        {
            get { return "IntegrationServicesRegistrar"; }
        }

        protected override IEnumerable<string> Types
        {
            get
            {
                yield return MessageBrokerInitializerClassID;
                yield return MessageItemInitializerClassID;
                yield return UsageBasedLicenseInitializerClassID;
            }
        }
    }
}
