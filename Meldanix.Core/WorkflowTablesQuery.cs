using System.Collections.Generic;
using System.Text;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Common;

using Meldanix.Types;

namespace Meldanix.Core
{
	/// <summary>
	/// Summary description for WorkflowTablesQuery.
	/// </summary>
	public class WorkflowTablesQuery : SortableQuery, ISortableQuery
	{
        public WorkflowTablesQuery(Meldanix.ISession session, QueryState state) : base((Session)(object)session, state)
		{
			this.GeneratorOptions = QueryGeneratorOptions.AllowSort | QueryGeneratorOptions.GenericWorkflow;
            if ((((Session)(object)session).Authentication.SignedProperties.QuerySecurity))
                this.GeneratorOptions = this.GeneratorOptions | QueryGeneratorOptions.Secure;
		}

		public IQueryElement PrimaryQueryElement
		{
			get
			{
				return this.State.PrimaryElement;
			}
			set
			{
				this.State.PrimaryElement = value;
			}	
		}

        public void AddQueryElement(CustomQueryElementBase element)
        {
            this.State.CustomElements.Add(element);
        }
      	
		#region QueryBase Members

		

		/// <summary>
		/// Throws before any SQL is built unless a primary element or at least one custom element
		/// limits the rows.
		/// </summary>
		public override List<ParameterInfo> GenerateQuery(StringBuilder querybuilder)
		{
			if (!this.ValidateConstraints())
				throw new Meldanix.Types.MeldanixException("Failed to execute query. No constraints have been applied.", "WORKITEM_QUERY_NO_CONSTRAINTS", 0);

			return new QueryGenerator<KeywordTypeContainerDescriptionBuilder>
			(
				this.Session,
				this.State,
				this.GeneratorOptions
			)
			{
				QueryElementBuilders =
				{
					new CustomClauseElementBuilder(),
					new DisplayItemQueryElementBuilder()
				}
			}
			.Generate(querybuilder);
		}

		/// <summary>
		/// Not supported for workflow tables queries; they are built as text by GenerateQuery.
		/// </summary>
		public override void GenerateDynamicQuery(Meldanix.Data.DynamicQuery.DynamicQuery query)
		{
			throw new System.NotSupportedException();
		}

		#endregion

		private bool ValidateConstraints()
		{
			//Constraints are considered valid if there is a primary query element sepecified, or if there
			//is a custom query element present.
			bool constraintsAreValid = this.State.PrimaryElement != null;
			if (!constraintsAreValid)
				constraintsAreValid = this.State.CustomElements.Count > 0;

			return constraintsAreValid;
		}
	}
}
