using System.Collections.Generic;
using Meldanix.Common;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Forms.Data
{
	/// <summary>
	/// Contains the string and references that should be downloaded to the client
	/// </summary>
	public class FormTranslationChange
	{
		/// <summary>
		/// The sequences are stored as given, not copied, so lazy or mutable sources are seen as
		/// they are when read.
		/// </summary>
		private readonly ufstring _row;
		private readonly IEnumerable<ufstringref> _newReferences;
		private readonly IEnumerable<FormTranslationReferenceUpdate> _updateReferences;

		/// <summary>
		/// Constructor for FormTranslationChange
		/// </summary>
		public FormTranslationChange(ufstring row, IEnumerable<ufstringref> newReferences, IEnumerable<FormTranslationReferenceUpdate> updateReferences)
		{
			Guard.VerifyArgumentNotNull(row, "row");
			Guard.VerifyArgumentNotNull(newReferences, "newReferences");
			Guard.VerifyArgumentNotNull(updateReferences, "updateReferences");

			_row = row;
			_newReferences = newReferences;
			_updateReferences = updateReferences;
		}

		/// <summary>
		/// Gets the ufstring row
		/// </summary>
		public ufstring Row
		{
			get
			{
				return _row;
			}
		}

		/// <summary>
		/// Gets the new references that are to be created
		/// </summary>
		public IEnumerable<ufstringref> NewReferences
		{
			get
			{
				return _newReferences;
			}
		}

		/// <summary>
		/// Gets the references that already exist and only need their string id updated
		/// </summary>
		public IEnumerable<FormTranslationReferenceUpdate> UpdateReferences
		{
			get
			{
				return _updateReferences;
			}
		}
	}
}
