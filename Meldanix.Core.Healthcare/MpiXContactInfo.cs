/*
 * Exposes one patient contact entry's text and type, and loads a patient's contact entries from a
 * named data source through its data access class.
 */
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Healthcare
{
    public class MpiXContactInfo : CoreDataObjectContainerDataSourceBased<FenteLor.mpixcontactinfo>
    {
        public MpiXContactInfo()
        { }

        public string Text
        {
            get {return dataObject.ptcontacttext;}
        }

        public ContactInfoType Type
        {
            // The stored long is converted to int and then to ContactInfoType; a value with no
            // matching enum member still casts without error.
            get {return (ContactInfoType)(int)dataObject.ptcontacttype;}
        }

        static public MpiXContactInfoList GetContactInfo(string dataSourceName, long mpiID)
        {
            MpiXContactInfoDataAccess mpiXContactInfoDataAccess
                = new MpiXContactInfoDataAccess(dataSourceName);

            return mpiXContactInfoDataAccess.GetContactInfo(mpiID);
        }
    }
}
