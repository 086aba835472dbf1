/*
 * Maps a registered-server record to typed properties, each passing straight through to a column
 * of the inherited dataObject. The server type, status and flags are stored as long and cast on
 * every read and write. No value is checked, so an undefined number in the record comes back as
 * that number cast to the enum.
 */
using Meldanix.Data.Legacy;
using FenteLor;
using System;

namespace Meldanix.PlatterManagement.DataObjects
{
    public class RegisteredServer : DataObjectContainer<registeredsvr>
    {
        public RegisteredServer()
            : base() { }

        /// <summary>
        /// Wraps a record that already exists; the base constructor decides how obj is held, and
        /// later property writes go to that record.
        /// </summary>
        public RegisteredServer(registeredsvr obj)
            : base(obj) { }

        public string RegServerName
        {
            get
            {
                return dataObject.regservername;
            }
            set
            {
                this.dataObject.regservername = value;
            }
        }

        public RegisteredServerType RegServerType
        {
            get
            {
                // The cast does not check that the stored number is a defined RegisteredServerType
                // member.
                return (RegisteredServerType)dataObject.regservertype;
            }
            set
            {
                dataObject.regservertype = (long)value;
            }
        }

        public long WkstationNum
        {
            get
            {
                return dataObject.wkstationnum;
            }
            set
            {
                dataObject.wkstationnum = value;
            }
        }

        public string Version
        {
            get
            {
                return dataObject.version;
            }
            set
            {
                dataObject.version = value;
            }
        }

        public DateTime RegServerHeartbeat
        {
            get
            {
                return dataObject.regserverheartbeat;
            }
            set
            {
                dataObject.regserverheartbeat = value;
            }
        }

        public string BaseUri
        {
            get
            {
                return dataObject.baseuri;
            }
            set
            {
                dataObject.baseuri = value;
            }
        }

        public RegisteredServerStatus Status
        {
            get
            {
                return (RegisteredServerStatus)dataObject.status;
            }
            set
            {
                dataObject.status = (long)value;
            }
        }

        public PlatterManagementServerFlags Flags
        {
            get
            {
                // Flags is a long column cast to PlatterManagementServerFlags, so combined bits
                // round-trip as one number; bits 1 and 4 store as 5.
                return (PlatterManagementServerFlags)dataObject.flags;
            }
            set
            {
                dataObject.flags = (long)value;
            }
        }

    }
}
