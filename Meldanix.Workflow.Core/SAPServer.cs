/*
 * Exposes a stored SAP server record as a read-only ISAPServer, mapping its number, alias name,
 * address and flag bits to properties. The constructor rejects a blank data source name and a null
 * record.
 */
using System;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;


namespace Meldanix.Workflow.Core
{
    internal class SAPServer : WFCoreDataObjectContainer<sapserver>, ISAPServer
    {
        private class Flags
        {
            /// <summary>
            /// Bit mask checked against the record's flags field; no other bits are read here.
            /// </summary>
            public const uint UseSSL = (uint)1;
        }

        public SAPServer(string dataSourceName, sapserver dbSAPServer)
          : base(dataSourceName, dbSAPServer)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentNotNull(dbSAPServer, "dbSAPServer");
        }

        public long ID
        {
            get
            {
                return this.dataObject.sapservernum;
            }
        }

        public string Name
        {
            get
            {
                return this.dataObject.aliasname;
            }
        }

        public string ServerAddress
        {
            get
            {
                return this.dataObject.sapserveraddress;
            }
        }

        public bool UseSSL
        {
            get
            {
                // Passes the stored flags and the UseSSL mask to FlagUtility for the check.
                return FlagUtility.IsFlagSet(this.dataObject.flags, SAPServer.Flags.UseSSL);
            }
        }
    }
}
