using Meldanix.Common;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Forms.Data
{
	/// <summary>
	/// Contains the new information about a FormTranslationReference that
	/// should be updated.
	/// </summary>
	public class FormTranslationReferenceUpdate
	{
		private readonly long _originalStringId;
		private readonly ufstringref _row;

		/// <summary>
		/// Constructor for FormTranslationReferenceUpdate
		/// </summary>
		public FormTranslationReferenceUpdate(ufstringref row, long originalStringId)
		{
			Guard.VerifyArgumentNotNull(row, "row");

			_row = row;
			_originalStringId = originalStringId;
		}

		/// <summary>
		/// Gets the ufstringref row
		/// </summary>
		public ufstringref Row
		{
			get
			{
				return _row;
			}
		}

		/// <summary>
		/// Gets the original string id that the update should include
		/// </summary>
		public long OriginalStringId
		{
			get
			{
				return _originalStringId;
			}
		}
	}
}
