/*
 * Runs the form manager's database reads and writes through static queries built once. The reads
 * list the forms of one packet, the forms a user reaches through group-linked packets, and the
 * user's favourite-form rows. Both form listings keep only forms whose item type is linked to the
 * medical record container. They then split those forms by whether the item type carries the chart
 * item category keyword. Each call runs on a new data operation from the base class. Listings
 * return a FormList of Form objects, each built on a fresh link row that holds only the form
 * number and required flag.
 */
using System.Linq;
using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;

using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Core.Healthcare;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Schema = FenteLor;


namespace Meldanix.Core.MedicalRecords.HealthcareFormManager
{
	internal class FormDataAccess : DataAccessBase
	{
		internal FormDataAccess(
			String dataSourceName
			) : base(
                dataSourceName)
		{ }

        /// <summary>
        /// Joins link rows to form rows and takes one value, the packet number, returning forms in
        /// the packet's sequence order.
        /// </summary>
        private static IQuery _getFormsForPacketQuery =
            Select
                .Columns(prfpacketxufform.Columns.All, ufform.Columns.All)
                .From<prfpacketxufform>()
                .InnerJoin<ufform>()
                    .On.Column(prfpacketxufform.Columns.UFFORMNUM)
                        .Equals.Column(ufform.Columns.UFFORMNUM)

                .Where.Column(prfpacketxufform.Columns.PRFPACKETNUM).Equals.Value

                .OrderAscendingBy.Column(prfpacketxufform.Columns.SEQNUM)

            .EndQuery;

        internal FormList GetFormsByPacket(
            Session session,
            long packetID,
            bool requestPatientForm
            )
        {
            FormList formList = new FormList();

            IEnumerable<AggregateDataObject> rawResults = _getFormsForPacketQuery.ExecuteList(this.NewDataOperation(), packetID);

            foreach (AggregateDataObject rawQueryResult in rawResults)
            {
                Schema.ufform uff = rawQueryResult.GetDataObject<ufform>();
                Schema.prfpacketxufform prfpxuff = rawQueryResult.GetDataObject<prfpacketxufform>();
                
                // Exclude healthcare data source from other industries
                if (this.IsMedicalForm(session, uff.itemtypenum))
                {
                    bool isChartForm = IsChartForm(session, uff.itemtypenum);
                    // Keeps a form only when requestPatientForm and isChartForm differ. For
                    // example, a chart form passes when requestPatientForm is false and is skipped
                    // when it is true.
                    if ((requestPatientForm && !isChartForm)
                    || (!requestPatientForm && isChartForm)
                    ) 
                    { 
                        // A new link row carries just the form number and this packet's required
                        // flag into the Form.
                        formList.Add(new Form(new Schema.prfpacketxufform()
                            {
                                ufformnum = uff.ufformnum,
                                isrequired = prfpxuff.isrequired
                            },
                            uff
                            ));
                    }
                }
            }

            return formList;
        }

        /// <summary>
        /// Gives the numbers of forms in packets linked to any group the user belongs to, and its
        /// one value is the user number. A form found through several packets repeats here, but the
        /// outer IN test still matches it once.
        /// </summary>
        private static ISubQuery _getAllFormsSubQuery =
            Select
                .Columns(prfpacketxufform.Columns.UFFORMNUM)
                .From<prfpacketxufform>()
                .InnerJoin<prfpacketxug>()
                    .On.Column(prfpacketxufform.Columns.PRFPACKETNUM)
                        .Equals.Column(prfpacketxug.Columns.PRFPACKETNUM)
                .InnerJoin<userxusergroup>()
                    .On.Column(prfpacketxug.Columns.USERGROUPNUM)
                        .Equals.Column(userxusergroup.Columns.USERGROUPNUM)
                .Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Reads every favourite row for one user number.
        /// </summary>
        private static IQuery _getUserFavoriteFormIDs =
             Select.From<prfuserprefform>()
                .Where.Column(prfuserprefform.Columns.USERNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Takes two values in order, the form number and then the user number, and deletes the
        /// rows matching both.
        /// </summary>
        private static IModifierQuery<prfuserprefform> _deleteFavoriteForm =
            Meldanix.Data.Delete<prfuserprefform>.Where
                .Column(prfuserprefform.Columns.UFFORMNUM)
                    .Equals.Value.And.Column(prfuserprefform.Columns.USERNUM)
                    .Equals.Value
            .EndQuery;

        /// <summary>
        /// Lists the forms whose number is in the subquery, sorted by name. The one value passed at
        /// run time fills the subquery's user number.
        /// </summary>
        private static IQuery _getAllFormsQuery =
            Select
                .From<ufform>()
                .Where.Column(ufform.Columns.UFFORMNUM).InQuery(_getAllFormsSubQuery)
                .OrderAscendingBy.Column(ufform.Columns.FORMNAME)
            .EndQuery;

        internal FormList GetFormsByUser(
            Session session,
            long userID,
            bool requestPatientForm
            )
        {
            FormList formList = new FormList();

            IEnumerable<AggregateDataObject> rawResults = _getAllFormsQuery.ExecuteList(this.NewDataOperation(), userID);

            foreach (AggregateDataObject rawQueryResult in rawResults)
            {
                Schema.ufform uff = rawQueryResult.GetDataObject<ufform>();
                
                // Exclude healthcare data source from other industries
                if (this.IsMedicalForm(session, uff.itemtypenum))
                {
                    bool isChartForm = this.IsChartForm(session, uff.itemtypenum);
                    if ((requestPatientForm && !isChartForm)
                    || (!requestPatientForm && isChartForm)
                    )
                    {
                        formList.Add(new Form(new Schema.prfpacketxufform()
                        {
                            ufformnum = uff.ufformnum,
                            isrequired = 0 //user level forms are not required
                        },
                            uff
                        ));
                    }
                }
            }

            return formList;
        }

        internal bool IsChartForm(
            Session session,
            long docTypeId
            ) 
        {
            // Finds the keyword type set up for the chart item category, then tests whether the
            // document type with this ID lists it. Here docTypeId is the form's item type number.
            var chartMetaData = ChartMetaData.GetChartMetaData(session.DataSourceName, ChartMetaDataType.ChartItemCategory);

            return DocumentType.FromID(session.DataSourceName, docTypeId).KeywordTypes
                .Find(chartMetaData.KeywordTypeID) != null;
        }

        internal bool IsMedicalForm(Session session, long docTypeId)
        {
            // A form counts as medical when a link exists between its item type and the medical
            // record container.
            return DocumentTypeXContainer.GetDocumentTypeXContainer(session.DataSourceName, docTypeId, ClinicalContainerType.MedicalRecord) != null;
        }

        internal IEnumerable<long> GetFavoriteFormIDs(long ID)
        {
            List<long> formIDs = new List<long>();

            // ID is a user number. Each favourite row yields its form number, and a user with no
            // rows gets an empty list.
            IEnumerable<AggregateDataObject> rawResults = _getUserFavoriteFormIDs.ExecuteList(this.NewDataOperation(), ID);

            foreach (AggregateDataObject rawQueryResult in rawResults)
            {
                Schema.prfuserprefform pufform = rawQueryResult.GetDataObject<prfuserprefform>();
                formIDs.Add(pufform.ufformnum);
            }

            return formIDs;
        }

        internal void SaveFavoriteForm(
            long formID,
            long userID)
        {
            // Adds a single favourite row through the base class Insert.
            this.Insert<prfuserprefform>(new Schema.prfuserprefform()
            {
                ufformnum = formID,
                usernum = userID
            });
        }

        internal void DeleteFavoriteForm(
            long formID,
            long userID)
        {
            _deleteFavoriteForm.Execute(this.NewDataOperation(), formID, userID);
        }
    }
}
