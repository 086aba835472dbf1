using Meldanix.Unity;
using Meldanix.Unity.WorkView;
using Meldanix.Unity.WorkView.Services;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// Provides functionality for working with a Filter.
	/// </summary>
	public sealed class Filter : UnityObject, IIndexed, IIndexedByID, IIndexedByName
	{
		#region Variables
		private Class _wvClass = null;
		#endregion

		#region Public properties
		/// <summary>
		/// Gets a <see cref="Class"/> instance pointing to the class associated with the Filter.
		/// </summary>
		public Class Class
		{
			// Resolved lazily by ClassID and cached after the first lookup. A filter built with an
			// explicit class skips the lookup.
			get { return _wvClass ?? ( _wvClass = Application.WorkView.GetClassByID(this.ClassID) ); }
		}

		/// <summary>
		/// Gets the unique ID of this Filter in the WorkView system.
		/// </summary>
		/// <remarks>
		/// Readonly
		/// </remarks>
		public long ID { get; internal set; }

		/// <summary>
		/// Gets the name of this Filter.
		/// </summary>
		/// <remarks>
		/// Readonly
		/// </remarks>
		public string Name { get; internal set; }

		#endregion

		#region Internal properties
		internal long ClassID { get; set; }

		#endregion

		internal Filter(Meldanix.Unity.Application app) :
			base(app)
		{
		}
		internal Filter(Meldanix.Unity.Application app, Class wvClass) :
			base(app)
		{
			_wvClass = wvClass;
		}
		/// <summary>
		/// The class is not loaded here; it is fetched on first access to Class.
		/// </summary>
		internal Filter(Meldanix.Unity.Application app, long id, string name, long classId) :
			base(app)
		{
			this.ID = id;
			this.Name = name;
			this.ClassID = classId;
		}

		/// <summary>
		/// Creates an instance of a stored filter query.
		/// </summary>
		public FilterQuery CreateFilterQuery()
		{
			// Each call returns a new query bound to this filter.
			return new FilterQuery(Application, this);
		}

	}
}
