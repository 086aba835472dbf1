/*
 * Exposes the columns of one emrdocument record under readable property names. Each getter and
 * setter reads or writes the matching field of the dataObject held by the DataObjectContainer
 * base, with no conversion or validation in between, so every change lands directly on that
 * underlying record object.
 */
using Meldanix.Data.Legacy;
using FenteLor;
using System;

namespace Meldanix.Core.Data
{
	/// <summary>
	/// Each accessor dereferences dataObject, so the base must have populated it before any
	/// property here is read or written.
	/// </summary>
	internal class EmrDocument : DataObjectContainer<emrdocument>
	{
		/// <summary>
		/// ArchiveFlags and IsCompleted are stored as long, so callers pass numeric values rather
		/// than a bool or an enum.
		/// </summary>
		internal long ArchiveFlags
		{
			get { return dataObject.archiveflags; }
			set { dataObject.archiveflags = value; }
		}

		internal string CareLocation
		{
			get { return dataObject.carelocation; }
			set { dataObject.carelocation = value; }
		}

		internal DateTime ClinicDate
		{
			get { return dataObject.clinicdate; }
			set { dataObject.clinicdate = value; }
		}

		internal string CompleteOrder
		{
			get { return dataObject.completeorder; }
			set { dataObject.completeorder = value; }
		}

		internal DateTime DateCompleted
		{
			get { return dataObject.datecompleted; }
			set { dataObject.datecompleted = value; }
		}

		/// <summary>
		/// DocumentTypeComment and GeneralComment map to the shortened fields doctypecomment and
		/// gencomment.
		/// </summary>
		internal string DocumentTypeComment
		{
			get { return dataObject.doctypecomment; }
			set { dataObject.doctypecomment = value; }
		}

		internal string GeneralComment
		{
			get { return dataObject.gencomment; }
			set { dataObject.gencomment = value; }
		}

		internal long IsCompleted
		{
			get { return dataObject.iscompleted; }
			set { dataObject.iscompleted = value; }
		}

		/// <summary>
		/// DocumentID is backed by the itemnum field, so the document's identifier appears as
		/// itemnum in the underlying data object.
		/// </summary>
		internal long DocumentID
		{
			get { return dataObject.itemnum; }
			set { dataObject.itemnum = value; }
		}

		internal string PatientChart
		{
			get { return dataObject.patientchart; }
			set { dataObject.patientchart = value; }
		}

		internal DateTime PatientDateOfBirth
		{
			get { return dataObject.patientdob; }
			set { dataObject.patientdob = value; }
		}

		internal string PatientFirstName
		{
			get { return dataObject.patientfirst; }
			set { dataObject.patientfirst = value; }
		}

		internal string PatientID
		{
			get { return dataObject.patientid; }
			set { dataObject.patientid = value; }
		}

		internal string PatientLastName
		{
			get { return dataObject.patientlast; }
			set { dataObject.patientlast = value; }
		}

		internal string PatientMiddleName
		{
			get { return dataObject.patientmiddle; }
			set { dataObject.patientmiddle = value; }
		}

		internal string PatientSocialSecurityNumber
		{
			get { return dataObject.patientssn; }
			set { dataObject.patientssn = value; }
		}

		internal string ProviderList
		{
			get { return dataObject.providerlist; }
			set { dataObject.providerlist = value; }
		}
	}
}
