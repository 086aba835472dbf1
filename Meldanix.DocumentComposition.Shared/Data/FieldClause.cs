using System;
using Meldanix.Common.Core.DocumentComposition;
using Meldanix.Common;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.DocumentComposition.Shared.Data
{
    /// <summary>
    /// Represents FieldClause.
    /// </summary>
    public class FieldClause
    {
        internal readonly dcfieldclause _dcfieldclause;

        
        #region Constructors
        /// <summary>
        /// Constructor for FieldClause.
        /// </summary>
        public FieldClause() : this(new dcfieldclause())
        { }

        /// <summary>
        /// Constructor for FieldClause.
        /// </summary>
        /// <param name="dcfieldclause">References the underlying OnBase database table.</param>
        public FieldClause(dcfieldclause dcfieldclause)
        {
            _dcfieldclause = dcfieldclause;
        }
        #endregion

        /// <summary>
        /// Gets or sets the Dctemplatefldnum.
        /// </summary>
        /// <value>The Dctemplatefldnum.</value>
        public long Dctemplatefldnum
        {
            get
            {
                return _dcfieldclause.dctemplatefldnum;
            }
            set
            {
                _dcfieldclause.dctemplatefldnum = value;
            }
        }

        /// <summary>
        /// Gets or sets the Valfieldnum.
        /// </summary>
        /// <value>The Valfieldnum.</value>
        public long Valfieldnum
        {
            get
            {
                return _dcfieldclause.valfieldnum;
            }
            set
            {
                _dcfieldclause.valfieldnum = value;
            }
        }

        /// <summary>
        /// Gets or sets the ConditionText.
        /// </summary>
        /// <value>The ConditionText.</value>
        public string ConditionText
        {
            get
            {
                return _dcfieldclause.conditiontext;
            }
            set
            {
                _dcfieldclause.conditiontext = value;
            }
        }

        /// <summary>
        /// Gets or sets the Valtemplatenum.
        /// </summary>
        /// <value>The Valtemplatenum.</value>
        public long Valtemplatenum
        {
            get
            {
                return _dcfieldclause.valtemplatenum;
            }
            set
            {
                _dcfieldclause.valtemplatenum = value;
            }
        }

        /// <summary>
        /// Gets or sets the StaticClauseText.
        /// </summary>
        /// <value>The StaticClauseText.</value>
        public string StaticClauseText
        {
            get
            {
                return _dcfieldclause.staticclausetext;
            }
            set
            {
                _dcfieldclause.staticclausetext = value;
            }
        }

        /// <summary>
        /// Gets or sets the ConditionType.
        /// </summary>
        /// <value>The ConditionType.</value>
        public ConditionType ConditionType
        {
            get
            {
                return (ConditionType)_dcfieldclause.conditiontype;
            }
            set
            {
                _dcfieldclause.conditiontype = (long)value;
            }
        }

        /// <summary>
        /// Gets or sets the ActionType.
        /// </summary>
        /// <value>The ActionType.</value>
        public ActionType ActionType
        {
            get
            {
                return (ActionType)_dcfieldclause.actiontype;
            }
            set
            {
                _dcfieldclause.actiontype = (long)value;
            }
        }

        /// <summary>
        /// Gets or sets the KeywordMappingID.
        /// </summary>
        /// <value>The KeywordMappingID.</value>
        public long KeywordMappingID
        {
            get
            {
                return _dcfieldclause.keytypenum;
            }
            set
            {
                _dcfieldclause.keytypenum = value;
            }
        }

        /// <summary>
        /// Gets or sets the MatchDestinationStyle.
        /// </summary>
        /// <value>The MatchDestinationStyle.</value>
        public bool MatchDestinationStyle
        {
            get
            {
                // Flags is truncated to int before masking, so only the lower 32 bits are checked.
                return ((int)_dcfieldclause.flags & (int)FieldClauseFlags.MatchDestinationStyle) == (int)FieldClauseFlags.MatchDestinationStyle;
            }
            set
            {
                setFlag(value, FieldClauseFlags.MatchDestinationStyle);
            }
        }

        /// <summary>
        /// Gets or sets the AdvancedConditionRoot.
        /// </summary>
        /// <value>The AdvancedConditionRoot.</value>
        public bool AdvancedConditionRoot
        {
            get
            {
                return ((int)_dcfieldclause.flags & (int)FieldClauseFlags.AdvancedConditionRoot) == (int)FieldClauseFlags.AdvancedConditionRoot;
            }
            set
            {
                setFlag(value, FieldClauseFlags.AdvancedConditionRoot);
            }
        }

        /// <summary>
        /// Gets or sets the QuotedString.
        /// </summary>
        /// <value>The QuotedString.</value>
        public bool QuotedString
        {
            get
            {
                return ((int)_dcfieldclause.flags & (int)FieldClauseFlags.QuotedString) == (int)FieldClauseFlags.QuotedString;
            }
            set
            {
                setFlag(value, FieldClauseFlags.QuotedString);
            }

        }

        /// <summary>
        /// Gets or sets the TrueFieldClauseID.
        /// </summary>
        /// <value>The TrueFieldClauseID.</value>
        public long TrueFieldClauseID
        {
            get
            {
                return _dcfieldclause.truefldclausenum;
            }
            set
            {
                _dcfieldclause.truefldclausenum = value;
            }
        }

        /// <summary>
        /// Gets or sets the FalseFieldClauseID.
        /// </summary>
        /// <value>The FalseFieldClauseID.</value>
        public long FalseFieldClauseID
        {
            get
            {
                return _dcfieldclause.falsefldclausenum;
            }
            set
            {
                _dcfieldclause.falsefldclausenum = value;
            }
        }

        /// <summary>
        /// Gets or sets the FieldSourceID.
        /// </summary>
        /// <value>The FieldSourceID.</value>
        public long FieldSourceID
        {
            get
            {
                return _dcfieldclause.dcfieldsourcenum;
            }
            set
            {
                _dcfieldclause.dcfieldsourcenum = value;
            }
        }

        /// <summary>
        /// Gets or sets the FieldClauseID.
        /// </summary>
        /// <value>The FieldClauseID.</value>
        public long FieldClauseID
        {
            get
            {
                return _dcfieldclause.dcfieldclausenum;
            }
            set
            {
                _dcfieldclause.dcfieldclausenum = value;
            }
        }

        /// <summary>
        /// This sets or clears one bit and leaves the others untouched. Setting a flag that is
        /// already set, or clearing one that is already clear, changes nothing.
        /// </summary>
        private void setFlag(bool val, FieldClauseFlags option)
        {
            if (val)
                _dcfieldclause.flags = OnBaseUtility.ConvertToInt32((FieldClauseFlags)_dcfieldclause.flags | option);
            else
                _dcfieldclause.flags = OnBaseUtility.ConvertToInt32((FieldClauseFlags)_dcfieldclause.flags & ~option);
        }

        /// <summary>
        /// Performs shallow copy of FieldClause.
        /// </summary>
        /// <returns>Shallow copy of FieldClause.</returns>
        public FieldClause Clone()
        {
            // The copy shares the same row, so a change made through either clause shows up in
            // both.
            return this.MemberwiseClone() as FieldClause;
        }

        /// <summary>
        /// Makes a FieldClause out of an element.
        /// </summary>
        /// <param name="e">Element containing definition of a FieldClause.</param>
        /// <returns>FieldClause, null if element cannot be deserialized.</returns>
        public static FieldClause FromElement(Element e)
        {
            FieldClause tf = new FieldClause();

            // If Properties is not a PropertyBag, this gives null and the next line throws.
            PropertyBag bag = e.Properties as PropertyBag;

            tf.Valfieldnum = Convert.ToInt64(bag["ValueFieldId"]);
            tf.Dctemplatefldnum = Convert.ToInt64(bag["FieldId"]);
            tf.Valtemplatenum = Convert.ToInt64(bag["ValueTemplateId"]);
            tf.ConditionText = Convert.ToString(bag["text"]);
            tf.StaticClauseText = Convert.ToString(bag["StaticText"]);
            // The enum is parsed from its name or its number as text. An unknown name throws
            // ArgumentException, and a missing key throws NullReferenceException.
            tf.ConditionType = (ConditionType)Enum.Parse(typeof(ConditionType), bag["conditiontype"].ToString());
            tf.ActionType = (ActionType)Enum.Parse(typeof(ActionType), bag["actiontype"].ToString());
            // Unlike the Convert calls, a missing key throws here instead of giving zero.
            tf.KeywordMappingID = Int64.Parse(bag["keywordmappingid"].ToString());
            tf.MatchDestinationStyle = Convert.ToBoolean(bag["matchdestinationstyle"]);
            // This reads advroot, but ToElement writes advRoot. The same lowercase-first spelling
            // applies to the three clause IDs below.
            tf.AdvancedConditionRoot = Convert.ToBoolean(bag["advroot"]);
            tf.QuotedString = Convert.ToBoolean(bag["quotedstring"]);
            tf.TrueFieldClauseID = Convert.ToInt64(bag["TrueFieldClauseId"]);
            tf.FalseFieldClauseID = Convert.ToInt64(bag["FalseFieldClauseId"]);
            tf.FieldSourceID = Convert.ToInt64(bag["FieldSourceId"]);
            tf.FieldClauseID = Convert.ToInt64(bag["FieldClauseId"]);

            return tf;
        }

        /// <summary>
        /// Makes an element out of a FieldClause.
        /// </summary>
        /// <param name="fc">FieldClause to make element from.</param>
        /// <returns>Element representing a FieldClause.</returns>
        public static Element ToElement(FieldClause fc)
        {
            // The element holds the same bag instance, so values added after the element is built
            // still show up in it.
            PropertyBag bag = new PropertyBag();

            Element e = new Element("Clause", bag);

            bag.Add("ValueFieldId", fc.Valfieldnum);
            bag.Add("FieldId", fc.Dctemplatefldnum);
            bag.Add("ValueTemplateId", fc.Valtemplatenum);
            bag.Add("text", fc.ConditionText);
            bag.Add("StaticText", fc.StaticClauseText);
            // Enums are stored as enum values. FromElement parses them back through ToString,
            // which gives the member name.
            bag.Add("conditiontype", fc.ConditionType);
            bag.Add("actiontype", fc.ActionType);
            bag.Add("keywordmappingid", fc.KeywordMappingID);
            bag.Add("matchdestinationstyle", fc.MatchDestinationStyle);
            bag.Add("advRoot", fc.AdvancedConditionRoot);
            bag.Add("quotedstring", fc.QuotedString);
            bag.Add("truefieldclauseId", fc.TrueFieldClauseID);
            bag.Add("falsefieldclauseId", fc.FalseFieldClauseID);
            bag.Add("fieldsourceId", fc.FieldSourceID);
            bag.Add("FieldClauseId", fc.FieldClauseID);

            return e;
        }
    }
}
