using Meldanix.Unity;
using Meldanix.Unity.WorkView;
using Meldanix.Unity.Extensions;
using Meldanix.Unity.WorkView.Services;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// Provides functionality for working with a Dataset.
	/// </summary>
	public sealed class Dataset : UnityObject, IIndexed, IIndexedByID, IIndexedByName
	{
		#region Variables
		/// <summary>
		/// Written on every read of DatasetValues but never read back, so it does not act as a
		/// cache.
		/// </summary>
		private DatasetValueList _dataSetValues = null;
		#endregion

		#region Public properties
		/// <summary>
		/// Gets the a <see cref="DatasetValueList"/> containing all the values for a Dataset.
		/// </summary>
		public DatasetValueList DatasetValues
		{
			// Each access calls the data set service again, so callers that loop over the values
			// should keep the list in a local variable.
			get { return this._dataSetValues = Application.CoreContext.DataSetServiceAccess.GetDataSetValues(ID); }
		}

		/// <summary>
		/// Gets the Name of this Dataset.
		/// </summary>
		public string Name { get; internal set; }

		/// <summary>
		/// Gets the ID of this Dataset.
		/// </summary>
		public long ID { get; internal set; }

		#endregion
		/// <summary>
		/// Name and ID are set by library code after construction.
		/// </summary>
		internal Dataset(Meldanix.Unity.Application app) : base(app)
		{
		}
	}
}
