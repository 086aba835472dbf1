using System;
using System.Linq;
using Meldanix.Data.Legacy;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.Services;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.Portfolios
{
	/// <summary>
	/// Represents a portfolio type: a focus content type and the relations that find the items
	/// related to it.
	/// </summary>
	/// <threadsafety static="false" instance="false"/>
	public class PortfolioType : CoreDataObjectContainerDataSourceBased<FenteLor.portfoliotype>, IPortfolioType
	{
		private ICoreObjectList<IPortfolioRelation> _relations;
		private PortfolioRelationList _relationList;
		private readonly object _lock = new object();

		/// <summary>
		/// Initializes a new instance of the <see cref="PortfolioType"/> class.
		/// </summary>
		/// <param name="dbo">The data schema from which to populate this instance.</param>
		public PortfolioType(FenteLor.portfoliotype dbo) : base(dbo)
		{
			Guard.DoNotVerify(dbo);
		}

		/// <summary>
		/// Gets the unique numeric ID of this portfolio type.
		/// </summary>
		public long ID
		{
			get { return base.dataObject.portfoliotypenum; }
		}

		/// <summary>
		/// Gets the name of this portfolio type.
		/// </summary>
		public string Name
		{
			get { return base.dataObject.portfoliotypename; }
		}

		/// <summary>
		/// Gets the focus content type of this portfolio type.
		/// </summary>
		public WorkItemType SourceContentType
		{
			get
			{
				// As for a relation's source type: an undefined stored number is refused, not cast.
				if (!Common.Core.ServiceProvider.GetRequiredService<IWorkItemMetaService>().IsValidWorkItemType(base.dataObject.sourcecontenttype))
				{
					throw new InvalidOperationException(string.Format("Invalid Content Type {0}", base.dataObject.sourcecontenttype));
				}
				return (WorkItemType)base.dataObject.sourcecontenttype;
			}
		}

		/// <summary>
		/// Gets the relations of this portfolio type, loaded once and read-only.
		/// </summary>
		public PortfolioRelationList Relations
		{
			get
			{
				loadRelations();
				return _relationList;
			}
		}

		ICoreObjectList<IPortfolioRelation> IPortfolioType.Relations
		{
			get
			{
				loadRelations();
				return _relations;
			}
		}

		private void loadRelations()
		{
			if (_relationList == null)
			{
				lock (_lock)
				{
					if (_relationList == null)
					{
						IPortfolioDataAccess dataAccess = Common.Core.ServiceProvider.GetRequiredService<IPortfolioDataAccess>();
						_relations = dataAccess.GetRelationsForPortfolioType(DataSourceName, ID);
						_relationList = new PortfolioRelationList(_relations.Select(o => (PortfolioRelation)o)) { ReadOnly = true };
					}
				}
			}
		}

		/// <summary>
		/// Returns the ID and name of the portfolio type.
		/// </summary>
		public override string ToString()
		{
			return String.Format("[{0}] {1}", this.ID, this.Name);
		}
	}
}
