using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.IHE
{
	/// <summary>
	/// A class representing the real properties of a Document Entry XCode.
	/// </summary>
	public class IHEDocumentEntryXCode
	{
		/// <summary>
		/// The constructor which takes the schema object.
		/// </summary>
		/// <param name="docXcode">The model object.</param>
		public IHEDocumentEntryXCode(FenteLor.ihedocumententryxcode docXcode)
		{
			// The schema object is kept as given, so the properties below read its current field
			// values on every access.
			DocumentEntryXCode = docXcode;
		}
		internal FenteLor.ihedocumententryxcode DocumentEntryXCode { get; }
		/// <summary>
		/// Document Entry ID.
		/// </summary>
		public long DocumentEntryID
		{
			get { return DocumentEntryXCode.iheregistryobjnum; }
		}

		/// <summary>
		/// Coded Value ID.
		/// </summary>
		public long CodedValueID
		{
			get { return DocumentEntryXCode.ihecodedvaluenum; }
		}

		/// <summary>
		/// Attribute ID.
		/// </summary>
		public long AttributeID
		{
			get { return DocumentEntryXCode.iheattributenum; }
		}

		/// <summary>
		/// Gets Document Entry XCode object based on the ID passed in.
		/// </summary>
		/// <param name="root">The root object.</param>
		/// <param name="ID">The ID to load from.</param>
		/// <returns>An enumerable of Document Entry xcode objects.</returns>
		public static IEnumerable<IHEDocumentEntryXCode> FromID(IDataAccessRoot root, long ID)
		{
			// All matching rows come from the data access layer, so one document entry can yield
			// several coded value links.
			return root.DocumentEntryXCodeDataAccess.FromID(ID);
		}
	}
}
