/*
 * Wraps a schema admit-type row, exposing its number, name and HL7 name as pass-through
 * properties, and offers static lookups that each create a MedicalAdmitTypeDataAccess on the given
 * session. The dictionary builders all call GetOnBaseAdmitTypes, so each one runs a fresh fetch of
 * the full list and then indexes it by one key. Because they fill the dictionary with Add, a
 * duplicate key, or a null name or HL7 name, throws instead of being skipped.
 */
using Schema = FenteLor;
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Data;
using Meldanix.Common;
using Meldanix.Core.ReportCapture.Handlers.RCDataAccessBase;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.ReportCapture.Handlers
{
    public class MedicalAdmitType
    {
        private readonly Schema.admittype _admitType;

        public MedicalAdmitType(Schema.admittype admitType)
        {
            Guard.VerifyArgumentNotNull(admitType, "admitType");
            _admitType = admitType;
        }

        public long ID
        {
            get { return _admitType.admittypenum; }
            set { _admitType.admittypenum = value; }
        }

        public string Name
        {
            get { return _admitType.admittypename; }
            set { _admitType.admittypename = value; }
        }

        public string HL7Name
        {
            get { return _admitType.admittypenamehl7; }
            set { _admitType.admittypenamehl7 = value; }
        }

        public static MedicalAdmitType GetAdmitType(Session session, string name)
        {
            var dataAccess = new MedicalAdmitTypeDataAccess(session);
            return dataAccess.GetAdmitType(name);
        }

        public static MedicalAdmitType GetAdmitType(Session session, long id)
        {
            var dataAccess = new MedicalAdmitTypeDataAccess(session);
            return dataAccess.GetAdmitType(id);
        }

        /// <summary>
        /// Returns 0 when no admit type matches the name, so callers cannot tell a missing name
        /// apart from a row whose number is 0.
        /// </summary>
        public static long GetAdmitTypeID(Session session, string name)
        {
            var dataAccess = new MedicalAdmitTypeDataAccess(session);
            var admitType = dataAccess.GetAdmitType(name);
            if (admitType != null)
            {
                return admitType.ID;
            }
            return 0;
        }

        public static List<MedicalAdmitType> GetOnBaseAdmitTypes(Session session)
        {
            var dataAccess = new MedicalAdmitTypeDataAccess(session);
            return dataAccess.GetAllAdmitTypes();
        }

        /// <summary>
        /// Keys use the default string comparer, so later lookups by name are case-sensitive.
        /// </summary>
        public static Dictionary<string, MedicalAdmitType> GetOnBaseAdmitTypeDictionaryByName(Session session)
        {
            List<MedicalAdmitType> admitTypes = GetOnBaseAdmitTypes(session);
            var dictionary = new Dictionary<string, MedicalAdmitType>();
            foreach (MedicalAdmitType admitType in admitTypes)
            {
                dictionary.Add(admitType.Name, admitType);
            }
            return dictionary;
        }

        public static Dictionary<string, MedicalAdmitType> GetOnBaseAdmitTypeDictionaryByHL7Name(Session session)
        {
            List<MedicalAdmitType> admitTypes = GetOnBaseAdmitTypes(session);
            var dictionary = new Dictionary<string, MedicalAdmitType>();
            foreach (MedicalAdmitType admitType in admitTypes)
            {
                // HL7 names must be unique and non-null across all admit types, or Add throws
                // partway through and no dictionary is returned.
                dictionary.Add(admitType.HL7Name, admitType);
            }
            return dictionary;
        }

        public static Dictionary<long, MedicalAdmitType> GetOnBaseAdmitTypeDictionaryByID(Session session)
        {
            List<MedicalAdmitType> admitTypes = GetOnBaseAdmitTypes(session);
            var dictionary = new Dictionary<long, MedicalAdmitType>();
            foreach (MedicalAdmitType admitType in admitTypes)
            {
                dictionary.Add(admitType.ID, admitType);
            }
            return dictionary;
        }

        /// <summary>
        /// Maps name to number only, e.g. a type named Emergency with number 3 yields the entry
        /// Emergency to 3, without keeping the wrapper object.
        /// </summary>
        public static Dictionary<string, long> GetOnBaseAdmitTypeIDDictionaryByName(Session session)
        {
            List<MedicalAdmitType> admitTypes = GetOnBaseAdmitTypes(session);
            var dictionary = new Dictionary<string, long>();
            foreach (MedicalAdmitType admitType in admitTypes)
            {
                dictionary.Add(admitType.Name, admitType.ID);
            }
            return dictionary;
        }

    }
}
