/*
 * Presents one patient address as read-only properties drawn from two records passed to the
 * constructor. The address record supplies street, city, state, zip and country, and the
 * coded-entry map record supplies the address type description. GetAddresses creates a data access
 * object for the named data source and returns the addresses it produces for a patient index ID.
 */
using System.Collections.Generic;
using Meldanix.Core.Healthcare.Data;

namespace Meldanix.Core.Healthcare
{
    public class PatientAddress
    {
        public PatientAddress(FenteLor.mpixaddress mpixaddress, FenteLor.hl7codedentrymap hl7codedentrymap)
        {
            // Both arguments are stored as given; if either is null, the properties that read it
            // throw NullReferenceException.
            _mpixaddress = mpixaddress;
            _hl7codedentrymap = hl7codedentrymap;
        }

        public string City
        {
            get { return _mpixaddress.ptcity; }
        }

        public string Country
        {
            get { return _mpixaddress.countrycode; }
        }

        public string State
        {
            get { return _mpixaddress.ptstate; }
        }

        public string Street
        {
            get { return _mpixaddress.ptstreet; }
        }

        public string Type
        {
            get { return _hl7codedentrymap.description; }
        }

        public string Zip
        {
            get { return _mpixaddress.ptzip; }
        }

        static public IEnumerable<PatientAddress> GetAddresses(string dataSourceName, long mpiID)
        {
            PatientAddressDataAccess patientAddressDataAccess
                = new PatientAddressDataAccess(dataSourceName);

            return patientAddressDataAccess.GetAddresses(mpiID);
        }

        #region Fields
        private FenteLor.mpixaddress _mpixaddress
            = new FenteLor.mpixaddress();

        private FenteLor.hl7codedentrymap _hl7codedentrymap
            = new FenteLor.hl7codedentrymap();
        #endregion Fields
    }
}
