using System;

namespace Meldanix.Core.Data
{
	///<summary>
	///At the point of registration for a Meldanix.Core consumer, the service that will provide IFolderNoteTypeDataAccess objects can be registered. 
	///</summary>  
	public class FolderNoteTypeDataAccessRegistry
	{
		/// <summary>
		/// Lazy creation is thread-safe by default, so only one registry is ever built.
		/// </summary>
		private static readonly Lazy<FolderNoteTypeDataAccessRegistry> _instance =
		 new Lazy<FolderNoteTypeDataAccessRegistry>(() => new FolderNoteTypeDataAccessRegistry());

		private IFolderNoteTypeDataAccessFactory _factory;

		///<summary>
		///Singleton instance access point.
		///</summary>  
		public static FolderNoteTypeDataAccessRegistry Instance
		{
			get { return _instance.Value; }
		}

		private FolderNoteTypeDataAccessRegistry()
		{
		}

		///<summary>
		///Assign a IFolderNoteTypeDataAccessFactory for creating IFolderNoteTypeDataAccess objects
		///</summary>        
		///<param name="factory">Factory service for supplying FolderNoteTypeDataAccess objects.</param> 
		public void InitializeFactory(IFolderNoteTypeDataAccessFactory factory)
		{
			// Passing null puts back the default factory, because GetService falls back to it.
			_factory = factory;
		}

		///<summary>
		///Retrieves the IFolderNoteTypeDataAccessFactory previous assigned, or a default factory if it was not assigned.
		///</summary>        

		internal IFolderNoteTypeDataAccessFactory GetService()
		{
			// When no factory is set, a new default factory is returned on every call, so callers
			// should not depend on getting the same instance twice.
			return _factory ?? new FolderNoteTypeDataAccessFactory();
		}
	}
}
