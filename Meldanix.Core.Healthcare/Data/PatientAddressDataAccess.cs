/*
 * Returns the active addresses of one patient index ID, each paired with the description of its
 * address type. The query joins mpixaddress to hl7codedentrymap on PTADDRESSTYPE, keeps rows whose
 * STATUS is Active and sorts them newest STARTDATE first. GetAddresses wraps every joined row in a
 * PatientAddress built from both tables.
 */
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Core.Healthcare.Data
{
    internal class PatientAddressDataAccess : DataAccessBase
    {
        public enum AddressStatus
        {
            Active = 0,
            Inactive = 1
        }

        /// <summary>
        /// Because this is an inner join, an address whose PTADDRESSTYPE has no matching code map
        /// entry is left out of the result.
        /// </summary>
        private static IQuery _getAddresses =
            Select
                .Columns(hl7codedentrymap.Columns.HL7CENTRYMAPNUM,
                    hl7codedentrymap.Columns.DESCRIPTION, mpixaddress.Columns.All)
                .From<mpixaddress>().InnerJoin<hl7codedentrymap>()
                .On.Column(mpixaddress.Columns.PTADDRESSTYPE)
                .Equals
                .Column(hl7codedentrymap.Columns.HL7CENTRYMAPNUM).Where
                .Column(mpixaddress.Columns.MPINUM).Equals.Value.And
                .Column(mpixaddress.Columns.STATUS).Equals
                .ConstantValue(AddressStatus.Active)
                .OrderDescendingBy.Column(mpixaddress.Columns.STARTDATE).EndQuery;

        public PatientAddressDataAccess(string datasourceName)
            : base(datasourceName) { }

        internal IEnumerable<PatientAddress> GetAddresses(long mpiID)
        {
            return _getAddresses.ExecuteList(NewDataOperation(), mpiID)
                .Convert(ado => new PatientAddress(ado.GetDataObject<mpixaddress>(),
                    ado.GetDataObject<hl7codedentrymap>()));
        }
    }
}
