using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.CustomerInformation
{
	/// <summary>
	/// AutoPubSite
	/// </summary>
	public class AutoPubSite : CoreDataObjectContainerDataSourceBased<FenteLor.autopubsite>, IDataIndexed, IDataIndexedById, Meldanix.ICoreObjectIndexedById, IDataIndexedByName, Meldanix.ICoreObjectIndexedByName, Meldanix.ICoreObjectIndexed, IEquatable<AutoPubSite>
	{
        /// <summary>
        /// Gets all the distribution sites.
        /// </summary>
        /// <returns><see cref="AutoPubSiteList" />.</returns>
        public static AutoPubSiteList GetAllDistributionSites(string dataSourceName)
        {
            return CustomerInformationDataAccessRegistry.Instance.GetService()
                .Create(dataSourceName).GetAllDistributionSites();
        }

		/// <summary>
		/// Default constructor. DO NOT USE!!! This constructor exists to support the Meldanix.Data access system.
		/// </summary>
		[System.Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
		public AutoPubSite()
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="dataSourceName"></param>
		/// <param name="dataObject"></param>
		internal AutoPubSite(string dataSourceName, FenteLor.autopubsite dataObject)
			: base(dataObject)
		{
			// Both arguments are checked after the base constructor has already received
			// dataObject.
			Meldanix.Common.Guard.VerifyArgumentNotNull((object)dataObject, "dataobject");
			Meldanix.Common.Guard.VerifyArgumentNotNull((object)dataSourceName, "dataSourceName");
			this.DataSourceName = dataSourceName;
		}

		/// <summary>
		/// Unique ID.
		/// </summary>
		public long ID
		{
			get
			{
				return this.dataObject.autopubsitenum;
			}
		}

		/// <summary>
		/// Name.
		/// </summary>
		public string Name
		{
			get
			{
				return this.dataObject.sitecode;
			}
		}

		/// <summary>
		/// Provides equality.
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public bool Equals(AutoPubSite other)
		{
			// Two sites are equal when their IDs match; Name and the other fields are not
			// compared.
			return this.ID.Equals(other.ID);
		}
		/// <summary>
		/// Site Location.
		/// </summary>
		public string SiteLocation
		{
			get
			{
				return this.dataObject.sitelocation;
			}
		}

		/// <summary>
		/// Flags.
		/// </summary>
		public long Flags
		{
			get
			{
				return this.dataObject.flags;
			}
		}
	}

	/// <summary>
	/// AutoPubSiteList
	/// </summary>
	public class AutoPubSiteList : DataObjectList<AutoPubSite>
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public AutoPubSiteList()
			: base()
		{ }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="enumerator"></param>
		public AutoPubSiteList(IEnumerable<AutoPubSite> enumerator)
			: base(enumerator.ToList())
		{ }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="list"></param>
		public AutoPubSiteList(List<AutoPubSite> list)
			: base(list)
		{ }

		/// <summary>
		/// Readable / Writable property - sets whether the list is read only.
		/// </summary>
		public bool ReadOnly
		{
			get
			{
				return this.IsReadOnly;
			}
			set
			{
				// Setting the same state the list already has does nothing.
				if (value == true)
				{
					if (this.IsReadOnly == false)
					{
						this.MakeReadOnly();
					}
				}
				else
				{
					if (this.IsReadOnly == true)
					{
						this.makeWritable();
					}
				}
			}
		}
	}
}
