using Meldanix.Common;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Configuration.Repository.Items.Helpers
{
	/// <summary>
	/// Used to represent Fields contained in a <see cref="UnityForm"/>.
	/// </summary>
	public class UnityFormField
	{
		#region Fields
		private UnityForm _unityForm;
		private uffield _dataObject;
		#endregion

		/// <summary>
		/// The kinds of field (<see cref="Type"/>) the workflow tasks test, as
		/// Meldanix.Common.Forms.FormsFieldType numbers: a data field, bound to a keyword, and a
		/// document attachment field.
		/// </summary>
		public enum FieldType : long
		{
			Keyword = 0,
			Attachment = 4,
		}

		/// <summary>
		/// Where a field's value comes from (<see cref="Source"/>), as Meldanix.Common.Forms.FieldSource
		/// numbers: the form's own data, or another module (the agenda item's type).
		/// </summary>
		public enum KeywordFieldSource : long
		{
			EFormField = 0,
			AgendaTypeFromEFormField = 6,
		}

		#region Constructors
		/// <summary>
		/// Creates a new <see cref="UnityFormField"/> instance.
		/// </summary>
		/// <param name="unityForm">The <see cref="UnityForm"/> this UnityFormField belongs to.</param>
		/// <param name="dataObject">The <see cref="uffield"/> AddOn data object that represents this UnityFormField.</param>
		public UnityFormField(UnityForm unityForm, uffield dataObject)
		{
			_unityForm = unityForm;
			_dataObject = dataObject;
		}

		#endregion

		#region Properties

		/// <summary>
		/// The Repository connection for the <see cref="UnityForm"/> revision containing this field.
		/// </summary>
		public Repository Repository
		{
			get { return _unityForm.Repository; }
		}
		/// <summary>
		/// The <see cref="UnityForm"/> revision containing this field.
		/// </summary>
		public long RevisionID
		{
			// RevisionID and FormRevisionNumber both read formrevnum and always return the same
			// value.
			get { return _dataObject.formrevnum; }
		}

		/// <summary>
		/// The Key is used to identify the field within the <see cref="UnityForm"/>.
		/// </summary>
		public string Key
		{
			get { return _dataObject.uffieldkey; }
		}

		/// <summary>
		/// Determines the behavior of the data of the field. Indicates where the data resides, as a database field or on a disk drive.
		/// </summary>
		public long Source
		{
			get { return _dataObject.fieldsource; }
		}

		/// <summary>
		/// Parameter that gives additional information about where the field data gets stored.
		/// </summary>
		public string FieldSourceParameter
		{
			get { return _dataObject.fieldsourceparam; }
		}

		/// <summary>
		/// Determines the control that the user will use to view the information. For example, a date control, a checkbox dropdown, a checkbox, etc.
		/// </summary>
		public long Type
		{
			get { return _dataObject.fieldtype; }
		}

		/// <summary>
		/// The data type of the field.
		/// </summary>
		public long DataTypeID
		{
			get { return _dataObject.fielddatatype; }
		}

		/// <summary>
		/// Indicates if the field corresponds to a signature workflow configuration.
		/// </summary>
		public bool IsSignature
		{
			// Any nonzero signature definition number marks a signature field.
			get { return _dataObject.sigdefnum != 0; }
		}

		/// <summary>
		/// If the field is not a top-level field (i.e. if it is part of a table, the user will select the field's parent or container.
		/// </summary>
		public string ParentKey
		{
			get { return _dataObject.ufparentkey; }
		}

		/// <summary>
		/// The revision number of a form from which this field was inherited.
		/// </summary>
		public long FormRevisionNumber
		{
			get { return _dataObject.formrevnum; }
		}

		/// <summary>
		/// The currency format ID to associate with this field.
		/// </summary>
		public long CurrencyFormatID
		{
			get { return _dataObject.currencyformatnum; }
		}
		/// <summary>
		/// Maximum number of characters to allow for input within the field.
		/// </summary>
		public long MaxLength
		{
			get { return _dataObject.length; }
		}

		/// <summary>
		/// The default value to assign to the field.
		/// The value will be converted to string when applied to the field.
		/// </summary>
		public string DefaultValue
		{
			get { return _dataObject.defaultval; }
		}

		/// <summary>
		/// Indicates whether a user must enter a value for this field.
		/// </summary>
		public bool IsRequired
		{
			get { return _dataObject.flags.IsFlagSet(Meldanix.Common.Forms.FieldFlags.FieldRequired); }
		}

		/// <summary>
		/// The collection of <see cref="UnityFormAttachmentDocType"/> objects that are restricted to this field.
		/// </summary>
		/// <remarks>
		/// If the <see cref="Type"/> property is not an Attachment field then this collection will be empty.
		/// </remarks>
		public IEnumerable<UnityFormAttachmentDocType> ConfiguredDocTypes
		{
			// Evaluated lazily and re-filtered on each enumeration, so it reflects the form's
			// current attachment list.
			get { return GetAttachmentDocTypes(); }
		}

		#endregion
		private IEnumerable<UnityFormAttachmentDocType> GetAttachmentDocTypes()
		{
			// Matches on key only, not revision; the form's list is assumed to hold a single
			// revision's rows.
			return _unityForm.AttachmentDocTypes.Where(x => x.Key == Key);
		}
	}
}
