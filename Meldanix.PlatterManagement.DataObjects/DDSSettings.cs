/*
 * Holds a ddssettings record in the shared container and exposes that same record instance through
 * Object.
 */
using System;
using System.Data.SqlClient;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.PlatterManagement.DataObjects
{
	public class DDSSettings : DataObjectContainer<ddssettings>
    {
        public ddssettings Object
        {
            get { return dataObject; }
        }

        public DDSSettings()
            : base()
        {
        }
    }
}
