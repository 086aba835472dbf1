/*
 * Reads the obfacilityinstall table and wraps each row as a read-only facility install with its
 * facility ID and app server URL. GetOnBaseFacilityInstallList runs a select-all query against a
 * new DatabaseContext on every call, with no caching, and returns an immutable list that supports
 * a case-insensitive lookup by facility ID.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core
{
    public class OnBaseFacilityInstall
    {
        private obfacilityinstall _install;

        internal OnBaseFacilityInstall(obfacilityinstall install)
        {
            // A null row is rejected here, so the property getters can read _install without null
            // checks.
            _install = install ?? throw new ArgumentNullException("install");
        }

        public string OnBaseFacilityID
        {
            get { return _install.obfacilityid; }
        }

        public string AppserverUrl
        {
            get { return _install.appserverurl; }
        }

        public long Flags
        {
            get { throw new NotImplementedException("The 'flags' property is not used currently."); }
        }
    }

    /// <summary>
    /// Represents a collection of <see cref="OnBaseFacilityInstall"/> items. This class is immutable.
    /// </summary>
    public class OnBaseFacilityInstallList : ReadOnlyCollection<OnBaseFacilityInstall>
    {
        internal OnBaseFacilityInstallList(IList<OnBaseFacilityInstall> list) : base(list) { }

        public OnBaseFacilityInstall FindByFacilityID(string facilityID)
        {
            // Ordinal, case-insensitive match on the facility ID; returns the first match in list
            // order, or null when nothing matches or the list is empty.
            return this.FirstOrDefault(obf => String.Equals(obf.OnBaseFacilityID, facilityID, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The query is built once and reused, selecting every obfacilityinstall row without
        /// filtering.
        /// </summary>
        private static readonly IQuery _getFacilityInstalls = Select.From<obfacilityinstall>().EndQuery;

        public static OnBaseFacilityInstallList GetOnBaseFacilityInstallList(string dataSource)
        {
            IEnumerable<AggregateDataObject> result = new DatabaseContext(dataSource).Execute(_getFacilityInstalls);

            List<OnBaseFacilityInstall> installs = new List<OnBaseFacilityInstall>();
            foreach (AggregateDataObject row in result)
            {
                installs.Add(new OnBaseFacilityInstall(row.GetDataObject<obfacilityinstall>()));
            }

            return new OnBaseFacilityInstallList(installs);
        }
    }
}
