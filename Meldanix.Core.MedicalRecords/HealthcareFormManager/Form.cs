/*
 * Represents one form in a packet. It is built from a packet-to-form link row plus the form row
 * that supplies its name. Static helpers each open a new FormDataAccess on the given or session
 * data source to list forms by packet or by user, to read the user's favourite form numbers, and
 * to add or remove a favourite. No state is shared between those calls. IsFavorite is a plain
 * property that the constructors leave false.
 */
using Schema = FenteLor;
using System.Linq;
using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Globalization;

using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Core.Healthcare;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;


namespace Meldanix.Core.MedicalRecords.HealthcareFormManager
{
    public class Form : CoreDataObjectContainerDataSourceBased<Schema.prfpacketxufform>
    {
        [Obsolete("Do not use")]
        public Form()
        { }

        public Form(Schema.prfpacketxufform dataObject, Schema.ufform ufformDataObject)
        {
            // Only the link row is kept, so ID and IsRequired read from it, while the name is
            // copied from the form row once here.
            this.dataObject = dataObject;
            
            this.Name = ufformDataObject.formname;
        }

        public long ID
        {
            get { return dataObject.ufformnum; }
            set { dataObject.ufformnum = value; }
        }

        public bool IsRequired
        {
            // isrequired is stored as a number, and Convert.ToBoolean turns 0 into false and any
            // other value into true.
            get { return Convert.ToBoolean(dataObject.isrequired, CultureInfo.InvariantCulture); }
        }

        public bool IsFavorite { get; set; }

        public string Name { get; private set; }

        /// <summary>
        /// Get a form collection bases upon the packet ID
        /// </summary>
        /// <param name="session">Session data</param>
        /// <param name="dataSourceName">datasource</param>
        /// <param name="packetID">the packet ID</param>
        public static FormList GetFormsByPacket(
            Session session,
            String dataSourceName,
            long packetID,
            bool isPatientLevel)
        {
            // isPatientLevel true asks for forms that are not chart forms, and false asks for
            // chart forms. The split is made in FormDataAccess.GetFormsByPacket.
            FormDataAccess fda = new FormDataAccess(dataSourceName);

            return fda.GetFormsByPacket(session, packetID, isPatientLevel);
        }

        public static FormList GetFormsByUser(
            Session session,
            bool isPatientLevel)
        {
            FormDataAccess fda = new FormDataAccess(session.DataSourceName);

            // Uses the session's own data source and signed-in user ID. The forms are the ones in
            // packets linked to any of the user's groups.
            return fda.GetFormsByUser(
                session,
                session.User.ID,
                isPatientLevel);
        }

        internal static IEnumerable<long> GetFavoriteFormIDs(
            Session session)
        {
            FormDataAccess fda = new FormDataAccess(session.DataSourceName);

            return fda.GetFavoriteFormIDs(
                session.User.ID);
        }

        public static void UpdateFavoriteForm(
            long formID,
            bool isFavorite,
            Session session
            )
        {
            // true inserts a favourite row for this form and the session user, and false deletes
            // the row that matches both.
            if (isFavorite == true)
            {
                FormDataAccess fda = new FormDataAccess(session.DataSourceName);

                fda.SaveFavoriteForm(
                    formID,
                    session.User.ID);
            }

            else
            {
                FormDataAccess fda = new FormDataAccess(session.DataSourceName);

                fda.DeleteFavoriteForm(
                    formID,
                    session.User.ID);
            }
        }
    }
}
