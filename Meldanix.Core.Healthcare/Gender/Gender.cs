/*
 * Exposes one mrgender row as an IGender. ID, code and name are read straight from the wrapped
 * data object, and the settings decide which of code or name becomes the keyword value.
 */
using Meldanix.Common;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Healthcare.Gender
{
	/// <summary>
	/// Wrapper around a gender
	/// </summary>
	internal sealed class Gender
		: DataObjectContainer<mrgender>, IGender
	{
		private readonly IMedicalSystemSettings _medicalSystemSettings;

		public Gender(mrgender gender, IMedicalSystemSettings medicalSystemSettings)
			: base(gender)
		{
			Guard.VerifyArgumentNotNull(medicalSystemSettings, "medicalSystemSettings");
			_medicalSystemSettings = medicalSystemSettings;
		}

		public long ID
		{
			get { return this.dataObject.mrgendernum; }
		}

		public string Code
		{
			get { return this.dataObject.mrgendercode; }
		}

		public string Name
		{
			get { return this.dataObject.mrgendername; }
		}

		/// <summary>
		/// Uses the code when AutofillExpandsPatientGenderToCode is true and the name otherwise.
		/// The setting is read again on every access.
		/// </summary>
		public string KeywordValue
		{
			get
			{
				return _medicalSystemSettings.AutofillExpandsPatientGenderToCode
					       ? Code
					       : Name;
			}
		}
	}
}
