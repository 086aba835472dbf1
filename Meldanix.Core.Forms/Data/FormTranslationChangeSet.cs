using System.Collections.Generic;
using Meldanix.Common;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Forms.Data
{
	/// <summary>
	/// Contains the string and references that should be downloaded to the client
	/// </summary>
	public class FormTranslationChangeSet
	{
		private readonly IEnumerable<uflocale> _newLocales;
		private readonly IEnumerable<ufstring> _deleteStrings;
		private readonly IEnumerable<FormTranslationChange> _newStrings;
		private readonly IEnumerable<FormTranslationChange> _existingStrings;

		/// <summary>
		/// Constructor for FormTranslationChangeSet
		/// </summary>
		public FormTranslationChangeSet(IEnumerable<FormTranslationChange> newStrings, IEnumerable<FormTranslationChange> existingStrings, IEnumerable<uflocale> newLocales, IEnumerable<ufstring> deleteStrings)
		{
			Guard.VerifyArgumentNotNull(newStrings, "newStrings");
			Guard.VerifyArgumentNotNull(newLocales, "newLocales");
			Guard.VerifyArgumentNotNull(deleteStrings, "deleteStrings");
			Guard.VerifyArgumentNotNull(existingStrings, "existingStrings");

			_newStrings = newStrings;
			_newLocales = newLocales;
			_deleteStrings = deleteStrings;
			_existingStrings = existingStrings;
		}

		/// <summary>
		/// Gets the new locales that are to be created
		/// </summary>
		public IEnumerable<uflocale> NewLocales
		{
			get
			{
				return _newLocales;
			}
		}

		/// <summary>
		/// Gets the existing strings that are not in their final resting place
		/// </summary>
		public IEnumerable<ufstring> DeleteStrings
		{
			get
			{
				return _deleteStrings;
			}
		}

		/// <summary>
		/// Gets the new strings that are to be created
		/// </summary>
		public IEnumerable<FormTranslationChange> NewStrings
		{
			get
			{
				return _newStrings;
			}
		}

		/// <summary>
		/// Gets the existing strings that need to be updated.
		/// This only includes the ufstring record itself and not the references.
		/// </summary>
		public IEnumerable<FormTranslationChange> ExistingStrings
		{
			get
			{
				return _existingStrings;
			}
		}
	}
}
