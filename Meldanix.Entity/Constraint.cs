using System;
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Entity.Common;

namespace Meldanix.Entity
{
	/// <summary>
	/// Represents a single constraint applied to a query. Includes the field to apply the constraint to,
	/// the constraint operator, the value to test in the constraint, and the connectors applied in the constraint (parenthesis, and/or).
	/// </summary>
	public class Constraint
	{
		private long _queryConstraintID;
		private long _queryID;
		private long _operator;
		private long _connectorFlags;
		private long _groupingFlags;
		private long _leftParenCount;
		private long _rightParenCount;
		private long _seqnum;
		private EntityItem _sourceItem;

		private string _attributeValue = string.Empty;
		private string _dataAddress = string.Empty;


		/// <summary>
		/// Empty constructor.
		/// </summary>
		public Constraint() { }

		/// <summary>
		/// Constructor that populates from an EntityItem of entitytype.entityqueryconstraint, legacy entity
		/// </summary>
		public Constraint(EntityItem queryConstraint)
		{
			// Kept only by this constructor, so SourceItem is null for constraints built from an
			// Element, from a resource or with the empty constructor.
			_sourceItem = queryConstraint;

			//<entityquerycstnum type="long" description="Entity query constraint item number" encrypt="false" hidden="true" indexed="false" mandatory="true" readonly="true">0</entityquerycstnum>
			this.ID = queryConstraint.GetLongValue("entityquerycstnum");
			//<entityquerynum type="long" description="Item number of the main entity query this constraint applies to" encrypt="false" hidden="true" indexed="true" mandatory="true" readonly="true">0</entityquerynum>
			this.QueryID = queryConstraint.GetLongValue("entityquerynum");
			//<seqnum type="long" description="Ordering of constraint (There is no ORDER BY constraint)" encrypt="false" hidden="true" indexed="false" mandatory="false" readonly="false">0</seqnum>
			this.Sequence = queryConstraint.GetLongValue("seqnum");
			//<etfieldaddress type="string" description="Item number of the entity field this constraint applies to" encrypt="false" hidden="false" indexed="false" mandatory="true" maxlength="100">[empty]</etfieldaddress>
			this.DataAddress = queryConstraint.GetStringValue("etfieldaddress");
			// etvalue type="string" description="Value to constrain the field to" encrypt="false" hidden="false" indexed="false" mandatory="true" maxlength="255">[empty]</etvalue>
			this.AttributeValue = queryConstraint.GetStringValue("etvalue");
			//<etconnector type="longEnum" description="etconnector" encrypt="false" hidden="false" indexed="false" mandatory="false" readonly="false">0</etconnector>
			this.Connector = (QueryConnector)queryConstraint.GetLongValue("etconnector");
			//<etleftparen type="long" description="etleftparen" encrypt="false" hidden="false" indexed="false" mandatory="false" readonly="false">0</etleftparen>
			this.LeftParenCount = queryConstraint.GetLongValue("etleftparen");
			//<etrightparen type="long" description="etrightparen" encrypt="false" hidden="false" indexed="false" mandatory="false" readonly="false">0</etrightparen>
			this.RightParenCount = queryConstraint.GetLongValue("etrightparen");
			//<etoperator type="longEnum" description="etoperator" encrypt="false" hidden="false" indexed="false" mandatory="true" readonly="false">0</etoperator>
			this.Operator = (QueryOperator)queryConstraint.GetLongValue("etoperator");
			// Flags carries bit 4096, which AddToJoinPredicate reads.
			this.Flags = queryConstraint.GetLongValue("flags");
		}

		/// <summary>
		/// Constructor that populates from an Element with key values as is stored in entitytype.entityqueryconstraint, new entity with fixed fields
		/// </summary>
		public Constraint(Element source)
		{
			// Convert.ToInt64 throws FormatException when a stored value is text that is not a
			// whole number.
			ID = Convert.ToInt64(source["id"]);
			Sequence = Convert.ToInt64(source["seqnum"]);
			DataAddress = source["dataaddress"].ToString();
			// The enum casts do not check the number, so a value with no named member passes
			// through unchanged.
			Operator = (QueryOperator)Convert.ToInt64(source["operator"]);
			RightParenCount = Convert.ToInt64(source["rightparen"]);
			LeftParenCount = Convert.ToInt64(source["leftparen"]);
			Connector = (QueryConnector)Convert.ToInt64(source["connector"]);
			AttributeValue = source["value"].ToString();
			QueryID = Convert.ToInt64(source["queryid"]);
			Flags = Convert.ToInt64(source["flags"]);
		}


		// Public Constraint Properties

		/// <summary>
		/// ID of this constraint.
		/// </summary>
		public long ID
		{
			get { return _queryConstraintID; }
			set { _queryConstraintID = value; }
		}

		/// <summary>
		/// ID of the query this constraint is related to.
		/// </summary>
		public long QueryID
		{
			get { return _queryID; }
			set { _queryID = value; }
		}

		/// <summary>
		/// Seqnum of this constraint.
		/// </summary>
		public long Sequence
		{
			get { return _seqnum; }
			set { _seqnum = value; }
		}

		/// <summary>
		/// The flags for this entityqueryconstraint.
		/// </summary>
		public long Flags
		{
			// Bits other than 4096 are stored and written back but not read in this class.
			get;
			set;
		}

		/// <summary>
		/// The constraint operator (=, like, etc).
		/// </summary>
		public QueryOperator Operator
		{
			// The operator is kept as a long so that any stored number survives a read and write,
			// named in QueryOperator or not.
			get { return (QueryOperator)_operator; }
			set { _operator = Convert.ToInt64(value); }
		}

		/// <summary>
		/// The value to test against for the constraint (optgfield &lt; "05/12/2007").
		/// </summary>
		public string AttributeValue
		{
			get { return _attributeValue; }
			set { _attributeValue = value; }
		}

		/// <summary>
		/// The data address value to test against for the constraint.
		/// </summary>
		public string DataAddress
		{
			get { return _dataAddress; }
			set { _dataAddress = value; }
		}

		/// <summary>
		/// The data address value appears on right side of the operator
		/// </summary>
		public bool DataAddressOnRightSide
		{
			get;
			internal set;
		}

		/// <summary>
		/// The connector to apply to this constraint (and/or/none).
		/// </summary>
		public QueryConnector Connector
		{
			get { return (QueryConnector)_connectorFlags; }
			set { _connectorFlags = Convert.ToInt64(value); }
		}

		/// <summary>
		/// The grouping flags for this constraint, leading parens, trailing parens, or both.
		/// </summary>
		public QueryGrouping GroupingFlags
		{
			// Reads the stored flag only; it is not worked out again from LeftParenCount or
			// RightParenCount.
			get { return (QueryGrouping)_groupingFlags; }
			set
			{
				QueryGrouping flag = value;
				_groupingFlags = Convert.ToInt64(value); ;
				// Setting a grouping only raises counts to 1 and never clears them. TrailingParen
				// leaves LeftParenCount as it was, and any other value, such as none, leaves both
				// counts as they were.
				if (flag == QueryGrouping.LeadingParen)
				{
					LeftParenCount = 1;
				}
				else if (flag == QueryGrouping.TrailingParen)
				{
					RightParenCount = 1;
				}
				else if (flag == QueryGrouping.Both)
				{
					LeftParenCount = 1L;
					RightParenCount = 1L;
				}
			}
		}

		/// <summary>
		/// The number of left parenthesis to apply to this constraint.
		/// </summary>
		public long LeftParenCount
		{
			get { return this._leftParenCount; }
			set { this._leftParenCount = value; }
		}

		/// <summary>
		/// The number of right parenthesis to apply to this constraint.
		/// </summary>
		public long RightParenCount
		{
			get { return this._rightParenCount; }
			set { this._rightParenCount = value; }
		}

		internal EntityItem SourceItem
		{
			get { return _sourceItem; }
		}

		/// <summary>
		/// Indicates whether this constraint is a subquery constraint
		/// </summary>
		public bool IsSubQuery
		{
			get;
			set;
		}

		internal bool AddToJoinPredicate
		{
			get
			{
				// True when bit 4096 (0x1000) is set. For example, Flags 4097 gives true and Flags
				// 4095 gives false.
				return (Flags & 4096L) != 0;
			}
		}

		/// <summary>
		/// Gets the field referred to by this constraint.
		/// </summary>
		/// <param name="tr">TypeRepository to use when resolving types</param>
		/// <param name="qd">QueryDefinition containing this constraint</param>
		/// <returns>EntityField referenced by the constraint's DataAddress property</returns>
		public EntityField GetField(TypeRepository tr, QueryDefinition qd)
		{
			// Resolves DataAddress against the query's primary entity type, so the address is read
			// from that type.
			return this.GetField(tr, qd.GetPrimaryEntityType(tr));
		}

		/// <summary>
		/// Gets the field referred to by this constraint.
		/// </summary>
		/// <param name="tr">TypeRepository to use when resolving types</param>
		/// <param name="type">EntityType for which the field needs to be retrieved</param>
		/// <returns>EntityField referenced by the constraint's DataAddress property</returns>
		public EntityField GetField(TypeRepository tr, EntityType type)
		{
			// FieldAddress may pass through several linked types; ResolveFinalField returns the
			// field at the end of that path.
			FieldAddress fa = new FieldAddress(type, DataAddress);
			return fa.ResolveFinalField(tr);
		}

		/// <summary>
		/// Converts this constraint to an Element.
		/// </summary>
		/// <returns>Element containing the information from this constraint.</returns>
		public Element ToElement()
		{
			Element el = new Element("Column");
			// Each value is written under two keys. The short keys ("operator", "value", ...) are
			// the ones the Element constructor reads, and the "et"-prefixed keys match the stored
			// entityqueryconstraint fields used by PersistAsNew.
			el["seqnum"] = this.Sequence; //seqnum
			el["id"] = this.ID; //entityquerycstnum
			el["dataaddress"] = this.DataAddress; //etfieldaddress
			el["operator"] = (long)this.Operator;//etoperator
			el["rightparen"] = this.RightParenCount; //etrightparen
			el["leftparen"] = this.LeftParenCount; //etleftparen
			el["value"] = this.AttributeValue; //etvalue
			el["connector"] = (long)this.Connector; //etconnector
			el["queryid"] = this.QueryID; //queryid
			el["entityquerynum"] = this.QueryID; //entityquerynum
			el["etoperator"] = (long)this.Operator; //etoperator
			el["etconnector"] = (long)this.Connector; //etconnector
			el["etrightparen"] = (long)this.RightParenCount; //etrightparen
			el["etleftparen"] = (long)this.LeftParenCount; //etleftparen
			el["etvalue"] = this.AttributeValue; //etvalue
			el["flags"] = this.Flags; //flags

			return el;
		}

		/// <summary>
		/// Returns a resource that can be used to persist this object
		/// </summary>
		/// <returns>Resource with constraint information from this object.</returns>
		public string ToResource()
		{
			// The field order must match the indexes read in FromResource: id, address, operator,
			// value, right paren, left paren, connector, flags. The line ends with CRLF.
			return string.Format("=0|{1}|{2}|{3}|{4}|{5}|{6}|{7}\r\n",
				this.ID,//entityquerycstnum
				this.DataAddress, //etfieldaddress
				(long)this.Operator,//etoperator
				ResourceEntry.EscapeResourceData(this.AttributeValue), //etvalue
				this.RightParenCount, //etrightparen
				this.LeftParenCount, //etleftparen
				(long)this.Connector, //etconnector
				this.Flags); //flags
		}

		/// <summary>
		/// Factory method that constructs a Constraint from a TypeRepository and a resource.
		/// </summary>
		/// <param name="repo">TypeRepository to use for error reporting.</param>
		/// <param name="resource">Resource to parse and populate the EntityQueryConstraint from.</param>
		/// <returns>A Constraint populated from the resource.</returns>
		public static Constraint FromResource(TypeRepository repo, string resource)
		{
			Constraint retVal = new Constraint();

			// Reads position 1 as the address and positions 2 to 7 as in ToResource, so a change
			// to either method needs the same change in the other. The repo argument is not used
			// here.
			ResourceEntry itemEntry = new ResourceEntry(resource);
			retVal.ID = itemEntry.GetLongAt(0);		//UNIQUEID
			retVal.DataAddress = itemEntry.GetStringAt(1);
			retVal.Operator = (QueryOperator)itemEntry.GetLongAt(2);

			// The value is read back without further handling here, even though ToResource escaped
			// it.
			retVal.AttributeValue = itemEntry.GetStringAt(3);
			retVal.RightParenCount = itemEntry.GetLongAt(4);
			retVal.LeftParenCount = itemEntry.GetLongAt(5);
			retVal.Connector = (QueryConnector)itemEntry.GetLongAt(6);
			retVal.Flags = itemEntry.GetLongAt(7);

			return retVal;
		}

		internal void PersistAsNew(string dataSourceName)
		{
			EntityDataAccess da = new EntityDataAccess(dataSourceName);
			EntityType type = TypeRepository.GetRepository(dataSourceName).GetType("entityqueryconstraint");

			// The ID is cleared before ToElement so the new record does not carry the ID of the
			// record this was loaded from.
			this.ID = 0;
			Element toAdd = this.ToElement();

			EntityItem eToAdd = type.CreateItem(toAdd);
			// After the insert, this instance refers to the new record through the ID that the
			// insert returned.
			this.ID = da.Insert(eToAdd);
		}
	}

	/// <summary>
	/// Collection containing objects of type Meldanix.Entity.Constraint.
	/// </summary>
	public class ConstraintList : List<Constraint>
	{
		/// <summary>
		/// Constructor that creates an empty list.
		/// </summary>
		public ConstraintList()
			: base()
		{ }
	}
}
