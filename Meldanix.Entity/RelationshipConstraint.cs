/*
 * Holds one constraint of a relationship: a field address, a comparison operator and a related
 * field address, plus sequence and flags. It can be filled from a stored entity item, from an
 * Element, or from a pipe-delimited resource line parsed by ResourceEntry. ToElement and
 * ToResource write it back out. PersistAsNew turns the ToElement output into an
 * entityrelconstraint item, inserts it, and takes the database-assigned ID.
 */
using System;
using System.Collections.Generic;

using Meldanix.Types;
using Meldanix.Data;
using Meldanix.Entity.Common;

namespace Meldanix.Entity
{
    public class RelationshipConstraint
    {
        public RelationshipConstraint()
        {
        }

        /// <summary>
        /// Keeps the item so SourceItem can return it; the Element and resource paths leave it
        /// null. The operator column is read as a long and cast to QueryOperator, so a number with
        /// no matching enum member still yields a value without error.
        /// </summary>
        public RelationshipConstraint(EntityItem queryConstraint)
        {
            _sourceItem = queryConstraint;
            ID = queryConstraint.GetLongValue("entityrelcstnum");
            RelationshipID = queryConstraint.GetLongValue("entityrelationshipnum");
            Sequence = queryConstraint.GetLongValue("seqnum");
            DataAddress = queryConstraint.GetStringValue("etfieldaddress");
            RelatedDataAddress = queryConstraint.GetStringValue("etrelfieldaddress");
            Operator = (QueryOperator)queryConstraint.GetLongValue("etoperator");
            Flags = queryConstraint.GetLongValue("flags");
        }

        /// <summary>
        /// Reads the relationship number from the etrelationshipnum key, the same key ToElement
        /// writes, so an element made by ToElement round-trips through here; LiteralOnRightSide and
        /// IsSubQuery are not carried.
        /// </summary>
        public RelationshipConstraint(Element source)
        {
            ID = Convert.ToInt64(source["entityrelcstnum"]);
            Sequence = Convert.ToInt64(source["seqnum"]);
            DataAddress = source["etfieldaddress"].ToString();
            Operator = (QueryOperator)Convert.ToInt64(source["etoperator"]);
            RelatedDataAddress = source["etrelfieldaddress"].ToString();
            RelationshipID = Convert.ToInt64(source["etrelationshipnum"]);
            Flags = Convert.ToInt64(source["flags"]);
        }

        private long _relationshipConstraintID = 0;
        private long _relationshipID =0;
        /// <summary>
        /// Operator is kept as a long here and converted in the property, so the enum's numeric
        /// value is what ToElement and ToResource emit.
        /// </summary>
        private long _operator = 0;
        private long _seqnum = 0;
        private string _relFieldAddress = String.Empty;
        private string _fieldAddress = String.Empty;
        private EntityItem _sourceItem;

        #region Public Properties


        public long ID
        {
            get { return _relationshipConstraintID; }
            set { _relationshipConstraintID = value; }
        }


        public long RelationshipID
        {
            get { return _relationshipID; }
            set { _relationshipID = value; }
        }

        public long Sequence
        {
            get { return _seqnum; }
            set { _seqnum = value; }
        }

        public long Flags
        {
            get;
            set;
        }

        public QueryOperator Operator
        {
            get { return (QueryOperator)_operator; }
            set { _operator = Convert.ToInt64(value); }
        }

        public string RelatedDataAddress
        {
            get { return _relFieldAddress; }
            set { _relFieldAddress = value; }
        }

        public string DataAddress
        {
            get { return _fieldAddress; }
            set { _fieldAddress = value; }
        }

        /// <summary>
        /// If LiteralOnRightSide is set to true, then the related side of this constraint will not be interpretted
        /// as a path to follow, but rather as a literal value in the query.
        /// </summary>
        public bool LiteralOnRightSide
        {
            get;
            internal set;
        }


        internal EntityItem SourceItem
        {
            get
            {
                return _sourceItem;
            }
        }

        #endregion

		public bool IsSubQuery
		{
			get;
			set;
		}

        /// <summary>
        /// Both id and entityrelcstnum carry ID so a reader can use either key.
        /// </summary>
        public Element ToElement()
        {
            Element field = new Element("Column");
            field["seqnum"] = Sequence;
            field["id"] = ID;
            field["entityrelcstnum"] = ID;
            field["etfieldaddress"] = DataAddress;
            field["etrelfieldaddress"] = RelatedDataAddress;
            field["etoperator"] = (long)Operator;
            field["etrelationshipnum"] = RelationshipID;
            field["etoperator"] = (long)Operator;
            field["flags"] = Flags;
            return field;
        }

        /// <summary>
        /// After ParseResourceString drops the leading = the fields sit at positions 0 to 7: a
        /// literal 0, DataAddress, the operator number, the escaped RelatedDataAddress, three zero
        /// placeholders, then Flags. For example operator 3 with flags 1 gives =0|a.b|3|c.d|0|0|0|1
        /// followed by CRLF. Only RelatedDataAddress is escaped, so a pipe or CR in it survives the
        /// split.
        /// </summary>
        public string ToResource()
        {
            return String.Format("=0|{1}|{2}|{3}|{4}|{5}|{6}|{7}\r\n", ID, 
                                                    DataAddress,
                                                    (long)Operator,
                                                    ResourceEntry.EscapeResourceData(RelatedDataAddress),
                                                    0,
                                                    0,
                                                    0,
                                                    Flags);
        }
        /// <summary>
        /// Reads positions 0 to 3 and 7 from a ToResource line and skips the zero placeholders.
        /// RelationshipID and Sequence stay at 0, and GetLongAt throws if a numeric field is not a
        /// number.
        /// </summary>
        public static RelationshipConstraint FromResource(TypeRepository repo, string resource)
        {
            RelationshipConstraint constraint = new RelationshipConstraint();
            ResourceEntry resourceEntry = new ResourceEntry(resource);
            constraint.ID = resourceEntry.GetLongAt(0);
            constraint.DataAddress = resourceEntry.GetStringAt(1);
            constraint.Operator = (QueryOperator)resourceEntry.GetLongAt(2);
            constraint.RelatedDataAddress = resourceEntry.GetStringAt(3);
            constraint.Flags = resourceEntry.GetLongAt(7);
            return constraint;
        }

        internal void PersistAsNew(string dataSourceName)
        {
            EntityDataAccess eda = new EntityDataAccess(dataSourceName);
            TypeRepository tr = TypeRepository.GetRepository(dataSourceName);
            EntityType relType = tr.GetType("entityrelconstraint");
            
            ID = 0; // make sure that if this is persisted again, it will be an insert rather than an update.

            Element constraintDefinition = this.ToElement();
            EntityItem colItem = relType.CreateItem(constraintDefinition);
            // The insert's returned key replaces the zeroed ID, so afterwards the object carries
            // its new row's key.
            ID = eda.Insert(colItem);
        }
    }

    public class RelationshipConstraintList : List<RelationshipConstraint>
    {
    }
}
