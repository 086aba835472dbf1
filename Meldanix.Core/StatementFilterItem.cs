/*
 * Parses one filter rule from a text line and tests a record's field value against it. The line
 * gives the record ID, the field name, a numeric condition and a quoted value. A member-of-set
 * condition splits that value into separate members. SameRecord picks the rules that apply to a
 * record, and TestExclusion then compares the named field's trimmed string value using the
 * condition.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Core
{
    public class StatementFilterItem
    {
        string RecordID;
        string FieldName;
        string Values;
        List<string> SetMembers;
        /// <summary>
        /// Holds -1 until Initialize parses a condition. No case in TestExclusion matches -1, so an
        /// uninitialised rule never matches.
        /// </summary>
        int Condition;

        public StatementFilterItem()
        {
            Condition = -1;
            SetMembers = new List<string>();
        }

        public StatementFilterItem(StatementFilterItem item)
        {
            RecordID = item.RecordID;
            FieldName = item.FieldName;
            Condition = item.Condition;
            Values = item.Values;
            // The set list is copied, so a copied rule does not share its members with the
            // original.
            SetMembers = item.SetMembers != null ? new List<string>(item.SetMembers) : new List<string>();
        }

        /// <summary>
        /// Expects `ID, FIELD, COND, "VALUES"`. For example, `REC1, AMOUNT, 3, "100"` gives
        /// RecordID "REC1", FieldName "AMOUNT", Condition 3 and Values "100". A missing comma or
        /// quote makes Substring throw, and a non-numeric condition makes Convert.ToInt32 throw.
        /// The fields are assigned even when the method returns false.
        /// </summary>
        public bool Initialize(String ODFString)
        {
            int firstComma = ODFString.IndexOf(',');
            int secondComma = ODFString.IndexOf(',', firstComma + 1);
            int thirdComma = ODFString.IndexOf(',', secondComma + 1);
            int firstQuote = ODFString.IndexOf('"', thirdComma + 1);
            int secondQuote = ODFString.IndexOf('"', firstQuote + 1);
            RecordID = ODFString.Substring(0, firstComma);
            RecordID = RecordID.Trim();

            FieldName = ODFString.Substring(firstComma + 1, secondComma - firstComma - 1);
            FieldName = FieldName.Trim();
            Condition = Convert.ToInt32(ODFString.Substring(secondComma + 1, thirdComma - secondComma - 1));

            // Values is taken from between the quotes and is not trimmed. Commas inside the quotes
            // do not disturb the comma positions found above.
            Values = ODFString.Substring(firstQuote + 1, secondQuote - firstQuote - 1);

            bool returnValue = false;
            // The condition must lie between 0 and FILTER_MEMBEROFSET inclusive, and all three
            // text parts must be non-empty. Only a rule that passes these checks gets its set
            // members built.
            if ((RecordID.Length > 0) && (FieldName.Length > 0) && (Condition > -1) &&
                 (Condition <= CoreDynamicDocument.FILTER_MEMBEROFSET) && (Values.Length > 0))
            {
                returnValue = true;
                AnalyzeSet();
            }

            return returnValue;
        }

        public bool SameRecord(ExternalStatementObject testRecord)
        {
            bool returnValue = false;
            // Only the record's ObjectID is upper-cased, so RecordID is compared exactly as it was
            // parsed.
            if (testRecord.ObjectID.ToUpper().CompareTo(RecordID) == 0)
            {
                returnValue = true;
            }
            return returnValue;
        }

        public bool TestExclusion(StatementFieldValues values)
        {
            bool returnValue = false;
            
            StatementObjectField field = values.FindFieldByName(FieldName);
            // If the record has no field with this name, the rule does not match.
            if (field != null)
            {
                string testValue = field.GetStrValue();
                testValue = testValue.Trim();
                switch (Condition)
                {
                    case CoreDynamicDocument.FILTER_EQUALTO :
                        // The field value is upper-cased but Values is not, so a Values string
                        // with lower-case letters never matches here.
                        if (testValue.ToUpper().CompareTo(Values) == 0)
                            returnValue = true;
                        break;
                    case CoreDynamicDocument.FILTER_NOTEQUALTO :
                        if (testValue.ToUpper().CompareTo(Values) != 0)
                            returnValue = true;
                        break;
                    case CoreDynamicDocument.FILTER_GREATERTHAN :
                        // Both sides are parsed as 64-bit integers. A non-numeric value makes
                        // Convert.ToInt64 throw instead of returning false.
                        if (Convert.ToInt64(testValue) > Convert.ToInt64(Values))
                            returnValue = true;
                        break;
                    case CoreDynamicDocument.FILTER_GREATERTHANEQUAL :
                        if (Convert.ToInt64(testValue) >= Convert.ToInt64(Values))
                            returnValue = true;
                        break;
                    case CoreDynamicDocument.FILTER_LESSTHAN :
                        if (Convert.ToInt64(testValue) < Convert.ToInt64(Values))
                            returnValue = true;
                        break;
                    case CoreDynamicDocument.FILTER_LESSTHANEQUAL :
                        if (Convert.ToInt64(testValue) <= Convert.ToInt64(Values))
                            returnValue = true;
                        break;
                    case CoreDynamicDocument.FILTER_CONTAINS :
                        // The only comparison that upper-cases both sides: a field value "ab12"
                        // contains Values "B1".
                        if (testValue.ToUpper().IndexOf(Values.ToUpper()) >= 0)
                            returnValue = true;
                        break;
                    case CoreDynamicDocument.FILTER_MEMBEROFSET :
                        // Compares without regard to case against each member. The loop does not
                        // stop at the first match.
                        foreach (string setMember in SetMembers)
                        {
                            if (testValue.ToUpper().CompareTo(setMember.ToUpper()) == 0)
                                returnValue = true;
                        }
                        break;
                }
            }       
            return returnValue;
        }       

        /// <summary>
        /// For example, Values "A, B,,C " produces the members A, B and C; blank entries are
        /// dropped. For any other condition the list is left as it is.
        /// </summary>
        void AnalyzeSet()
        {
            if (Condition == CoreDynamicDocument.FILTER_MEMBEROFSET)
            {
                SetMembers.Clear();
                string[] items = Values.Split(new char[] { ',' });
                foreach (string item in items)
                {
                    string testItem = item.Trim();
                    if (testItem.Length > 0)
                    {
                        SetMembers.Add(testItem);
                    }
                }
            }
        }
    }
}
