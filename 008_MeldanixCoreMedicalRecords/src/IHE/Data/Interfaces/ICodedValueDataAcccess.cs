using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.IHE.Data.Interfaces
{
	/// <summary>
	/// Coded values, plus file type to MIME type mappings grouped by community.
	/// </summary>
	public interface ICodedValueDataAcccess
	{
		System.Collections.Generic.IEnumerable<IHECodedValue> GetAllCodedValues();
		System.Linq.ILookup<long, IHECodedValue> GetFileTypeToMimeTypeMappingByCommunity();
		void Insert(IHECodedValue codedValue);
	}
}
