using System.Collections.Generic;
using Meldanix.Data.Legacy;
using System.Linq;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Core;

namespace Meldanix.Workflow.Core.Portfolios
{
	/// <summary>
	/// Represents an enumeration of <see cref="PortfolioRelationMapping"/> objects.
	/// </summary>
	/// <threadsafety static="false" instance="false"/>
	public class PortfolioRelationMappingList : DataObjectList<PortfolioRelationMapping>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PortfolioRelationMappingList"/> class.
		/// </summary>
		public PortfolioRelationMappingList()
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PortfolioRelationMappingList"/> class.
		/// </summary>
		/// <param name="enumerator">An enumeration of <see cref="PortfolioRelationMapping"/> objects
		/// to add to the list.</param>
		public PortfolioRelationMappingList(IEnumerable<PortfolioRelationMapping> enumerator)
			: base(enumerator.ToList())
		{
			// The sequence is copied with ToList before the base constructor runs, so a null
			// argument throws ArgumentNullException from ToList.
			Guard.DoNotVerify(enumerator);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PortfolioRelationMappingList"/> class.
		/// </summary>
		/// <param name="list">A list of <see cref="PortfolioRelationMapping"/> objects
		/// to add to the list.</param>
		public PortfolioRelationMappingList(List<PortfolioRelationMapping> list) : base(list)
		{
			Guard.DoNotVerify(list);
		}

		/// <summary>
		/// Gets/sets whether the <see cref="PortfolioRelationMapping">relation mappings</see>
		/// in this instance are immutable. (Are read-only).
		/// </summary>
		public bool ReadOnly
		{
			get { return this.IsReadOnly; }
			set
			{
				// Setting the same state again does nothing; only a real change calls MakeReadOnly
				// or makeWritable.
				if (value)
				{
					if (!this.IsReadOnly)
					{
						base.MakeReadOnly();
					}
				}
				else if (this.IsReadOnly)
				{
					this.makeWritable();
				}
			}
		}
	}
}
