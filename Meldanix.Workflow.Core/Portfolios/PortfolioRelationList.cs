using System.Collections.Generic;
using Meldanix.Data.Legacy;
using Meldanix.Workflow.Shared;
using System.Linq;
using Meldanix.Workflow.Core;

namespace Meldanix.Workflow.Core.Portfolios
{
	/// <summary>
	/// Represents an enumeration of <see cref="PortfolioRelation"/> objects.
	/// </summary>
	/// <threadsafety static="false" instance="false"/>
	public class PortfolioRelationList : DataObjectList<PortfolioRelation>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PortfolioRelationList"/> class.
		/// </summary>
		public PortfolioRelationList()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PortfolioRelationList"/> class.
		/// </summary>
		/// <param name="enumerator">An enumeration of <see cref="PortfolioRelation"/> objects
		/// to add to the list.</param>
		public PortfolioRelationList(IEnumerable<PortfolioRelation> enumerator) : base(enumerator.ToList())
		{
			// The enumeration is copied with ToList before the base constructor runs, so a null
			// enumerator throws ArgumentNullException from ToList.
			Guard.DoNotVerify(enumerator);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PortfolioRelationList"/> class.
		/// </summary>
		/// <param name="list">A list of <see cref="PortfolioRelation"/> objects
		/// to add to the list.</param>
		public PortfolioRelationList(List<PortfolioRelation> list) : base(list)
		{
			Guard.DoNotVerify(list);
		}

		/// <summary>
		/// Gets/sets whether the <see cref="PortfolioRelation">relations</see>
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
