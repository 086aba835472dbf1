/*
 * Defines the parts of an object key: a base with a change event and dirty flag, a clause/value
 * query component, a table lookup key made of ordered query components, an XPath key, a constant
 * key, and a list that joins components for display. QueryKey subscribes to each SAPQueryInfo it
 * creates, so a component's change surfaces as the key's own event. The list's ToString relies on
 * each component's ToString; a table key on "T", an XPath key "/X" and a constant "C" print as
 * QUERY T + /X + "C".
 */
using System;
using System.Collections;


namespace Meldanix.SAPIntegration.BIC
{
	public class IDocObjectKeyComponent
	{
		public event EventHandler OnConfigChanged;
		/// <summary>
		/// Set by QueryKey.AddQueryInfo; nothing in this file reads or clears it.
		/// </summary>
		internal bool dirty;

		internal void fireConfigChanged()
		{
			if(OnConfigChanged != null)
			{
				OnConfigChanged(this, null);}
		}

	}

	#region QueryInfo
	public class SAPQueryInfo : IDocObjectKeyComponent
	{
		public enum QueryType
		{
			PATH,
			CONST
		}

		QueryType type;
		string val;
		string clause;
		string connector;

		public SAPQueryInfo()
		{
		}

		public SAPQueryInfo(QueryType type, string clause, string val, string connector)
		{
			this.type = type;
			// TrimEnd(null) strips trailing whitespace only; leading spaces in the clause are
			// kept.
			this.clause = clause.TrimEnd(null);
			this.val = val;
			
			//connector must never have any right/left space
			this.connector = connector.Trim();
		}

		public QueryType Type
		{
			get{ return type; }
			set{ type = value; }
		}

		public string Value
		{
			get{ return val;}
			set{ val = value; }
		}

		public string Clause
		{
			get
			{
				// Always ends with exactly one space, so it can be followed directly by a value; a
				// stored "WHERE a =" reads back as "WHERE a = ".
				return clause + " ";
			}
			set
			{
				clause = value.TrimEnd(null);
			}
		}

		public string Connector
		{
			// Padded with one space on each side so it can sit between two clauses; a stored "AND"
			// reads " AND ".
			get{ return " " + this.connector + " ";}
			set{ 
				//connector must never have any right/left space
				this.connector = value.Trim();}
		}
	}
	#endregion

	#region QueryKey
	public class QueryKey : IDocObjectKeyComponent , IEquatable<QueryKey>
	{
		public enum RecordSelection : long
		{
			None = 0,
			First = 1,
			Last = 2,
			All = 3
		}

		string table;
		string returnColumn;
		ArrayList query = new ArrayList();
		/// <summary>
		/// A new guid is drawn on each construction, so Equals ignores table, column and components
		/// and matches only keys sharing this guid.
		/// </summary>
		private Guid _guid;

		public QueryKey()
		{
			// New keys default to selecting the last matching record.
			SelectType = RecordSelection.Last;
			_guid = Guid.NewGuid();
		}
		
		public ArrayList QueryComponents
		{
			get{ return query;}
			set{ query = value;}
		}

		public SAPQueryInfo AddQueryInfo(SAPQueryInfo.QueryType type, string clause, string val, string connector)
		{
			SAPQueryInfo newQuery = new SAPQueryInfo(type, clause, val, connector);
			// Subscribes before adding, so later edits to the component raise this key's change
			// event through SAPQueryInfo_OnConfigChanged.
			newQuery.OnConfigChanged += new EventHandler(SAPQueryInfo_OnConfigChanged);
			QueryComponents.Add(newQuery);
			dirty = true;
			fireConfigChanged();
			return newQuery;
		}

		public string TableName
		{
			get{ return table;}
			set{ table = value;}
		}

		public string ReturnColumn
		{
			get{ return returnColumn;}
			set{ returnColumn = value;}
		}

		public override string ToString()
		{
			return "QUERY " + this.TableName;
		}

		public RecordSelection SelectType { get; set; }

		/// <summary>
		/// Same index arithmetic as moving a mapping: B in [A,B,C] moved upwards becomes [B,A,C],
		/// moved down becomes [A,C,B].
		/// </summary>
		public void MoveQueryComponent(SAPQueryInfo QueryItem, bool upwards)
		{
			int index;
			if(upwards)
			{
				index = QueryComponents.IndexOf(QueryItem);
				QueryComponents.Remove(QueryItem);
				QueryComponents.Insert(index - 1, QueryItem);
				fireConfigChanged();
			}
			else
			{
				index = QueryComponents.IndexOf(QueryItem);
				QueryComponents.Remove(QueryItem);
				QueryComponents.Insert(index + 1, QueryItem);
				fireConfigChanged();
			}
		}

		private void SAPQueryInfo_OnConfigChanged(object sender, System.EventArgs e)
		{
			fireConfigChanged();
		}

		public bool Equals(QueryKey other)
		{
			bool rVal = false;

			if ( this._guid.Equals(other._guid) )
				rVal = true;

			return rVal;
		}

	}
	#endregion

	#region XPathkey
	public class XPathKey : IDocObjectKeyComponent
	{
		string xPathKey;
		public XPathKey()
		{
		}

		public string XPath
		{
			get { return xPathKey; }
			set { xPathKey = value; }
		}

		public override string ToString()
		{
			return XPath;
		}
	}
	#endregion

	#region ConstKey
	public class ConstKey : IDocObjectKeyComponent
	{
		string constant;
		public ConstKey()
		{
		}

		public string Constant
		{
			get { return constant; }
			set { constant = value; }
		}

		public override string ToString()
		{
			return "\"" + Constant + "\"";
		}
	}
	#endregion

	#region ObjectKeyComponentList
	public class IDocObjectKeyComponentList : ArrayList
	{
		public enum TypeEnum
		{
			Simple,
			Complex
		}
		string friendlyName;
		TypeEnum type;

		public string FriendlyName
		{
			get { return this.friendlyName; }
			set { this.friendlyName = value; }
		}

		public TypeEnum Type
		{
			get { return this.type; }
			set { this.type = value; }
		}

		public override string ToString()
		{
			string build = "";
			// Writes every item but the last followed by " + ", then the last with no separator;
			// [a,b,c] gives "a + b + c", an empty list gives "", and a null last item adds nothing
			// through ?.
			for(int i = 0; i < this.Count - 1; i++)
				build += this[i].ToString() + " + ";
			if(this.Count > 0)
				build += this[this.Count - 1]?.ToString();
			return build;
		}
	}
	#endregion
}
