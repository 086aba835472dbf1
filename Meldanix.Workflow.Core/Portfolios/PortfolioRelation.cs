using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Repository;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using System;
using Meldanix;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.Internal;

namespace Meldanix.Workflow.Core.Portfolios
{
	/// <summary>
	/// Represents a collection of information that is used to find a related
	/// group of work items.
	/// </summary>
	/// <threadsafety static="false" instance="false"/>
	public class PortfolioRelation : CoreDataObjectContainerDataSourceBased<FenteLor.portfoliorelation>, IDataIndexed, IDataIndexedById, IDataIndexedByName, IPortfolioRelation
	{
		private PortfolioRelationMappingList _mappings;
		private readonly IWorkItemMetaService _workItemMetaService;
		private readonly object _lock = new object();

		/// <summary>
		/// Initializes a new instance of the <see cref="PortfolioRelation"/> class.
		/// </summary>
		public PortfolioRelation()
		{
			// The service is resolved at construction, so creating a relation throws if
			// IWorkItemMetaService is not registered.
			this._workItemMetaService = Common.Core.ServiceProvider.GetRequiredService<IWorkItemMetaService>();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PortfolioRelation"/> class.
		/// </summary>
		/// <param name="dbo">The data schema from which to populate this instance.</param>
		/// <exception cref="ArgumentNullException"><paramref name="dbo"/> is <see langword="null"/>.</exception>
		public PortfolioRelation(FenteLor.portfoliorelation dbo) : base(dbo)
		{
			Guard.DoNotVerify(dbo);
			this._workItemMetaService = Common.Core.ServiceProvider.GetRequiredService<IWorkItemMetaService>();
		}

		/// <summary>
		/// Gets the unique numeric ID of this relationship.
		/// </summary>
		/// <value>The unique numeric ID that identifies this relationship.</value>
		public long ID
		{
			get
			{
				return base.dataObject.portfoliorelnum;
			}
		}

		/// <summary>
		/// Gets the name assigned to this relationship.
		/// </summary>
		public string Name
		{
			get
			{
				return base.dataObject.relationname;
			}
		}

		/// <summary>
		/// Gets the list of mappings that help define which
		/// work items this relation will hit.
		/// </summary>
		/// <value>The list of mappings that help define which work
		/// items this relation will hit.</value>
		public PortfolioRelationMappingList Mappings
		{
			get
			{
				// Double-checked lazy load: only the first caller reads the mappings from data
				// access, under the lock.
				if (this._mappings == null)
				{
					lock (this._lock)
					{
						if (this._mappings == null)
						{
							IPortfolioDataAccess dataAccess = Common.Core.ServiceProvider.GetRequiredService<IPortfolioDataAccess>();
							// The mappings are loaded once and never refreshed, so later changes
							// to the stored mappings are not seen by this instance.
							this._mappings = new PortfolioRelationMappingList(dataAccess.GetMappingsForPortfolioRelation(DataSourceName, this.ID).Select(o => (PortfolioRelationMapping)o));
							// Made read-only because the same list is shared by every caller of
							// Mappings.
							this._mappings.ReadOnly = true;
						}
					}
				}
				return this._mappings;
			}
		}

		/// <summary>
		/// Gets the source content type this relationship is
		/// for, such as <see cref="WorkItemType.Case"/>.
		/// </summary>
		/// <value>The source content type.</value>
		public WorkItemType SourceWorkItemType
		{
			get
			{
				// The stored number is checked before the cast because casting to an enum never
				// fails on its own and would let an undefined value through.
				if (!this._workItemMetaService.IsValidWorkItemType(base.dataObject.sourcecontenttype))
				{
					throw new InvalidOperationException(string.Format("Invalid Content Type {0}", base.dataObject.sourcecontenttype));
				}
				return (WorkItemType)base.dataObject.sourcecontenttype;
			}
		}

		/// <summary>
		/// Gets  the source content class ID. This is required if a class ID
		/// is required for this content type.
		/// </summary>
		/// <value>The source content class ID.</value>
		public long SourceWorkItemClassID
		{
			get
			{
				return base.dataObject.srccontclassnum;
			}
		}

		/// <summary>
		/// Gets the source content item type ID if applicable, such as when the
		/// source content type is <see cref="WorkItemType.File"/> or
		/// <see cref="WorkItemType.Folder"/>.
		/// </summary>
		/// <value>The source content item type ID.</value>
		public long SourceWorkItemItemTypeID
		{
			get
			{
				return base.dataObject.sourcecontentypeid;
			}
		}

		/// <summary>
		/// Gets the target content type this relationship
		/// will find.
		/// </summary>
		/// <value>The target content type.</value>
		public WorkItemType TargetWorkItemType
		{
			get
			{
				if (!this._workItemMetaService.IsValidWorkItemType(base.dataObject.destcontenttype))
				{
					throw new InvalidOperationException(string.Format("Invalid Content Type {0}", base.dataObject.destcontenttype));
				}
				return (WorkItemType)base.dataObject.destcontenttype;
			}
		}

		/// <summary>
		/// Gets the target content class ID if required.
		/// </summary>
		/// <value>The target content class ID.</value>
		public long TargetWorkItemClassID
		{
			get
			{
				return base.dataObject.destcontclassnum;
			}
		}

		/// <summary>
		/// Gets the target content item type ID if applicable, such as when the
		/// target content type is <see cref="WorkItemType.File"/> or
		/// <see cref="WorkItemType.Folder"/>.
		/// </summary>
		/// <value>The target content item type ID.</value>
		public long TargetWorkItemItemTypeID
		{
			get
			{
				return base.dataObject.destcontenttypeid;
			}
		}

		/// <summary>
		/// Gets the relationship type defining what information is returned
		/// in the resulting data set found by the portfolio engine such as
		/// an entire case or maybe just data.
		/// </summary>
		/// <value>The result policy.</value>
		public PortfolioRelationType RelationType
		{
			get
			{
				// Unlike the work item type getters, this cast is not validated, so an undefined
				// stored value passes through.
				return (PortfolioRelationType)base.dataObject.relationshiptype;
			}
		}

		/// <summary>
		/// Gets whether to find matches when all common metadata values are set.
		/// </summary>
		public bool RequireAllCommonMetadata
		{
			get { return FlagUtility.IsFlagSet(base.dataObject.flags, PortfolioRelationFlags.RequireAllCommonMetadata); }
		}

		/// <summary>
		/// Gets whether to exclude the primary item from being returned in the results.
		/// </summary>
		public bool ExcludePrimaryItem
		{
			get { return FlagUtility.IsFlagSet(base.dataObject.flags, PortfolioRelationFlags.ExcludePrimaryItem); }
		}

		/// <summary>
		/// Gets the portfolio relation with the specified numerical ID.
		/// </summary>
		/// <param name="datasourcename">The name of the data source.</param>
		/// <param name="id">The numeric id of the portfolio relation to look up.</param>
		/// <returns>An instance of a <see cref="PortfolioRelation"/> that corresponds to the specified numeric
		/// portfolio relation ID.</returns>
		/// <exception cref="ArgumentNullException">The <paramref name="datasourcename"/> parameter is <see langword="null"/>.</exception>
		public static PortfolioRelation FromID(string datasourcename, long id)
		{
			Guard.DoNotVerify(datasourcename);
			Guard.DoNotVerify(id);

			// The ID lookup is done on the cached list for the data source, which
			// GetAllPortfolioRelations checks for a null or whitespace name.
			return (PortfolioRelation)GetAllPortfolioRelations(datasourcename).Find(id);
		}

		/// <summary>
		/// Returns a list of all portfolio relations.
		/// </summary>
		/// <param name="dataSourceName">The name of the data source.</param>
		/// <returns>An <see cref="PortfolioRelationList"/> that represents the enumeration of all portfolio
		/// relations.</returns>
		/// <exception cref="ArgumentNullException">The <paramref name="dataSourceName"/> parameter is <see langword="null"/> or an empty string.</exception>
		public static ICoreObjectList<IPortfolioRelation> GetAllPortfolioRelations(string dataSourceName)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

			return Common.Core.ServiceProvider.GetRequiredService<IDataSourceCache>().GetPortfolioRelations(dataSourceName);
		}

		/// <summary>
		/// Returns all portfolios relations from the specified name of data source
		/// that are relevant for the specified source content type.
		/// </summary>
		/// <param name="dataSourceName">The name of the data source.</param>
		/// <param name="workItemType">The value of the source content type to look for.</param>
		/// <param name="classID">The value of the class ID to narrow results to.</param>
		/// <returns>A <see cref="PortfolioRelationList"/>.</returns>
		public static PortfolioRelationList PortfolioRelationsForSourceContentType(string dataSourceName, WorkItemType workItemType, long classID)
		{
			Guard.DoNotVerify(dataSourceName);
			Guard.DoNotVerify(classID);

			IEnumerable<PortfolioRelation> enumerable = GetAllPortfolioRelations(dataSourceName).Select(o => (PortfolioRelation)o);
			// A class ID is compared only when the meta service says this type requires one;
			// otherwise any class ID matches. ToList fixes the result before the list is made
			// read-only.
			return new PortfolioRelationList(
				(
				Common.Core.ServiceProvider.GetRequiredService<IWorkItemMetaService>().DoesWorkItemTypeRequireClassID(workItemType, classID)
				?
				enumerable.Where(o => o.SourceWorkItemType == workItemType && o.SourceWorkItemClassID == classID)
				:
				enumerable.Where(o => o.SourceWorkItemType == workItemType)
				).ToList()
				) { ReadOnly = true };
		}

		/// <summary>
		/// Returns all portfolios relations from the specified name of data source
		/// that are relevant for the specified target content type.
		/// </summary>
		/// <param name="dataSourceName">The name of the data source.</param>
		/// <param name="workItemType">The value of the target content type to look for.</param>
		/// <param name="classID">The value of the class ID to narrow results to.</param>
		/// <returns>A <see cref="PortfolioRelationList"/>.</returns>
		public static PortfolioRelationList PortfolioRelationsForTargetContentType(string dataSourceName, WorkItemType workItemType, long classID)
		{
			Guard.DoNotVerify(dataSourceName);
			Guard.DoNotVerify(classID);
			IEnumerable<PortfolioRelation> enumerable = GetAllPortfolioRelations(dataSourceName).Select(o => (PortfolioRelation)o);
			// Mirrors PortfolioRelationsForSourceContentType but filters on the target type and
			// target class ID.
			return new PortfolioRelationList(
				(
				Common.Core.ServiceProvider.GetRequiredService<IWorkItemMetaService>().DoesWorkItemTypeRequireClassID(workItemType, classID)
				?
				enumerable.Where(o => o.TargetWorkItemType == workItemType && o.TargetWorkItemClassID == classID)
				:
				enumerable.Where(o => o.TargetWorkItemType == workItemType)
				).ToList()
				) { ReadOnly = true };
		}

		/// <summary>
		/// Returns a buffed string representation of the portfolio relation.
		/// </summary>
		public override string ToString()
		{
			// Shows only the source type and class ID, so two relations with the same source but
			// different targets differ here only by ID and name.
			return String.Format("[{0}] {1} ({2} {3})", this.ID, this.Name, this.SourceWorkItemType, this.SourceWorkItemClassID);
		}
	}
}
