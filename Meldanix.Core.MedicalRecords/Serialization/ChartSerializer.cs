/*
 * Builds reusable chart serializers that turn Chart objects into named elements for client
 * display, and a state object that supplies merged-record history text. GetBaseChart assembles a
 * fluent chain of copied and renamed chart properties and computed lookups, which callers can
 * extend before calling CreateSerializer. The finished _chart serializer adds two more columns to
 * that chain. The three merged-text columns need a ChartSerializerState as the state object. That
 * state is built once per chart list through GetChartSerializerState, which runs three history
 * queries at construction. Each callback then looks up the current chart's ID in the matching
 * dictionary.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.MedicalRecords;
using DataConstants = Meldanix.Common.MedicalRecords.DataConstants;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.Serialization
{
    /// <summary>
    /// Provides Chart object serialization to ElementList objects, for client presentation.
    /// </summary>
    public static class ChartSerializer
    {
        #region Public Properties


        /// <summary>
        /// Serializes a Chart object to an ElementList.
        /// </summary>
        public static ElementSerializer<Chart> Chart
        {
            // Returns the single instance built once by the static field initializer, so every
            // caller shares one serializer.
            get { return _chart; }
        }
        #endregion


        #region Public Methods

        /// <summary>
        /// Extend serializer to return days since the patient was discharged
        /// </summary>
        /// <param name="cht">IPostAddBase object to extend</param>
        /// <returns>same object with a DaysSinceDischarge property added</returns>
        public static Meldanix.Types.Serialization.IPostAddBase<Meldanix.Core.MedicalRecords.Chart> AddDaysSinceDischargedColumn(this Meldanix.Types.Serialization.IPostAddBase<Meldanix.Core.MedicalRecords.Chart> cht)
        {
            // Extension method that appends a string column to an existing chain; the value is
            // computed separately for each chart when it is serialized.
            return cht.AddValue<string>(Meldanix.Common.MedicalRecords.DataConstants.Chart.DaysSinceDischarge,
               delegate( Meldanix.Core.MedicalRecords.Chart c )
               {
                   // The result stays empty when the discharge date is unset or still in the
                   // future, so the client gets text instead of a negative or undefined count.
                   string daysSinceDischarge = string.Empty;
                   // A discharge date that IsBelviZaNull reports as null produces an empty value
                   // rather than a day count.
                   if( !Meldanix.BelviZaEmptyTime.IsBelviZaNull( c.DischargeDate ) )
                   {
                       DateTime now = DateTime.Now;


                       // The full date and time is compared here, so a discharge later today still
                       // yields empty text, and a discharge earlier today yields "0".
                       if( c.DischargeDate <= now )  // discharge date has passed
                       {
                           // Only the date parts are subtracted, so the result counts calendar
                           // days. For a discharge at 23:00 three days back, checked at 08:00
                           // today, the result is "3", whereas subtracting the raw times (2 days 9
                           // hours) would give "2".
                           TimeSpan ts = now.Date - c.DischargeDate.Date;
                           daysSinceDischarge = ts.Days.ToString();
                       }
                   }
                   return daysSinceDischarge;
               } );
        }



        /// <summary>
        /// Create the base Chart serializer.
        /// </summary>
        public static Meldanix.Types.Serialization.IPostAddValue<Meldanix.Core.MedicalRecords.Chart> GetBaseChart()
        {
            // The first seven properties keep their own names, and each later AddProperty is
            // renamed to a DataConstants key. Gender, facility, department, unit and admit type
            // are read through related objects and fall back to empty text when the object is
            // missing. The chain is returned unfinished so callers can add more columns before
            // CreateSerializer. The last three columns take the state object and yield empty text
            // when no ChartSerializerState is passed.
            return Serializer.CreateIPostAddProperty<Meldanix.Core.MedicalRecords.Chart>( "ID", "Name", "IsCodingRequired", "IsReanalysisRequired", "MPIID", "MRNumber", "CanAddDeficiency" )
                .AddProperty( "MasterPatientIndexNumber" )
                    .RenameTo( Meldanix.Common.MedicalRecords.DataConstants.Chart.MPINumber )
                .AddProperty( "PatientFirstName" )
                    .RenameTo( Meldanix.Common.MedicalRecords.DataConstants.Chart.FirstName )
                .AddProperty( "PatientLastName" )
                    .RenameTo( Meldanix.Common.MedicalRecords.DataConstants.Chart.LastName )
                .AddProperty( "PatientDOB" )
                    .RenameTo( Meldanix.Common.MedicalRecords.DataConstants.Chart.DOB )
                .AddProperty( "PatientSSN" )
                    .RenameTo( Meldanix.Common.MedicalRecords.DataConstants.Chart.SSN )
                .AddValue( Meldanix.Common.MedicalRecords.DataConstants.Chart.Gender, delegate( Meldanix.Core.MedicalRecords.Chart cht ) { return cht.Gender?.Name ?? String.Empty; } )
                .AddProperty( "MedicalRecordNumber" )
                    .RenameTo( Meldanix.Common.MedicalRecords.DataConstants.Chart.MedRecNumber )
                .AddValue( Meldanix.Common.MedicalRecords.DataConstants.Chart.FacilityName, delegate( Meldanix.Core.MedicalRecords.Chart cht )
                {
                    // The null check lets a chart with no facility serialize as empty text instead
                    // of throwing.
                    string facilityName = String.Empty;
                    if( null != cht.Facility )
                    {
                        facilityName = cht.Facility.Name;
                    }
                    return facilityName;
                } )
                .AddProperty( "ChartIDNumber" )
                    .RenameTo( Meldanix.Common.MedicalRecords.DataConstants.Chart.ChartNumber )
                .AddProperty( "Name" )
                    .RenameTo( Meldanix.Common.MedicalRecords.DataConstants.Chart.ChartTitle )
                .AddValue( Meldanix.Common.MedicalRecords.DataConstants.Chart.DepartmentName, delegate( Meldanix.Core.MedicalRecords.Chart cht )
                {
                    string departmentName = String.Empty;
                    if( null != cht.Department )
                    {
                        departmentName = cht.Department.Name;
                    }
                    return departmentName;
                } )
                .AddValue( Meldanix.Common.MedicalRecords.DataConstants.Chart.UnitName, delegate( Meldanix.Core.MedicalRecords.Chart cht )
                {
                    string unitName = String.Empty;
                    if( null != cht.Unit )
                    {
                        unitName = cht.Unit.Name;
                    }
                    return unitName;
                } )
                .AddProperty( "Bed" )
                    .RenameTo( Meldanix.Common.MedicalRecords.DataConstants.Chart.Bed )
                .AddValue( Meldanix.Common.MedicalRecords.DataConstants.Chart.AdmitType, delegate( Meldanix.Core.MedicalRecords.Chart cht )
                {
                    string admitType = String.Empty;
                    if( null != cht.AdmitType )
                    {
                        admitType = cht.AdmitType.Name;
                    }
                    return admitType;
                } )
                .AddProperty( "AdmitDate" )
                    .RenameTo( Meldanix.Common.MedicalRecords.DataConstants.Chart.AdmitDate )
                .AddProperty( "DischargeDate" )
                    .RenameTo( Meldanix.Common.MedicalRecords.DataConstants.Chart.DischargeDate )
                .AddPhysicianFullName(
                    Meldanix.Common.MedicalRecords.DataConstants.Chart.AdmitPhysician,
                    "AdmittingPhysicianID" )
                .AddPhysicianFullName(
                    Meldanix.Common.MedicalRecords.DataConstants.Chart.AttendPhysician,
                    "AttendingPhysicianID" )
                .AddProperty( "LengthOfStay" )
                    .RenameTo( Meldanix.Common.MedicalRecords.DataConstants.Chart.LengthOfStay )
                .AddPhysicianFullName(
                    Meldanix.Common.MedicalRecords.DataConstants.Chart.PrimaryCarePhysician,
                    "PrimaryCarePhysicianID" )
                .AddProperty( "PatientType" )
                    .RenameTo( Meldanix.Common.MedicalRecords.DataConstants.Chart.PatientType )
                .AddProperty( "PatientMiddleName" )
                    .RenameTo( Meldanix.Common.MedicalRecords.DataConstants.Chart.MiddleName )
                .AddProperty( "ServiceDescription" )
                    .RenameTo( Meldanix.Common.MedicalRecords.DataConstants.Chart.MedicalService )
                .AddProperty( "PatientDisposition" )
                    .RenameTo( Meldanix.Common.MedicalRecords.DataConstants.Chart.Disposition )
                .AddProperty( "TotalCharges" )
                    .RenameTo( Meldanix.Common.MedicalRecords.DataConstants.Chart.TotalCharges )
                .AddProperty( "FinancialClass" )
                    .RenameTo( Meldanix.Common.MedicalRecords.DataConstants.Chart.FinancialClass )
                .AddProperty( "AdmitSource" )
                    .RenameTo( Meldanix.Common.MedicalRecords.DataConstants.Chart.AdmitSource )
                .AddProperty( "PayorDescription" )
                    .RenameTo( Meldanix.Common.MedicalRecords.DataConstants.Chart.Payor )
                .AddPhysicianFullName(
                    Meldanix.Common.MedicalRecords.DataConstants.Chart.ReferringPhysician,
                    "ReferringPhysicianID" )
                .AddValue<string>( "MergedChartText", delegate( Chart p, object o ) { return getMergedChartText( p, o ); } )
                .AddValue<string>( "MergedMRNText", delegate( Chart p, object o ) { return getMergedMRNText( p, o ); } )
                .AddValue<string>( "MergedMPIText", delegate( Chart p, object o ) { return getMergedMPIText( p, o ); } );
        }

        /// <summary>
        /// The constructor runs all three history queries at once. Build the state once for the
        /// same list that will be serialized and pass it as the state object, because charts
        /// missing from this list get empty merged text.
        /// </summary>
        public static ChartSerializerState GetChartSerializerState( Session session, ChartList chartList )
        {
            return new ChartSerializerState( session, chartList );
        }

        /// <summary>
        /// A callback that produces the merged chart ID text for the chart being serialized.
        /// </summary>
        /// <param name="o">The state object.</param>
        /// <returns>The merged chart ID text.</returns>
        private static string getMergedChartText( Chart chart, object o )
        {
            // A missing or wrong-typed state gives empty text, so plain serialization without
            // state still works. A state that is present but has a null dictionary is treated as a
            // caller error and throws.
            ChartSerializerState newState = o as ChartSerializerState;

            if( null == newState )
            {
                return String.Empty;
            }

            if( null == newState.MergedChartTextByChartID )
            {
                throw new ArgumentException( String.Format( "The MergedChartTextByChartID property must not be null when serializing type '{0}'.", chart.GetType() ) );
            }

            // Charts with no merge history have no key and get empty text.
            if( newState.MergedChartTextByChartID.ContainsKey( chart.ID ) )
            {
                return newState.MergedChartTextByChartID[chart.ID];
            }
            else
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// A callback that produces the merged MRN text for the chart being serialized.
        /// </summary>
        /// <param name="o">The state object.</param>
        /// <returns>The merged MRN text.</returns>
        private static string getMergedMRNText( Chart chart, object o )
        {
            // Works like getMergedChartText, but the dictionary was filled by matching on MRNumber
            // and is still keyed by chart ID.
            ChartSerializerState newState = o as ChartSerializerState;

            if( null == newState )
            {
                return String.Empty;
            }

            if( null == newState.MergedMRNTextByChartID )
            {
                throw new ArgumentException( String.Format( "The MergedMRNTextByChartID property must not be null when serializing type '{0}'.", chart.GetType() ) );
            }

            if( newState.MergedMRNTextByChartID.ContainsKey( chart.ID ) )
            {
                return newState.MergedMRNTextByChartID[chart.ID];
            }
            else
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// A callback that produces the merged MPI text for the chart being serialized.
        /// </summary>
        /// <param name="o">The state object.</param>
        /// <returns>The merged MPI text.</returns>
        private static string getMergedMPIText( Chart chart, object o )
        {
            // Works like getMergedChartText, but the dictionary was filled by matching on MPIID
            // and is still keyed by chart ID.
            ChartSerializerState newState = o as ChartSerializerState;

            if( null == newState )
            {
                return String.Empty;
            }

            if( null == newState.MergedMPITextByChartID )
            {
                throw new ArgumentException( String.Format( "The MergedMPITextByChartID property must not be null when serializing type '{0}'.", chart.GetType() ) );
            }

            if( newState.MergedMPITextByChartID.ContainsKey( chart.ID ) )
            {
                return newState.MergedMPITextByChartID[chart.ID];
            }
            else
            {
                return String.Empty;
            }
        } 
        #endregion



        #region Private Fields

        /// <summary>
        /// This static initializer calls GetBaseChart when the class is first initialized. It adds
        /// the attending physician ID and exposes the facility number under the key "FacilityID".
        /// </summary>
        private static ElementSerializer<Chart> _chart =
                        GetBaseChart()
                        .AddProperty( "AttendingPhysicianID" )
                        .AddProperty( DataConstants.AnalysisChart.FacilityNumber )
                        .RenameTo( "FacilityID" )
                        .CreateSerializer();

        #endregion
    }

    /// <summary>
    /// Holds a session plus three chart-ID-to-text dictionaries. The dictionaries are filled only
    /// in the constructor and have private setters, so after construction they are non-null and are
    /// not refreshed.
    /// </summary>
    public class ChartSerializerState : Meldanix.Data.Legacy.ISessionState
    {
        #region Constructors
        public ChartSerializerState( Session session, ChartList chartList )
        {
            // The session must be stored before the three calls below, because each one reads
            // _session.DataSourceName to create its data access object.
            this._session = session;

            this.MergedChartTextByChartID = this.getMergedChartsText( chartList );
            this.MergedMRNTextByChartID = this.getMergedMRNText( chartList );
            this.MergedMPITextByChartID = this.getMergedMPIText( chartList );
        }
        #endregion

        private Session _session = null;

        /// <summary>
        /// Assigning a value that is not a Session stores null through the as cast. Changing the
        /// session afterwards does not recompute the dictionaries.
        /// </summary>
        public object SessionObject
        {
            get { return this._session; }
            set { this._session = value as Session; }
        }

        public Dictionary<long, string> MergedChartTextByChartID
        {
            get;
            private set;
        }

        public Dictionary<long, string> MergedMRNTextByChartID
        {
            get;
            private set;
        }

        public Dictionary<long, string> MergedMPITextByChartID
        {
            get;
            private set;
        }

        private Dictionary<long, string> getMergedChartsText( ChartList chartList )
        {
            ChartHistoryDataAccess chartHistoryDataAccess = new ChartHistoryDataAccess( this._session.DataSourceName );
            // Chart IDs from the list are sent in one query. Each returned history row names the
            // chart it belongs to and one previous chart ID number.
            ChartHistoryList mergedChartsList = chartHistoryDataAccess.GetMergedChartIDNumbersForMergedChartsIDs( chartList.Convert<Chart, long>( delegate( Chart cht ){ return cht.ID; } ) );
            Dictionary<long, string> mergedChartIDTextDictionary = new Dictionary<long, string>();

            foreach( ChartHistory history in mergedChartsList )
            {
                // Several rows for the same chart are joined with ", " in the order returned. For
                // example, rows "A" then "B" for chart 7 give "A, B".
                if( mergedChartIDTextDictionary.ContainsKey( history.ChartID ) )
                {
                    mergedChartIDTextDictionary[history.ChartID] += ", " + history.PreviousChartIDNumber;
                }
                else
                {
                    mergedChartIDTextDictionary.Add( history.ChartID, history.PreviousChartIDNumber );
                }
            }

            return mergedChartIDTextDictionary;
        }

        private Dictionary<long, string> getMergedMRNText( ChartList chartList )
        {
            MedicalRecordHistoryDataAccess medicalRecordHistoryDataAccess = new MedicalRecordHistoryDataAccess( this._session.DataSourceName );
            // The query takes the charts' MRNumber values, and its rows are keyed by
            // MedicalRecordID. Those rows must be mapped back to charts below, unlike the chart
            // query, whose rows already carry the chart ID.
            MedicalRecordHistoryList mergedMRNList = medicalRecordHistoryDataAccess.GetMergedMedicalRecordNumbersForMedicalRecordIDs( chartList.Convert<Chart, long>( delegate( Chart cht ){ return cht.MRNumber; } ) );
            Dictionary<long, string> mergedMRNTextDictionary = new Dictionary<long, string>();

            foreach( MedicalRecordHistory history in mergedMRNList )
            {
                MedicalRecordHistory closureHistory = history;

                // This scans the whole list once per history row, and every chart sharing that
                // medical record ID receives the text. A chart that appears twice in the list gets
                // the number appended twice.
                foreach( Chart cht in chartList.FindAll( delegate( Chart c ){ return c.MRNumber == closureHistory.MedicalRecordID; } ) )
                {
                    if( mergedMRNTextDictionary.ContainsKey( cht.ID ) )
                    {
                        // For example, if charts 10 and 11 both have MRNumber 500 and the history
                        // rows give "M1" then "M2", both charts map to "M1, M2".
                        mergedMRNTextDictionary[cht.ID] += ", " + history.PreviousMedicalRecordNumber;
                    }
                    else
                    {
                        mergedMRNTextDictionary.Add( cht.ID, history.PreviousMedicalRecordNumber );
                    }
                }
            }

            return mergedMRNTextDictionary;
        }

        private Dictionary<long, string> getMergedMPIText( ChartList chartList )
        {
            MasterPatientIndexHistoryDataAccess mpiHistoryDataAccess = new MasterPatientIndexHistoryDataAccess( this._session.DataSourceName );
            // The query takes each chart's MPIID. The rows are then mapped back to charts the same
            // way as the MRN history, matching on MasterPatientIndexID.
            MasterPatientIndexHistoryList mergedMPIList = mpiHistoryDataAccess.GetMergedMasterPatientIndexNumbersForMasterPatientIndexIDs( chartList.Convert<Chart, long>( delegate( Chart cht ){ return cht.MPIID; } ) );
            Dictionary<long, string> mergedMPITextDictionary = new Dictionary<long, string>();

            foreach( MasterPatientIndexHistory mpiHistory in mergedMPIList )
            {
                MasterPatientIndexHistory closureMPIHistory = mpiHistory;

                // Every chart with a matching MPIID receives each previous index number, joined
                // with ", " when a chart has more than one.
                foreach( Chart cht in chartList.FindAll( delegate( Chart c ){ return c.MPIID == closureMPIHistory.MasterPatientIndexID; } ) )
                {
                    if( mergedMPITextDictionary.ContainsKey( cht.ID ) )
                    {
                        mergedMPITextDictionary[cht.ID] += ", " + mpiHistory.PreviousMasterPatientIndexNumber;
                    }
                    else
                    {
                        mergedMPITextDictionary.Add( cht.ID, mpiHistory.PreviousMasterPatientIndexNumber );
                    }
                }
            }

            return mergedMPITextDictionary;
        }
    }
}
