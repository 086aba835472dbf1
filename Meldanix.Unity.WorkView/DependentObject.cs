using System;
using Meldanix.Unity;
using Meldanix.Unity.WorkView;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// Provides Functionality for working with a Dependent WorkView Object.
	/// </summary>
	public sealed class DependentObject : UnityObject, IIndexedByID
	{
		#region Member Variables
		private Class _wvClass;
		#endregion

		#region Public Properties
		/// <summary>
		/// Returns a <see cref="Class"/> instance pointing to the class associated with the dependent <see cref="Object"/>.
		/// </summary>
		public Class Class
		{
			// Built on first access from ClassID and ClassName, then kept. Changes to those
			// properties after that are not reflected.
			get { return _wvClass ?? ( _wvClass = new Class(Application, ClassID, ClassName) ); }
		}

		/// <summary>
		/// Gets the ID of this <see cref="DependentObject"/> in the WorkView system.
		/// </summary>
		public long ID { get; internal set; }

		#endregion

		#region Internal Properties
		internal long ClassID { get; set; }

		internal string ClassName { get; set; }

		#endregion

		/// <summary>
		/// ID, ClassID and ClassName are filled in by library code after construction.
		/// </summary>
		internal DependentObject(Meldanix.Unity.Application app) :
			base(app)
		{
		}
	}
}
