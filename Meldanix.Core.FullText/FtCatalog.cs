using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.FullText;
using Meldanix.Core.FullText.Data;
using FenteLor;
using Meldanix.Data;
using Meldanix.Logging;

namespace Meldanix.Core.FullText
{
	/// <summary>
	/// Represents a repository for Full-Text data.
	/// </summary>
	public class FtCatalog : ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName
	{
		#region Constructors

		/// <summary>
		/// Constructs a new instance of the FtCatalog class based on a given record.
		/// </summary>
		/// <param name="dataObject">The record on which to base the catalog.</param>
		public FtCatalog(hscatalog dataObject)
		{
			_dataObject = dataObject;
		}

		/// <summary>
		/// Constructs a new instance of the FtCatalog class.
		/// </summary>
		public FtCatalog()
		{ }

		#endregion

		#region Properties

		/// <summary>
		/// Gets the record upon which the catalog is based.
		/// </summary>
		public hscatalog DataObject
		{
			get { return _dataObject; }
		}

		/// <summary>
		/// Gets and sets the unique identifier of this catalog.
		/// </summary>
		public long ID
		{
			get
			{
				// Every property reads the record directly, so an instance made with the
				// parameterless constructor throws until a record exists.
				return _dataObject.hscatalognum;
			}
			set
			{
				_dataObject.hscatalognum = value;
			}
		}

		/// <summary>
		/// Gets and sets the name of this catalog.
		/// </summary>
		public string Name
		{
			get
			{
				return _dataObject.hscatalogname;
			}
			set
			{
				_dataObject.hscatalogname = value;
			}
		}

		/// <summary>
		/// Gets and sets the type of indexing software used to populate the catalog.
		/// </summary>
		public HandlerType HandlerType
		{
			get
			{
				// The stored integer is cast without checking it is a defined HandlerType.
				return (HandlerType)_dataObject.handlertype;
			}
			set
			{
				_dataObject.handlertype = (int)value;
			}
		}

        /// <summary>
        /// Gets or sets the catalog path.
        /// </summary>

		public string CatalogPath
		{
		    get
		    {
		        // Trimmed because the stored path may carry padding. A null path throws here.
		        return _dataObject.catalogpath.Trim();
		    }
		    set
		    {
		        _dataObject.catalogpath = value;
		    }
		}

		/// <summary>
		/// Gets and sets the data providers that data sources that this catalog can index.
		/// Documents, ComponentPages, and Conversation objects are all examples of data sources.
		/// </summary>
		public long DataProviders
		{
			get
			{
				return _dataObject.dataproviders;
			}
			set
			{
				_dataObject.dataproviders = value;
			}
		}

		/// <summary>
		/// Gets and sets a set of flags that describe aspects of the catalog.
		/// </summary>
		public long Flags
		{
			get
			{
				return _dataObject.flags;
			}
			set
			{
				_dataObject.flags = value;
			}
		}

		#endregion
		#region Static

		public static FtCatalogList GetWorkViewCatalogs(string dataSourceName)
		{
			return FullTextDataAccess.GetWorkViewCatalogs(dataSourceName);
		}

		/// <summary>
		/// Retrieves a list of all catalogs in a given data source.
		/// </summary>
		/// <param name="dataSourceName">The data source name from which to retrieve catalogs.</param>
		/// <returns>A list of fully populated catalogs.</returns>
		public static FtCatalogList GetCatalogs(string dataSourceName)
		{
			return FullTextDataAccess.GetCatalogs( dataSourceName );
		}

		/// <summary>
		/// Retrieves a list of all catalogs connected to by a Core session.
		/// </summary>
		/// <param name="session">The session used to retrieve the catalogs.</param>
		/// <returns>A list of fully populated catalogs.</returns>
		public static FtCatalogList GetCatalogs( ISession session )
		{
			return FullTextDataAccess.GetCatalogs( session );
		}

		#endregion

		#region Methods
		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// Adds or ensures an item is registered in the specified catalog.
		/// </summary>
		public FtCatalogItem RegisterItem(string dataSource, FtPendingItem item, bool delete)
		{
			return RegisterItem(dataSource, item.ProviderType, item.ObjectId, item.CatalogId, item.LastModified, delete);
		}

		/// <summary>
		/// Adds or ensures an item is registered in the specified catalog.
		/// </summary>
		public FtCatalogItem RegisterItem(string dataSource, ProviderType providerType, long objectID, long catalogID, DateTime lastUpdated, bool delete)
		{
			try
			{
				FullTextDataAccess access = new FullTextDataAccess(dataSource);
				DatabaseContext ctxt = new DatabaseContext( dataSource );
				FtCatalogItem item = access.GetRegistration(providerType, objectID, catalogID);

				// GetRegistration signals "no registration" with an item whose DataObject is null,
				// not with a null item.
				if (item.DataObject == null)
				{
					if (delete)
					{
						// Deleting something never registered needs no work. It returns null,
						// which is the same result as a failure.
						return null;

					}

					item = new FtCatalogItem( new hscatalogitems() { hscatalognum = catalogID, objectid = objectID, lastupdate = lastUpdated, providertype = (int) providerType } )
					{
						ProviderType = providerType,
						LastUpdated = lastUpdated,
						ObjectId = objectID,
						CatalogId = catalogID
					};

				    // Inserts a new registration stamped with the pending item's LastModified.
				    ctxt.Insert(item.DataObject, false);
					return item;
				}
				else
				{
					if (delete)
					{
						// Removes the registration outright; the returned item no longer has a row
						// behind it.
						access.DeleteCatalogItem(item);
					}
					else
					{
						item.LastUpdated = lastUpdated;
						access.UpdateCatalogItem(item);
					}
					return item;
				}

			}
			catch (Exception ex)
			{
                // Errors are logged and swallowed. Callers get null and must not assume the
                // registration changed.
                ErrorViewerWriter.Write(ex);
			}
			return null;
		}

		#endregion

		#region Data
		private hscatalog _dataObject;
		#endregion
	}
	/// <summary>
	/// Provides an enumerable set of <see cref="FtCatalog"/> objects.
	/// </summary>
	public class FtCatalogList: CoreObjectList<FtCatalog>
	{ }
}
