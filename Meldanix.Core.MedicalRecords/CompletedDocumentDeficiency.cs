/*
 * Wraps one row of the completed document deficiency table (Schema.completeddocdfcy) behind the
 * IDeficiency interface, so that finished deficiencies can be handled alongside other deficiency
 * kinds. Most properties read and write columns of the wrapped dataObject directly. The related
 * document and chart are loaded lazily through the session and then cached, and the ChartID setter
 * drops the cached chart when the ID changes. The record reports a fixed state: Status is always
 * Confirmed, StatusAbbreviation is "Comp", and workflow calls such as Accept, Reject, Confirm and
 * Delete throw InvalidOperationException. Static helpers pass queries to
 * CompletedDocumentDeficiencyDataAccess, and CompletedDocumentDeficiencyList skips any item whose
 * ID is already in the list.
 */
using Schema = FenteLor;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Linq;
using System.Xml;
using System.Web;
using System.Collections.Generic;

using Meldanix;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Common.MedicalRecords;
using Meldanix.Common.Core.Healthcare;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// The two VirtualColumn attributes declare ptfirstname (VarChar, 40) and ptlastname (VarChar,
    /// 100) and name the private fields _patientFirstName and _patientLastName as their Property.
    /// These fields back PatientFirstName and PatientLastName, and nothing else in this class
    /// writes them beyond their initial empty strings.
    /// </summary>
    [VirtualColumn( "ptfirstname", DataType.VarChar, 40, Property = "_patientFirstName" )]
    [VirtualColumn( "ptlastname", DataType.VarChar, 100, Property = "_patientLastName" )]
    public class CompletedDocumentDeficiency : CoreDataObjectContainerSessionBased<Schema.completeddocdfcy> , IDeficiency, IDataIndexedById
    {
        /// <summary>
        /// Cache for the Document property, filled on first read from DocumentID or by the setter.
        /// Unlike _chart, it is not reset when DocumentID changes, so a document that is already
        /// loaded stays until Document is assigned again.
        /// </summary>
        private MedicalRecordsDocument _document;
        /// <summary>
        /// Cache for the Chart property. It is loaded on demand when ChartID is positive and set
        /// back to null by the ChartID setter whenever the stored chart number actually changes.
        /// </summary>
        private Chart
            _chart;
        /// <summary>
        /// Both names start as empty strings rather than null, so PatientFirstName and
        /// PatientLastName return an empty string until the fields are filled.
        /// </summary>
        private string _patientFirstName = string.Empty;
        private string _patientLastName = string.Empty;

        /// <summary>
        /// Calls only the base constructor and assigns neither SessionObject nor dataObject. Any
        /// property that reads a column, or any lookup that uses Session, therefore depends on
        /// those being set before use.
        /// </summary>
        public CompletedDocumentDeficiency() : base( )
        {
        }

        /// <summary>
        /// Binds an existing row to a session. The session is later used by the lazy Document and
        /// Chart loads, by Save, and by the physician lookups in GetAsXML.
        /// </summary>
        public CompletedDocumentDeficiency( Session session, Schema.completeddocdfcy completedDocumentDeficiencyDO ) : base( )
        {
            SessionObject = session;
            dataObject = completedDocumentDeficiencyDO;
        }

        #region IDeficiency Implementation

        #region Common Get / Set Properties
        /// <summary>
        /// This is an auto-property, not a column mapping, so its value lives only on this instance
        /// and is never read from or written to dataObject.
        /// </summary>
        public long ExternalMissingInfoDocumentTypeID
        {
            get; set;
        }

        public long FacilityID
        {
            get
            {
                throw new NotImplementedException( );
            }
        }
        #region Flags
        /// <summary>
        /// The raw bitmask stored in the flags column. IsPhysicianQuery tests the
        /// DocumentDeficiencyFlags.PhysicianQuery bit in it, and any other bits are left as stored.
        /// </summary>
        internal long Flags
        {
            get
            {
                return dataObject.flags;
            }
            set
            {
                dataObject.flags = value;
            }
        }
        #endregion

        #region ID
        /// <summary>
        /// Maps to the dfcynum column. CompletedDocumentDeficiencyList uses this ID to detect
        /// duplicates, and GetAsXML writes it as DeficiencyID.
        /// </summary>
        public long ID
        {
            get
            {
                return dataObject.dfcynum;
            }
            set
            {
                dataObject.dfcynum = value;
            }
        }
        #endregion

        #region IsPhysicianQuery
        public bool IsPhysicianQuery
        {
            get
            {
                return ( FlagUtility.IsFlagSet<DocumentDeficiencyFlags>( Flags, DocumentDeficiencyFlags.PhysicianQuery ) );
            }
        }
        #endregion

        #region IsUnsentPhysicianQuery
        public bool IsUnsentPhysicianQuery
        {
            get
            {
                // Status is fixed at Confirmed in this class and never returns New, so this
                // property is false for every instance, whatever the physician query flag holds.
                return ( IsPhysicianQuery && Status == DeficiencyStatus.New );
            }
        }
        #endregion

        #region DeficiencyType
        public Meldanix.Common.MedicalRecords.DeficiencyType Type
        {
            get
            {
                // The stored long is cast to the enum without a range check, so a column value
                // with no matching member comes back as an undefined DeficiencyType value rather
                // than raising an error.
                return (Meldanix.Common.MedicalRecords.DeficiencyType)dataObject.dfcytype;
            }
            set
            {
                dataObject.dfcytype = (long)value;
            }
        }
        #endregion

        #region TypeAbbreviation
        public string TypeAbbreviation
        {
            get
            {
                // The abbreviation depends on both the type and the physician query flag, so two
                // deficiencies of the same Type can abbreviate differently when only one of them
                // carries the PhysicianQuery bit.
                return Deficiency.GetDeficiencyTypeAbbreviation( Type, IsPhysicianQuery );
            }
        }
        #endregion

        #region DeficiencyMessage
        public string DeficiencyMessage
        {
            get
            {
                return dataObject.dfcymessage;
            }
            set
            {
                dataObject.dfcymessage = value;
            }
        }
        #endregion

        #region ChartID
        public long ChartID
        {
            get
            {
                return dataObject.chtnum;
            }
            set
            {
                // The cached chart is cleared only when the number really changes. Example: with
                // chart 10 loaded, setting ChartID to 10 keeps the cache, while setting it to 12
                // writes 12 to chtnum, sets _chart to null, and the next Chart read loads chart
                // 12.
                long existingValue = dataObject.chtnum;
                if ( value != existingValue )
                {
                    dataObject.chtnum = value;
                    _chart = null;
                }
            }
        }
        #endregion

        #region DelinquencyLevel
        public long DelinquencyLevel
        {
            get
            {
                return dataObject.delinqlevel;
            }
            set
            {
                dataObject.delinqlevel = value;
            }
        }
        #endregion

        #region DelinquencyLevelColor
        public long DelinquencyLevelColor
        {
            get
            {
                // The completed deficiency class does not convert its delinqlevel to the system colors.
                // Instead it is still using the legacy color system provided by OB5, so the DelinquencyLevelColor
                // getter always returns -1.
                return -1;
            }
        }
        #endregion

        #region DelinquencyLevelAbbreviationName
        /// <summary>
        /// Always empty for this class. GetAsXML still emits a DelinquencyLevelAbbreviationName
        /// element, which therefore has no text.
        /// </summary>
        public string DelinquencyLevelAbbreviationName
        {
            get
            {
                return string.Empty;
            }
        }
        #endregion

        #region Document
        public MedicalRecordsDocument Document
        {
            get
            {
                // The document is fetched once with the current Session and DocumentID and then
                // reused. If GetDocument yields null, the cache stays empty and the lookup runs
                // again on every read.
                if ( _document == null )
                {
                    _document = MedicalRecordsDocument.GetDocument( Session, DocumentID );
                }
                return _document;
            }
            set
            {
                _document = value;
            }
        }
        #endregion

        #region DocumentID
        public long DocumentID
        {
            get
            {
                return dataObject.itemnum;
            }
            set
            {
                dataObject.itemnum = value;
            }
        }
        #endregion

        #region DocumentTypeID
        public long DocumentTypeID
        {
            get
            {
                return dataObject.itemtypenum;
            }
            set
            {
                dataObject.itemtypenum = value;
            }
        }
        #endregion

        #region DocumentTypeName
        /// <summary>
        /// Always empty here. GetAsXML takes the type name from the loaded
        /// Document.DocumentTypeName instead of using this property.
        /// </summary>
        public string DocumentTypeName
        {
            get
            {
                return string.Empty;
            }
        }
        #endregion

        #region PageNumber
        public long PageNumber
        {
            get
            {
                return dataObject.pagenum;
            }
            set
            {
                dataObject.pagenum = value;
            }
        }
        #endregion

        #region NoteID
        public long NoteID
        {
            get
            {
                return dataObject.notenum;
            }
            set
            {
                dataObject.notenum = value;
            }
        }
        #endregion

        #region AnalystNumber
        public long AnalystNumber
        {
            get
            {
                return dataObject.analystnum;
            }
            set
            {
                dataObject.analystnum = value;
            }
        }
        #endregion

        #region DateAdded
        public DateTime DateAdded
        {
            get
            {
                return dataObject.dateadded;
            }
            set
            {
                dataObject.dateadded = value;
            }
        }
        #endregion

        #region ReviewStatus
        public ReviewStatus ReviewStatus
        {
            get
            {
                // The getter returns the constant ReviewStatus.New and does not read any column.
                return Common.MedicalRecords.ReviewStatus.New;
            }
            set
            {
                throw new NotImplementedException( "CompletedDocumentDeficiency.ReviewStatus not implemented" );
            }
        }
        #endregion

        #region PhysicianAssignedNumber
        public long PhysicianAssignedNumber
        {
            get
            {
                return dataObject.physassignednum;
            }
            set
            {
                dataObject.physassignednum = value;
            }
        }
        #endregion

        #region PhysicianCompletedNumber
        public long PhysicianCompletedNumber
        {
            get
            {
                return dataObject.physcompletednum;
            }
            set
            {
                dataObject.physcompletednum = value;
            }
        }
        #endregion

        #region PhysicianDecisionDate
        public DateTime PhysicianDecisionDate
        {
            get
            {
                return dataObject.physdecisiondate;
            }
            set
            {
                dataObject.physdecisiondate = value;
            }
        }
        #endregion

        #region AttendingPhysicianID
        public long AttendingPhysicianID
        {
            get
            {
                throw new NotImplementedException( );
            }
            set
            {
                throw new NotImplementedException( );
            }
        }
        #endregion

        #region ChartStatus
        public long ChartStatus
        {
            get
            {
                throw new NotImplementedException( );
            }
            set
            {
                throw new NotImplementedException( );
            }
        }
        #endregion

        #region CanAddDeficiency
        public bool CanAddDeficiency
        {
            get
            {
                // Always false, so callers that check this flag will not add further deficiencies
                // through a completed record.
                return false;
            }
            set
            {
                throw new NotImplementedException( string.Format( "Setter not implemented. Failed to set value {0}.", value ) );
            }
        }
        #endregion

        #region ReanalystNumber
        public long ReanalystNumber
        {
            get
            {
                return dataObject.reanalystnum;
            }
            set
            {
                dataObject.reanalystnum = value;
            }
        }
        #endregion

        #region ResidentAssignedID
        public long ResidentAssignedID
        {
            get
            {
                return dataObject.resassignednum;
            }
            set
            {
                dataObject.resassignednum = value;
            }
        }
        #endregion

        #region ResidentDecisionDate
        public DateTime ResidentDecisionDate
        {
            get
            {
                return dataObject.resdecisiondate;
            }
            set
            {
                dataObject.resdecisiondate = value;
            }
        }
        #endregion

        #region DateReanalyzed
        public DateTime DateReanalyzed
        {
            get
            {
                return dataObject.datereanalyzed;
            }
            set
            {
                dataObject.datereanalyzed = value;
            }
        }
        #endregion

        #region PatientFirstName
        public string PatientFirstName
        {
            get
            {
                return _patientFirstName;
            }
        }
        #endregion

        #region PatientLastName
        public string PatientLastName
        {
            get
            {
                return _patientLastName;
            }
        }
        #endregion

        #region Chart
        public Chart Chart
        {
            get
            {
                // A chart is looked up only when nothing is cached and ChartID is greater than
                // zero. With ChartID at 0 or below and no chart assigned, the getter returns null,
                // and every property below that dereferences Chart needs a chart to be present.
                if ( _chart == null && ChartID > 0 )
                {
                    Data.ChartDataAccess chartDataAccess = new Data.ChartDataAccess( this.Session );
                    _chart = chartDataAccess.GetChart( ChartID);
                }
                return _chart;
            }
            set
            {
                _chart = value;
                // Assigning null stores ChartID 0. Through the check above, later reads then
                // return null without querying ChartDataAccess.
                ChartID = _chart != null ? _chart.ID : 0;
            }
        }
        #endregion

        #region Status
        public DeficiencyStatus Status
        {
            get
            {
                // The status of a completed record is fixed. Reads always give Confirmed, and any
                // write throws InvalidOperationException, whatever value is passed.
                return DeficiencyStatus.Confirmed;
            }
            set
            {
                throw new InvalidOperationException( "Unable to set CompletedDocumentDeficiency Status" );
            }
        }
        #endregion

        #region StatusAbbreviation
        public string StatusAbbreviation
        {
            get
            {
                // This constant is what GetAsXML writes into the Status element for every
                // completed deficiency.
                return "Comp";
            }
        }
        #endregion

        #region RejectReason
        public string RejectReason
        {
            get
            {
                return string.Empty;
            }
            set
            {
                throw new InvalidOperationException( "Unable to set CompletedDocumentDeficiency RejectReason" );
            }
        }
        #endregion

        #region AnalystID
        /// <summary>
        /// AnalystID and AnalystNumber read and write the same analystnum column, so a write
        /// through either name changes both. ReanalystID and ReanalystNumber, PhysicianCompletedID
        /// and PhysicianCompletedNumber, and PhysicianAssignedID and PhysicianAssignedNumber are
        /// paired on shared columns in the same way.
        /// </summary>
        public long AnalystID
        {
            get
            {
                return dataObject.analystnum;
            }
            set
            {
                dataObject.analystnum = value;
            }
        }
        #endregion

        #region ReanalystID
        public long ReanalystID
        {
            get
            {
                return dataObject.reanalystnum;
            }
            set
            {
                dataObject.reanalystnum = value;
            }
        }
        #endregion

        #region PhysicianCompletedID
        public long PhysicianCompletedID
        {
            get
            {
                return dataObject.physcompletednum;
            }
            set
            {
                dataObject.physcompletednum = value;
            }
        }
        #endregion

        #region PhysicianAssignedID
        public long PhysicianAssignedID
        {
            get
            {
                return dataObject.physassignednum;
            }
            set
            {
                dataObject.physassignednum = value;
            }
        }
        #endregion

        public string SecondarySignerName
        {
            get
            {
                throw new NotImplementedException( "Required by the Meldanix.Core.MedicalRecords.IDeficiency interface" );
            }
            set
            {
                throw new NotImplementedException( string.Format( "Setter not implemented. Required by the Meldanix.Core.MedicalRecords.IDeficiency interface for value {0}", value ) );
            }
        }

        public bool Stat
        {
            get
            {
                // Only a stored value of exactly 1 reads as true, and any other number, including
                // 2 or -1, reads as false. The setter writes only 1 or 0.
                return dataObject.stat == 1;
            }
            set
            {
                dataObject.stat = value ? 1 : 0;
            }
        }

        public long HoursTillSuspend
        {
            get
            {
                // The getter always returns 0, and the setter throws InvalidOperationException, so
                // this value cannot change on a completed record.
                return 0;
            }
            set
            {
                throw new InvalidOperationException(string.Format( "Setter not implemented. Unable to set CompletedDocumentDeficiency HoursTillSuspend to value {0}.", value ));
            }
        }

        public string MedicalRecordNumber
        {
            // Dereferences Chart, so it needs a positive ChartID or an assigned chart, or reading
            // it fails on a null chart.
            get { return this.Chart.MedicalRecordNumber; }
        }

        #region Unused properties
        /// <summary>
        /// An in-memory auto-property with no column behind it. GetAsXML writes its current value
        /// as the TabID element.
        /// </summary>
        public long TabID
        {
            get; set;
        }

        public string ChartIDNumber
        {
            // Both accessors go through the loaded Chart. The setter changes the cached Chart
            // instance, not a column of this deficiency's own row.
            get { return this.Chart.ChartIDNumber; }
            set { this.Chart.ChartIDNumber = value; }
        }

        public string DictationJobID
        {
            get
            {
                // Not supported by this type of deficiency, however may be required by the IDeficiency interface.
                return string.Empty;
            }
            set
            {
                // This setter throws MedicalRecordsException, whereas the other blocked setters in
                // this class throw InvalidOperationException, so a caller catching one of those
                // types will not catch the other.
                throw new MedicalRecordsException( "Unable to set CompletedDocumentDeficiency.DictationJobID" );
            }
        }

        /// <summary>
        /// Not used for Completed Document Deficiencies
        /// A constant value is returned for cases where interface usage requires it
        /// </summary>
        public DeficiencyDisplayStatus DisplayStatus
        {
            get
            {
                return DeficiencyDisplayStatus.Press;
            }
        }

        /// <summary>
        /// Not used for Completed Document Deficiencies
        /// An empty date is returned for cases where interface usage requires it
        /// </summary>
        public DateTime ProcedureDate
        {
            get
            {
                return BelviZaEmptyTime.Value;
            }
        }

        /// <summary>
        /// Not used for Completed Document Deficiencies
        /// An empty date is returned for cases where interface usage requires it
        /// </summary>
        public DateTime DischargeDate
        {
            get
            {
                return BelviZaEmptyTime.Value;
            }
        }
        #endregion
        #endregion // Common Get / Set Properties

        #region Common Get-Only Properties
        /// <summary>
        /// Every get-only property in this region reads straight from Chart. Each one triggers the
        /// lazy chart load on first use and needs ChartID to be positive or a chart to be assigned
        /// first.
        /// </summary>
        public string AdmitSource
        {
            get
            {
                return Chart.AdmitSource;
            }
        }

        public DateTime AdmitDate
        {
            get
            {
                return Chart.AdmitDate;
            }
        }

        public long AdmitPhysicianID
        {
            get
            {
                return Chart.AdmittingPhysicianID;
            }
        }

        public long AdmitTypeID
        {
            get
            {
                // Dereferences both Chart and Chart.AdmitType, so the loaded chart must also carry
                // an admit type for this property to return a value.
                return Chart.AdmitType.ID;
            }
        }

        public string ChartTitle
        {
            get
            {
                return Chart.Name;
            }
        }

        public long DepartmentID
        {
            get
            {
                return Chart.DepartmentNumber;
            }
        }

        public string PatientMiddleName
        {
            get
            {
                return Chart.PatientMiddleName;
            }
        }

        public string PatientDisposition
        {
            get
            {
                return Chart.PatientDisposition;
            }
        }

        public string FinancialClass
        {
            get
            {
                return Chart.FinancialClass;
            }
        }

        public string ServiceDescription
        {
            get
            {
                return Chart.ServiceDescription;
            }
        }

        public string MPINumber
        {
            get
            {
                return Chart.MasterPatientIndexNumber;
            }
        }

        public DateTime PatientDOB
        {
            get
            {
                return Chart.PatientDOB;
            }
        }

        public string PatientSSN
        {
            get
            {
                return Chart.PatientSSN;
            }
        }

        public string Payor
        {
            get
            {
                return Chart.PayorDescription;
            }
        }

        public long PrimaryCarePhysicianID
        {
            get
            {
                return Chart.PrimaryCarePhysicianID;
            }
        }

        public long ReferringPhysicianID
        {
            get
            {
                return Chart.ReferringPhysicianID;
            }
        }

        public decimal TotalCharges
        {
            get
            {
                return Chart.TotalCharges;
            }
        }
        #endregion

        #region Functions
        #region Save Method
        public void Save()
        {
            // A new CompletedDocumentDeficiencyDataAccess bound to this instance's session is
            // created on each call and handed this object. Nothing about the data access is kept
            // between saves.
            new Meldanix.Core.MedicalRecords.Data.CompletedDocumentDeficiencyDataAccess(Session).Save(this);
        }
        #endregion

        #region ReassignReanalyst
        /// <summary>
        /// Reassigning the reanalyst is not available on this subclass, and any call throws
        /// NotImplementedException.
        /// </summary>
        public void ReassignReanalyst( long userID )
        {
            throw new NotImplementedException( "This method is not supported in this sub-class" );
        }
        #endregion

        #region GetAsXML
        /// <summary>
        /// Builds a DocumentDeficiency element that parentXmlDoc owns but does not attach, so the
        /// caller must append the returned node itself. Plain values are set as InnerText, which
        /// escapes markup. Free text such as the type abbreviation, the message, the document name
        /// and type, and the assigned physician name is wrapped in CDATA. Reading Document and the
        /// two Physician.FromID calls may each query the database.
        /// </summary>
        public System.Xml.XmlNode GetAsXML( System.Xml.XmlDocument parentXmlDoc )
        {
            System.Xml.XmlNode node = parentXmlDoc.CreateElement( "DocumentDeficiency" );

            appendChildToNode( parentXmlDoc, node, "DeficiencyID", System.Convert.ToString( ID ) );
            appendChildToNode( parentXmlDoc, node, "DeficiencyType", ( XmlNode )parentXmlDoc.CreateCDataSection( TypeAbbreviation ) );
            appendChildToNode( parentXmlDoc, node, "Status", StatusAbbreviation );
            appendChildToNode( parentXmlDoc, node, "DeficiencyMessage", ( XmlNode )parentXmlDoc.CreateCDataSection( DeficiencyMessage ) );
            appendChildToNode( parentXmlDoc, node, "DocumentID", System.Convert.ToString( DocumentID ) );
            // Reading Document here triggers the lazy load, and both this line and the next need
            // that load to return a document, or Name and DocumentTypeName fail on null.
            appendChildToNode( parentXmlDoc, node, "DocumentName", ( XmlNode )parentXmlDoc.CreateCDataSection( Document.Name ) );
            appendChildToNode( parentXmlDoc, node, "DocumentType", ( XmlNode )parentXmlDoc.CreateCDataSection( Document.DocumentTypeName ) );
            appendChildToNode( parentXmlDoc, node, "NoteID", System.Convert.ToString( NoteID ) );
            // Convert.ToString formats the DateTime with the current culture, so the text of
            // DateAdded depends on the culture of the thread running this.
            appendChildToNode( parentXmlDoc, node, "DateAdded", System.Convert.ToString( DateAdded ) );
            appendChildToNode( parentXmlDoc, node, "ChartID", System.Convert.ToString( ChartID ) );
            appendChildToNode( parentXmlDoc, node, "PhysicianAssignedID", System.Convert.ToString( PhysicianAssignedID ) );
            appendChildToNode( parentXmlDoc, node, "ResidentAssignedID", System.Convert.ToString( ResidentAssignedID ) );
            // If no physician comes back for ResidentAssignedID, the element falls back to the
            // literal "n/a". Otherwise it takes the physician's SignatureName rather than the
            // FullName used for the assigned physician below.
            Physician physician = Physician.FromID( Session, ResidentAssignedID, true );
            string residentAssignedName = "n/a";
            if ( physician != null )
            {
                residentAssignedName = physician.SignatureName;
            }
            appendChildToNode( parentXmlDoc, node, "ResidentAssignedName", residentAssignedName );
            appendChildToNode( parentXmlDoc, node, "DelinquencyLevel", System.Convert.ToString( DelinquencyLevel ) );
            appendChildToNode( parentXmlDoc, node, "DelinquencyLevelAbbreviationName", System.Convert.ToString( DelinquencyLevelAbbreviationName ) );
            appendChildToNode( parentXmlDoc, node, "DelinquencyLevelColor", System.Convert.ToString( DelinquencyLevelColor ) );
            // Convert.ToString on a bool yields "True" or "False", so IsPhysQuery and
            // IsUnsentPhysQuery carry those exact words.
            appendChildToNode( parentXmlDoc, node, "IsPhysQuery", System.Convert.ToString( IsPhysicianQuery ) );
            appendChildToNode( parentXmlDoc, node, "IsUnsentPhysQuery", System.Convert.ToString( IsUnsentPhysicianQuery ) );

            Physician assignedPhysician = Physician.FromID( Session, PhysicianAssignedID, true );
            // When no physician is found for PhysicianAssignedID, the CDATA text is "NO PHYSICIAN"
            // instead of a name.
            string physicianAssigned = assignedPhysician != null ? assignedPhysician.FullName : "NO PHYSICIAN";
            appendChildToNode( parentXmlDoc, node, "PhysicianAssigned", ( XmlNode )parentXmlDoc.CreateCDataSection( physicianAssigned ) );

            appendChildToNode( parentXmlDoc, node, "TabID", TabID.ToString( ) );

            return node;
        }
        #endregion

        #region Delete Method
        /// <summary>
        /// A completed deficiency cannot be deleted through this interface, and every call throws
        /// InvalidOperationException without touching the row. DeleteSigned, ResetToCompletion and
        /// both message update methods below behave the same way.
        /// </summary>
        public bool Delete()
        {
            throw new InvalidOperationException( "Unable to invoke CompletedDocumentDeficiency Delete" );
        }
        #endregion

        #region DeleteSigned
        public void DeleteSigned()
        {
            throw new InvalidOperationException( "Unable to invoke CompletedDocumentDeficiency DeleteSigned" );
        }
        #endregion

        #region ResetToCompletion
        public void ResetToCompletion()
        {
            throw new InvalidOperationException( "Unable to invoke CompletedDocumentDeficiency ResetToCompletion" );
        }
        #endregion

        #region UpdateDeficiencyMessage
        public void UpdateDeficiencyMessage()
        {
            throw new InvalidOperationException( "Unable to invoke CompletedDocumentDeficiency UpdateDeficiencyMessage" );
        }
        #endregion

        #region UpdateDeficiencyMessageAndDictationJobID Method
        public void UpdateDeficiencyMessageAndDictationJobID()
        {
            throw new InvalidOperationException( "Unable to invoke CompletedDocumentDeficiency UpdateDeficiencyMessageAndDictationJobID" );
        }
        #endregion

        #region Accept
        /// <summary>
        /// Accepting, rejecting, confirming, resubmitting and marking or clearing stat all throw
        /// InvalidOperationException on a completed record, whatever their arguments are.
        /// </summary>
        public void Accept( Physician physician )
        {
            throw new InvalidOperationException( "Unable to invoke CompletedDocumentDeficiency Accept" );
        }

        public void Accept( Physician physician, bool isCovering )
        {
            throw new InvalidOperationException( "Unable to invoke CompletedDocumentDeficiency Accept" );
        }
        #endregion

        #region Reject
        public void Reject( Physician physician, string reason, bool isCovering )
        {
            throw new InvalidOperationException( "Unable to invoke CompletedDocumentDeficiency Reject" );
        }
        #endregion

        #region Confirm
        public void Confirm()
        {
            throw new InvalidOperationException( "Unable to invoke CompletedDocumentDeficiency Confirm" );
        }
        #endregion

        #region Resubmit
        public long Resubmit()
        {
            throw new InvalidOperationException( "Unable to invoke CompletedDocumentDeficiency Resubmit" );
        }
        #endregion

        #region Stat Methods
        public void MarkStat( bool resubmitRejectedDeficiency )
        {
            throw new InvalidOperationException( "Unable to invoke CompletedDocumentDeficiency MarkStat" );
        }

        public void ClearStat()
        {
            throw new InvalidOperationException( "Unable to invoke CompletedDocumentDeficiency ClearStat" );
        }
        #endregion
        #endregion // Functions

        #region Chart View Data Sources
        /// <summary>
        /// Neither chart metadata accessor is available for completed deficiencies, and both throw
        /// NotSupportedException for any data source name and type.
        /// </summary>
        public string GetChartMetaDataValueForDisplay( string dataSourceName, ChartMetaDataType chartMetaDataType )
        {
            throw new NotSupportedException( );
        }

        public object GetChartMetaDataValue( string dataSourceName, ChartMetaDataType chartMetaDataType )
        {
            throw new NotSupportedException( );
        }
        #endregion
        #endregion // IDeficiency Implementation

        #region Helper Methods
        private static void appendChildToNode( XmlDocument document, XmlNode node, string name, string value )
        {
            // The string overload sets InnerText, which escapes markup characters, so a value that
            // contains angle brackets becomes text and never a child element.
            XmlNode childNode = document.CreateElement( name );
            childNode.InnerText = value;
            node.AppendChild( childNode );
        }

        private static void appendChildToNode( XmlDocument document, XmlNode node, string name, XmlNode child )
        {
            XmlNode childNode = document.CreateElement( name );
            // The child must have been created by the same XmlDocument. Passing a node from
            // another document makes AppendChild throw ArgumentException, which is why GetAsXML
            // builds its CDATA sections from parentXmlDoc.
            childNode.AppendChild( child );
            node.AppendChild( childNode );
        }
        #endregion

        internal static long GetPhysicianQueryCountForChart(Session session, long chartID)
        {
            // Each static helper builds a fresh data access object from the caller's session and
            // returns its result unchanged. The two chart helpers are internal to the assembly,
            // while GetDeficienciesForDocument is public.
            Meldanix.Core.MedicalRecords.Data.CompletedDocumentDeficiencyDataAccess cddDa = new Data.CompletedDocumentDeficiencyDataAccess(session);
            return cddDa.GetPhysicianQueryCountForChart(chartID);
        }
        internal static List<PhysicianQuery> GetPhysicianQueriesForChart(Session session, long chartID)
        {
            Meldanix.Core.MedicalRecords.Data.CompletedDocumentDeficiencyDataAccess cddDa = new Data.CompletedDocumentDeficiencyDataAccess(session);
            return cddDa.GetPhysicianQueriesForChart( chartID );
        }

        public static CompletedDocumentDeficiencyList GetDeficienciesForDocument(Session session, long documentId, DeficiencyType deficiencyType)
        {
            Meldanix.Core.MedicalRecords.Data.CompletedDocumentDeficiencyDataAccess cddDa = new Data.CompletedDocumentDeficiencyDataAccess(session);

            // The deficiencyType argument is passed through to GetDeficienciesOnDocument, which
            // returns the list for this document ID.
            return cddDa.GetDeficienciesOnDocument(documentId, deficiencyType);
        }
    }


    /// <summary>
    /// The list type returned by GetDeficienciesForDocument. Its Add override looks up each
    /// incoming item's ID with Find and skips items whose ID is already present.
    /// </summary>
    public class CompletedDocumentDeficiencyList : DataObjectList<CompletedDocumentDeficiency>
    {
        /// <summary>
        /// This method will check to see if there is an existing item in the 
        /// collection with the ID specified in the provided item. If so, it
        /// will not add the provided item to the collection. If no existing
        /// item in the collection matching the ID from the provided item is
        /// found, the item is added.
        /// </summary>
        /// <param name="item"></param>
        public override void Add( CompletedDocumentDeficiency item )
        {
            // duplicates won't hurt list so just prevent obvious duplicating for effeciency
            if (null == this.Find( item.ID ))
            {
                // When IDs repeat, the item added first stays and later copies are dropped without
                // replacing it. For example, adding IDs 5, 7 and then 5 again leaves two items. A
                // null item throws when item.ID is read.
                base.Add( item );
            }
        }
    }
}
