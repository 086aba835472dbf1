using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Repository;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using System;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.Internal;

namespace Meldanix.Workflow.Core.Portfolios
{
	/// <summary>
	/// Represents an mapping for a <see cref="PortfolioRelation"/> that
	/// defines the details that help define which work items this relationship
	/// is for.
	/// </summary>
	/// <threadsafety static="false" instance="false"/>
	public class PortfolioRelationMapping : CoreDataObjectContainerDataSourceBased<FenteLor.portfoliorelmapping>, IPortfolioRelationMapping
	{
		private PortfolioMappingDetail _detail;
		private readonly object _lock = new object();

		/// <summary>
		/// Initializes a new instance of the <see cref="PortfolioRelationMapping"/> class.
		/// </summary>
		/// <param name="dbo">The schema object to initialize this portfolio relation mapping from.</param>
		/// <exception cref="ArgumentNullException"><paramref name="dbo"/> is <see langword="null"/>.</exception>
		public PortfolioRelationMapping(FenteLor.portfoliorelmapping dbo) : base(dbo)
		{
			Guard.DoNotVerify(dbo);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PortfolioRelationMapping"/> class.
		/// </summary>
		public PortfolioRelationMapping()
		{
		}

		/// <summary>
		/// Gets the numeric id of the portfolio relation this mapping is a part of.
		/// </summary>
		/// <value>The numeric id of the portfolio relation this mapping is a part
		/// of.</value>
		public long RelationID
		{
			get
			{
				return base.dataObject.portfoliorelnum;
			}
		}

		/// <summary>
		/// Gets the type of the source mapping, such as
		/// <see cref="PortfolioRelationMappingType.Unknown"/>.
		/// </summary>
		/// <value>The type of the source mapping.</value>
		public PortfolioRelationMappingType SourceMappingType
		{
			get
			{
				return (PortfolioRelationMappingType)base.dataObject.sourcemappingtype;
			}
		}

		/// <summary>
		/// Gets the numeric id of the source mapping object, such as the 
		/// id of the alias.
		/// </summary>
		/// <value>The numeric id of the source mapping object, such as the 
		/// id of the alias.</value>
		public long SourceMappingID
		{
			get
			{
				return base.dataObject.sourcemappingid;
			}
		}

		/// <summary>
		/// Gets the numeric id of the target mapping object, such as the 
		/// id of the field.
		/// </summary>
		/// <value>The numeric id of the target mapping object, such as the 
		/// id of the field.</value>
		public long TargetMappingID
		{
			get
			{
				return base.dataObject.destmappingid;
			}
		}

		/// <summary>
		/// Gets the type of the target mapping, such as
		/// <see cref="PortfolioRelationMappingType.Field"/>.
		/// </summary>
		/// <value>The type of the target mapping.</value>
		public PortfolioRelationMappingType TargetMappingType
		{
			get
			{
				return (PortfolioRelationMappingType)base.dataObject.destmappingtype;
			}
		}



		/// <summary>
		/// Gets the mapping detail.
		/// </summary>
		public PortfolioMappingDetail Detail
		{
			get
			{
				// Double-checked lazy creation, so each mapping builds its detail object only
				// once.
				if (this._detail == null)
				{
					lock (this._lock)
					{
						if (this._detail == null)
						{
							// The detail takes this mapping as its argument, so it is created only
							// after the mapping is fully built.
							this._detail = new PortfolioMappingDetail(this);
						}
					}
				}
				return this._detail;
			}
		}

		/// <summary>
		/// Gets the value held in <see cref="PortfolioRelationMapping.SourceMappingID"/>.
		/// </summary>
		/// <value>The value held in <see cref="PortfolioRelationMapping.SourceMappingID"/>.</value>
		public string SourceMappingValue
		{
			get
			{
				return base.dataObject.sourcemappingvalue;
			}
		}

		/// <summary>
		/// Gets the value held in <see cref="PortfolioRelationMapping.TargetMappingID"/>.
		/// </summary>
		/// <value>The value held in <see cref="PortfolioRelationMapping.TargetMappingID"/>.
		/// </value>
		public string TargetMappingValue
		{
			get
			{
				return base.dataObject.destmappingvalue;
			}
		}

		/// <summary>
		/// Gets whether to search each value hold in <see cref="PortfolioRelationMapping.SourceMappingValue"/>
		/// independently.
		/// </summary>
		/// <value>Whether to search each value hold in <see cref="PortfolioRelationMapping.SourceMappingValue"/>
		/// independently.</value>
		public bool SearchMultipleValuesIndependently
		{
			get { return FlagUtility.IsFlagSet(base.dataObject.flags, PortfolioRelationMappingFlags.SearchMultipleValuesIndependently); }
		}

		/// <summary>
		/// Gets the mapping operator used to compare the values specified by
		/// <see cref="PortfolioRelationMapping.SourceMappingValue"/> with the source value
		/// and <see cref="PortfolioRelationMapping.TargetMappingValue"/> with the target value.
		/// (i.e. which comparison operation to perform.)
		/// </summary>
		/// <value>The mapping operator used to compare the values specified.</value>
		public long MappingOperator
		{
			get
			{
				// Kept as the raw stored number; this class does not check it against any set of
				// operators.
				return base.dataObject.constraintoperator;
			}
		}

		/// <summary>
		/// Gets the number of left sided parentheses that surround the WQConditionGroup
		/// associated with this mapping which indicates group hierarchy and length of
		/// variable usage.
		/// </summary>
		public long LeftParenthesis
		{
			get
			{
				return base.dataObject.numleftparens;
			}
		}

		/// <summary>
		/// Gets the number of right sided parentheses that surround the WQConditionGroup
		/// associated with this mapping which indicates group hierarchy and length of
		/// variable usage.
		/// </summary>
		public long RightParenthesis
		{
			get
			{
				return base.dataObject.numrightparens;
			}
		}

		/// <summary>
		/// Gets the logical connector between this WQConditionGroup and the next
		/// condition group.
		/// </summary>
		public long Connector
		{
			get
			{
				return base.dataObject.connector;
			}
		}

		/// <summary>
		/// Returns a portfolio relation mapping object based on the specified parameters.
		/// </summary>
		/// <param name="dataSourceName">The name of the data source.</param>
		/// <param name="relationId">The unique ID of a <see cref="PortfolioRelation"/>.</param>
		/// <param name="sourceMappingType">Indicates whether to look for a source alias
		/// or specific field to match. Specify <see cref="PortfolioRelationMappingType.Field"/> or
		/// <see cref="PortfolioRelationMappingType.Alias"/>.</param>
		/// <param name="sourceMappingId">The numerical ID of the field or alias to match.</param>
		/// <returns>A <see cref="PortfolioRelationMapping"/> that matches the specified parameters.</returns>
		/// <exception cref="InvalidOperationException">all values are expected to be greater than zero.</exception>
		public static PortfolioRelationMapping Find(string dataSourceName, long relationId, PortfolioRelationMappingType sourceMappingType,
			long sourceMappingId)
		{
			Guard.DoNotVerify(dataSourceName);
			Guard.DoNotVerify(relationId);
			Guard.DoNotVerify(sourceMappingId);

			// First throws InvalidOperationException when no mapping matches. The filtered
			// sequence is copied into a list before First is called.
			return new PortfolioRelationMappingList(GetPortfolioRelationMappings(dataSourceName)
				.Cast<PortfolioRelationMapping>()
				.Where(c => c.RelationID == relationId && 
							c.SourceMappingType == sourceMappingType && 
							c.SourceMappingID == sourceMappingId)).First();
		}

		/// <summary>
		/// Returns a list of information that represents mappings to
		/// individual configurations of all known relationships.
		/// </summary>
		/// <param name="dataSourceName">The name of the data source.</param>
		/// <returns>An <see cref="IEnumerable{PortfolioRelationMapping}"/>.</returns>
		/// <exception cref="ArgumentNullException">The <paramref name="dataSourceName"/> parameter is <see langword="null"/> or an empty string.</exception>
		public static IEnumerable<IPortfolioRelationMapping> GetPortfolioRelationMappings(string dataSourceName)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

			// Returns the cached mappings for every relation in the data source; callers filter by
			// RelationID.
			return Common.Core.ServiceProvider.GetRequiredService<IDataSourceCache>().GetPortfolioRelationMappings(dataSourceName);
		}

		/// <summary>
		/// Returns a list of all portfolio relation mappings for the specified
		/// <see cref="PortfolioRelation"/>..
		/// </summary>
		/// <param name="relation">The relation to query.</param>
		/// <returns>A <see cref="PortfolioRelationMappingList"/>.</returns>
		/// <exception cref="ArgumentNullException">The <paramref name="relation"/> parameter is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentException">A valid <paramref name="relation"/> object was not specified.</exception>
		public static PortfolioRelationMappingList PortfolioRelationMappingsForRelation(PortfolioRelation relation)
		{
			Guard.VerifyArgumentNotNull(relation, "relation");

			// Reads from the data source cache each call, unlike PortfolioRelation.Mappings, which
			// loads once and keeps its copy.
			return PortfolioRelationMappingsForRelation(relation.DataSourceName, relation.ID);
		}

		/// <summary>
		/// Returns a list of all portfolio relation mappings for the specified
		/// numeric portfolio relation id..
		/// </summary>
		/// <param name="dataSourceName">The name of the data source.</param>
		/// <param name="relationId">The unique ID of a <see cref="PortfolioRelation"/>.</param>
		/// <returns>A <see cref="PortfolioRelationMappingList"/>.</returns>
		/// <exception cref="InvalidOperationException">all values are expected to be greater than zero.</exception>
		public static PortfolioRelationMappingList PortfolioRelationMappingsForRelation(string dataSourceName, long relationId)
		{
			Guard.DoNotVerify(dataSourceName);
			Guard.DoNotVerify(relationId);

			// The result is read-only; callers must copy it before changing it.
			return new PortfolioRelationMappingList(
				(
				from o in GetPortfolioRelationMappings(dataSourceName)
				where o.RelationID == relationId
				select (PortfolioRelationMapping)o
				).Cast<PortfolioRelationMapping>()
				) { ReadOnly = true };
		}

		/// <summary>
		/// Returns a buffed string representation of the object.
		/// </summary>
		public override string ToString()
		{
			return String.Format("{0} '{1}' ({2})", this.RelationID, this.SourceMappingType, this.SourceMappingID);
		}
	}
}
