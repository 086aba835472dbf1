using System;
using System.Collections.Generic;
using System.Data;
using Meldanix.Data;

namespace Meldanix.Entity
{
	/// <summary>
	/// Class defines a join.
	/// </summary>
	internal class Join
	{
		/// <summary>
		/// Constraints placed in the ON clause of this join, as opposed to the WHERE clause.
		/// </summary>
		private List<Constraint> _additionalJoinPredicates = new List<Constraint>();

		internal Join()
		{
			// With no other setting, a join is a left outer join, which keeps rows of the left
			// table when they have no match.
			JoinType = JoinType.LeftOuter;
		}

		/// <summary>
		/// Full constructor.
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="type"></param>
		/// <param name="aliasID"></param>
		/// <param name="left"></param>
		/// <param name="right"></param>
		internal Join(string tableName, EntityType type, long aliasID, string left, string right)
		{
			TableName = tableName;
			LeftOperand = left;
			RightOperand = right;
			AliasID = aliasID;
			Type = type;
			JoinType = JoinType.LeftOuter;
		}

		internal string TableName
		{
			get;
			set;
		}

		internal long AliasID
		{
			get;
			set;
		}

		internal string Alias
		{
			// The alias is built from the number, so AliasID 3 gives "t3". Two joins with the same
			// AliasID therefore get the same alias.
			get { return "t" + AliasID.ToString(); }
		}

		internal string AttributeName
		{
			get;
			set;
		}

		internal JoinType JoinType
		{
			get;
			set;
		}

		internal string LeftOperand
		{
			get;
			set;
		}

		internal string RightOperand
		{
			get;
			set;
		}

		internal bool ConsolidateWithWhereClause
		{
			get;
			set;
		}

		internal EntityType Type
		{
			get;
			set;
		}

		internal Relationship Relationship
		{
			get;
			set;
		}

		/// <summary>
		/// Add a constraint to the predicate of the JOIN ON clause for the join data
		/// </summary>
		/// <param name="constraint">constraint to add</param>
		internal void AddToPredicate(Constraint constraint)
		{
			// No duplicate check is made, so a constraint added twice appears twice in the
			// predicate.
			_additionalJoinPredicates.Add(constraint);
		}

		/// <summary>
		/// Get a list of the constraints in addition to the JOIN clause
		/// </summary>
		internal List<Constraint> AdditionalPredicates
		{
			get
			{
				// Returns the list itself, not a copy, so changes made by callers change this
				// join.
				return _additionalJoinPredicates;
			}
		}


		/// <summary>
		/// Gets the SQL join keyword for the type of this join.
		/// </summary>
		/// <returns></returns>
		public string GetClause()
		{
			// Each join kind maps to its SQL keyword.
			switch (this.JoinType)
			{
				case JoinType.Inner:
					return "INNER JOIN";
				case JoinType.LeftOuter:
					return "LEFT OUTER JOIN";

				case JoinType.Normal:
					return "JOIN";
				case JoinType.RightOuter:
					return "RIGHT OUTER JOIN";
				case JoinType.FullOuter:
					return "FULL OUTER JOIN";
				default:
					// A JoinType value with no case here, for example one cast from a number,
					// stops query building with this exception.
					throw new Exception("Unknown Join Type");
			}
		}
	}
}
