/*
 * Models statement record layouts and the values parsed from them. An ExternalStatementObject
 * carries a name, ID, type and a StatementFieldList of StatementField definitions; each field
 * turns small text tokens into its record position and length, match key, keyword types and
 * recipient settings, and resolves values through a lookup table. StatementRepeatingRecord and its
 * subclasses hold one record's values in StatementFieldValues, plus linked child records kept in a
 * cursor-based StatementRepeatingRecordList. CheckContinuationRule joins a new record's field
 * values onto the previous record when the object's rule condition holds.
 * StatementBalanceDescriptor parses balance and transaction tokens into StatementTransactionType
 * entries, and StatementConfigInformation stores keyword and document entries that callers read
 * back one at a time through internal cursors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Types;

namespace Meldanix.Core
{
    /// <summary>
    /// One statement object definition: identity, kind, an optional continuation rule and an
    /// ordered list of field definitions that share the same document.
    /// </summary>
    public class ExternalStatementObject
    {
        public string ObjectName;
        public string ObjectID;
        /// <summary>
        /// Expected shape is "field, field;condition": names before the first ';' are the fields to
        /// join, and the text after it is a condition that may hold [name] or [name:syntax] tokens.
        /// </summary>
        public string ContinuationRule;
        public objectType ObjectType;
        public CoreDynamicDocument Document;
        public StatementFieldList FieldList;

        /// <summary>
        /// Invalid (-1) is the constructor default and is what makes IsValid fail until a real kind
        /// is assigned.
        /// </summary>
        public enum objectType
        {
            Invalid = -1,
            Hard = 0,
            Sticky,
            Repeating,
            Linked
        }

        /// <summary>
        /// Starts with empty name and ID and the Invalid kind, so a new object reports itself
        /// invalid until the caller fills all three in.
        /// </summary>
        public ExternalStatementObject(CoreDynamicDocument document)
        {
            ObjectName = string.Empty;
            ObjectID = string.Empty;
            ContinuationRule = string.Empty;
            ObjectType = objectType.Invalid;
            Document = document;
            // The field list gets the same document, which it marks dirty whenever its contents
            // change.
            FieldList = new StatementFieldList(this, document);
        }

        public bool IsValid()
        {
            return StringUtils.IsNotNullOrEmpty(ObjectName) && StringUtils.IsNotNullOrEmpty(ObjectID) && (ObjectType != objectType.Invalid);
        }

        /// <summary>
        /// Walks the list by index up to ObjectSize and compares upper-cased names, so the match
        /// ignores case; returns the first match, or null when no field has that name.
        /// </summary>
        public StatementField GetFieldByName(string name)
        {
            StatementField field = null;

            for (int i = 0; i < FieldList.ObjectSize; i++)
            {
                StatementField temp = FieldList.GetAt(i);

                if (temp.FieldName.ToUpper().CompareTo(name.ToUpper()) == 0)
                {
                    field = temp;
                    break;
                }
            }

            return field;
        }

        /// <summary>
        /// Adjusts all sort ranks upward (or downward) in order to arrange the 
        /// ranks so that there is no gap in between "1" and the newRank.  This way
        /// there will be no hiccups in the sorting.
        /// </summary>
        public void EffectNewRank(StatementField field, int newRank)
        {
            //just in case the ranks aren't sequential, fix them first
            if (field.SortRank != newRank)
            {
                // Every field is visited so that, apart from the moved field, the others are
                // renumbered 1, 2, 3... and the slot newRank is left free for the moved field.
                int baseIndex = 0; //this starts at 0 so that we modify every member of the list, even the one we want to change
                int newIndex = 1;  //this starts at 1 because the rank of field will be changed after this loop

                while (baseIndex < FieldList.ObjectSize)
                {
                    StatementField temp = FieldList.GetAt(baseIndex++);

                    // Reference comparison: only this exact instance gets newRank, even if another
                    // field has the same name.
                    if (temp == field)
                    {
                        // Example with fields A, B, C, D and C moved to rank 2: A gets 1, B finds
                        // newIndex equal to 2 and skips to 3, C gets 2, D gets 4, so the order
                        // becomes A, C, B, D.
                        temp.SortRank = newRank;
                    }
                    else
                    {
                        //here we're going to start setting the ranks back to 1, 2, 3, 4..., excluding
                        //the newRank that was just used
                        temp.SortRank = (newIndex == newRank) ? ++newIndex : newIndex;
                        // Advances past the rank just given out; together with the pre-increment
                        // above this steps over newRank exactly once.
                        newIndex++;
                    }
                }
            }

            // Runs even when the rank was unchanged, so calling with the current rank simply
            // re-sorts the list by SortRank.
            FieldList.SortMembers();
        }

        /// <summary>
        /// Returns true only when both records exist, the rule is set, the record numbers match
        /// ignoring case, the rule contains ';', the condition is non-empty, and the evaluator both
        /// parses it and finds it true; on true the listed fields of previousRecord get the new
        /// values appended.
        /// </summary>
        public bool CheckContinuationRule(StatementRepeatingRecord newRecord, StatementRepeatingRecord previousRecord)
        {
            bool rc = false;

            // With either record missing nothing is joined and the result is false.
            if (newRecord == null || previousRecord == null)
            {
                return rc;
            }

            if (StringUtils.IsNotNullOrEmpty(ContinuationRule) && 
                (newRecord.RecordNumber.ToUpper().CompareTo(previousRecord.RecordNumber.ToUpper()) == 0))
            {
                // Example: the rule "Memo, Note;[Flag]" gives the list {"Memo", "Note"} and the
                // condition text "[Flag]".
                List<string> itemlist = new List<string>();
                // Only the first ';' splits the rule; a rule without one never joins anything and
                // returns false.
                int index = ContinuationRule.IndexOf(';');

                if (index > -1)
                {
                    string[] itemarr = ContinuationRule.Substring(0, index).Split(',');

                    foreach (string temp in itemarr)
                    {
                        string sitem = temp.Trim();
                        itemlist.Add(sitem);
                    }

                    // One formatter serves every [name:syntax] token found in the condition.
                    StatementObjectFieldFormat f = new StatementObjectFieldFormat(Document);
                    string check = ContinuationRule.Substring(index + 1);

                    if (check.Length > 0)
                    {
                        // Each pass replaces one bracketed token with the new record's value so
                        // the evaluator receives only literal text.
                        int chkix = check.IndexOf('[');

                        while (chkix > -1)
                        {
                            // The closing bracket is searched from the opening one; an unmatched
                            // '[' stays in the text and the search moves on.
                            int chkrb = check.IndexOf(']', chkix);

                            if (chkrb > -1)
                            {
                                // The token keeps its brackets so the exact span can be cut out
                                // and replaced in place.
                                string substituteCheck = check.Substring(chkix, chkrb - chkix + 1);
                                check = check.Remove(chkix, chkrb - chkix + 1);

                                // Holding the original bracketed text means a name with no value
                                // in the new record is put back unchanged.
                                string rawtoken = substituteCheck;
                                substituteCheck = substituteCheck.Trim(new[] { ' ', '[', ']' });
                                int colonIndex = substituteCheck.IndexOf(":");
                                // Example: "[Amount:N2]" trims to "Amount:N2", giving the name
                                // "Amount" and the syntax "N2"; "[Amount]" gives an empty syntax.
                                string fieldName = (colonIndex > -1 ? substituteCheck.Substring(0, colonIndex) : substituteCheck);
                                string fieldsyntax = (substituteCheck.Length > fieldName.Length + 1 ? substituteCheck.Substring(fieldName.Length + 1) : string.Empty);

                                // The lookup matches the value's Destination, ignoring case, not
                                // the field definition's name.
                                StatementObjectField fieldval = newRecord.FileValues.FindFieldByName(fieldName);

                                if (fieldval != null)
                                {
                                    rawtoken = fieldval.GetStrValue();

                                    if (fieldsyntax.Length > 0)
                                    {
                                        // The definition comes from this object's own field list
                                        // and is null when no definition has that name.
                                        rawtoken = f.FormatValue(rawtoken, fieldsyntax, false, GetFieldByName(fieldName));
                                    }
                                }

                                // The value is inserted where the token began, so the text around
                                // it keeps its position.
                                check = check.Insert(chkix, rawtoken);
                            }

                            // The search resumes one character after the token start, so a '['
                            // after the first character of the inserted text is treated as another
                            // token; Math.Min keeps the start index from passing the end of the
                            // text.
                            chkix = check.IndexOf('[', Math.Min(chkix + 1, check.Length));
                        }

                        bool boolRes = false;
                        StatementConditionEvaluator eval = new StatementConditionEvaluator();
                        // Evaluate's own return says whether the text could be evaluated; only
                        // then is its boolean result taken, otherwise the method returns false.
                        if (eval.Evaluate(check, ref boolRes))
                        {
                            rc = boolRes;

                            if (rc)
                            {
                                int ix;

                                // Fields present in only one of the two records are skipped.
                                for (ix = 0; ix < itemlist.Count; ix++)
                                {
                                    string field = itemlist[ix];
                                    StatementObjectField currfld = newRecord.FileValues.FindFieldByName(field);
                                    StatementObjectField prevfld = previousRecord.FileValues.FindFieldByName(field);

                                    if (currfld != null && prevfld != null)
                                    {
                                        // The previous value is trimmed, then a space and the new
                                        // value are added; for example "Payment to" and "grocery
                                        // store" become "Payment to grocery store". Only
                                        // previousRecord is changed.
                                        string newval = prevfld.GetStrValue();
                                        newval = newval.Trim();
                                        newval += $" {currfld.GetStrValue()}";
                                        prevfld.UpdateValue(newval);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            
            return rc;
        }
    }

    /// <summary>
    /// One field definition: name, data type, sort settings, position and length in a record, match
    /// key, keyword types, recipient settings and a map of lookup values.
    /// </summary>
    public class StatementField
    {
        public string KeyName;
        public string FieldName;
        public string FieldExample;
        /// <summary>
        /// Cached by GetDataTypeName from FieldDataType; set only when that method runs.
        /// </summary>
        public string DataTypeName;
        /// <summary>
        /// Cached by GetSortTypeName from SortType.
        /// </summary>
        public string SortTypeName;
        public string FriendlySortTypeName;
        /// <summary>
        /// Text after the first ':' of the match key token, empty when the token has none.
        /// </summary>
        public string MatchFormat;
        public string RecipientFormat;
        public string DateHint;
        public string KeywordFormat;
        /// <summary>
        /// Holds the latest GetLookupValue result; also passed by ref to the document's global map
        /// lookup.
        /// </summary>
        public string LookupReturn;
        /// <summary>
        /// Kept parallel with KeywordFormats: the format at index i belongs to the type at index i.
        /// </summary>
        public List<long> KeywordTypes;
        public List<string> KeywordFormats;
        /// <summary>
        /// Keys beginning with a backtick are treated by GetLookupValue as substring patterns
        /// rather than exact keys.
        /// </summary>
        public Element LookupTable;
        public ExternalStatementObject Parent;
        public CoreDynamicDocument Container;
        public bool ServiceClass;
        public bool MatchLookup;
        public bool MapReplace;
        /// <summary>
        /// -1 until SetRecordInformationFromToken parses a position.
        /// </summary>
        public long RecordPosition;
        public long RecordLength;
        public long MatchKey;
        /// <summary>
        /// Codes 0 to 5 map to STRING, CURRENCY, DATE, NUMBER, RATE1 and RATE2; other values make
        /// GetDataTypeName throw.
        /// </summary>
        public int FieldDataType;
        /// <summary>
        /// One-based position used by StatementFieldList.SortMembers; 0 after construction.
        /// </summary>
        public int SortRank;
        /// <summary>
        /// Codes 0 to 3 map to NONE, ASC, DESC and NONSORT.
        /// </summary>
        public int SortType;
        /// <summary>
        /// A value from 1 to 14 once SetDistributionToken has run, otherwise -1.
        /// </summary>
        public int RecipientField;

        /// <summary>
        /// With FieldDataType and SortType both 0, the two calls at the end cache "STRING" and
        /// "NONE".
        /// </summary>
        public StatementField(ExternalStatementObject parent, CoreDynamicDocument container)
        {
            Parent = parent;
            Container = container;

            FieldName = string.Empty;
            FieldExample = string.Empty;
            LookupTable = new Element();
            KeywordTypes = new List<long>();
            KeywordFormats = new List<string>();
            FieldDataType = 0;
            SortType = 0;
            SortRank = 0;
            RecordPosition = -1;
            RecordLength = -1;
            MatchKey = 0;
            ServiceClass = false;
            MatchLookup = false;
            MapReplace = false;

            GetDataTypeName();
            GetSortTypeName();
        }

        /// <summary>
        /// Builds a copy that belongs to another parent and takes that parent's document as its
        /// container.
        /// </summary>
        public StatementField(StatementField field, ExternalStatementObject parent)
        {
            Copy(field, parent);
        }

        /// <summary>
        /// KeywordTypes and KeywordFormats are assigned by reference, so the copy and the source
        /// share the same two lists and SetKeywordToken on either clears both. KeyName,
        /// LookupTable, RecipientField, RecipientFormat, DateHint and LookupReturn are not copied
        /// and keep their default values; parent must not be null.
        /// </summary>
        private void Copy(StatementField field, ExternalStatementObject parent)
        {
            FieldName = field.FieldName;
            FieldExample = field.FieldExample;
            SortRank = field.SortRank;
            SortType = field.SortType;
            FieldDataType = field.FieldDataType;
            Parent = parent;
            Container = parent.Document;
            RecordPosition = field.RecordPosition;
            RecordLength = field.RecordLength;
            MatchKey = field.MatchKey;
            ServiceClass = field.ServiceClass;
            KeywordTypes = field.KeywordTypes;
            KeywordFormats = field.KeywordFormats;
            MatchFormat = field.MatchFormat;
            MatchLookup = field.MatchLookup;
            MapReplace = field.MapReplace;

            // Re-derives the cached names, so a source field with an out-of-range code makes the
            // copy throw ArgumentException.
            GetDataTypeName();
            GetSortTypeName();
        }

        /// <summary>
        /// Maps FieldDataType to its token, stores it in DataTypeName and returns it; codes outside
        /// 0 to 5 throw ArgumentException.
        /// </summary>
        public string GetDataTypeName()
        {
            DataTypeName = string.Empty;
            switch (FieldDataType)
            {
                case 0:
                    DataTypeName = "STRING";
                    break;

                case 1:
                    DataTypeName = "CURRENCY";
                    break;

                case 2:
                    DataTypeName = "DATE";
                    break;

                case 3:
                    DataTypeName = "NUMBER";
                    break;

                case 4:
                    DataTypeName = "RATE1";
                    break;

                case 5:
                    DataTypeName = "RATE2";
                    break;

                default:
                    throw new ArgumentException();
            }

            return DataTypeName;
        }

        /// <summary>
        /// Inverse of GetDataTypeName, compared with invariant culture and ignoring case; it sets
        /// only the code, so DataTypeName stays stale until GetDataTypeName is called.
        /// </summary>
        public void SetDataTypeString(string typeToken)
        {
            if (typeToken.Equals("STRING", StringComparison.InvariantCultureIgnoreCase))
            {
                FieldDataType = 0;
            }
            else if (typeToken.Equals("CURRENCY", StringComparison.InvariantCultureIgnoreCase))
            {
                FieldDataType = 1;
            }
            else if (typeToken.Equals("DATE", StringComparison.InvariantCultureIgnoreCase))
            {
                FieldDataType = 2;
            }
            else if (typeToken.Equals("NUMBER", StringComparison.InvariantCultureIgnoreCase))
            {
                FieldDataType = 3;
            }
            else if (typeToken.Equals("RATE1", StringComparison.InvariantCultureIgnoreCase))
            {
                FieldDataType = 4;
            }
            else if (typeToken.Equals("RATE2", StringComparison.InvariantCultureIgnoreCase))
            {
                FieldDataType = 5;
            }
            else
            {
                throw new ArgumentException("DataType Token " + typeToken + " was not recognized as a valid token");
            }
        }

        /// <summary>
        /// Maps SortType to its token, caches it in SortTypeName and returns it; codes outside 0 to
        /// 3 throw ArgumentException.
        /// </summary>
        public string GetSortTypeName()
        {
            SortTypeName = string.Empty;
            switch (SortType)
            {
                case 1:
                    SortTypeName = "ASC";
                    break;

                case 2:
                    SortTypeName = "DESC";
                    break;

                case 0:
                    SortTypeName = "NONE";
                    break;

                case 3:
                    SortTypeName = "NONSORT";
                    break;

                default:
                    throw new ArgumentException();
            }
            return SortTypeName;
        }

        /// <summary>
        /// Same mapping as GetSortTypeName but with display wording, cached in
        /// FriendlySortTypeName.
        /// </summary>
        public string GetFriendlySortTypeName()
        {
            FriendlySortTypeName = string.Empty;
            switch (SortType)
            {
                case 1:
                    FriendlySortTypeName = "Ascending";
                    break;

                case 2:
                    FriendlySortTypeName = "Descending";
                    break;

                case 0:
                    FriendlySortTypeName = "None";
                    break;

                case 3:
                    FriendlySortTypeName = "Non-sortable";
                    break;

                default:
                    throw new ArgumentException();
            }
            return FriendlySortTypeName;
        }

        /// <summary>
        /// Unlike SetDataTypeString, the comparison here is case-sensitive, so "asc" throws
        /// ArgumentException.
        /// </summary>
        public void SetSortTypeString(string sortToken)
        {
            if (sortToken.CompareTo("ASC") == 0)
            {
                SortType = 1;
            }
            else if (sortToken.CompareTo("DESC") == 0)
            {
                SortType = 2;
            }
            else if (sortToken.CompareTo("NONE") == 0)
            {
                SortType = 0;
            }
            else if (sortToken.CompareTo("NONSORT") == 0)
            {
                SortType = 3;
            }
            else
            {
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Reads digits before the first ',' or NUL as the position and, unless recordType is 1,
        /// every later digit as the length; other characters are dropped. Example: "p12, l5" gives
        /// position 12 and length 5, and "-3,4" gives position 3.
        /// </summary>
        public void SetRecordInformationFromToken(string tokenstr, int recordType)
        {
            string posstr = string.Empty;
            string lengthstr = string.Empty;
            char[] chars = tokenstr.ToCharArray();
            int index = 0;

            while (index < chars.Length && (chars[index] != ',' && chars[index] != '\0'))
            {
                if (char.IsDigit(chars[index]))
                {
                    posstr += chars[index].ToString();
                }
                index++;
            }

            // An empty digit string makes Convert.ToInt64 throw FormatException, so a token with
            // no digits before the comma fails here.
            this.RecordPosition = Convert.ToInt64(posstr);

            // For recordType 1 only the position is read and RecordLength keeps its earlier value.
            if (recordType != 1)
            {
                // Starts at the comma that ended the first loop; the comma is not a digit and is
                // skipped.
                while (index < chars.Length && chars[index] != '\0')
                {
                    if (char.IsDigit(chars[index]))
                    {
                        lengthstr += chars[index].ToString();
                    }
                    index++;
                }

                this.RecordLength = Convert.ToInt64(lengthstr);
            }
        }

        /// <summary>
        /// Example: "*12:fmt" sets MatchLookup, MatchKey 12 and MatchFormat "fmt"; "7" gives
        /// MatchKey 7 and an empty format.
        /// </summary>
        public void SetMatchKeyFromToken(string tokenstr)
        {
            string mstr = tokenstr.Split(':')[0];

            // A '*' switches MatchLookup on; a token without one leaves MatchLookup as it was
            // rather than clearing it.
            if (mstr.Contains('*'))
            {
                MatchLookup = true;
                mstr = mstr.Replace("*", string.Empty);
            }

            // When the text does not parse, TryParse leaves MatchKey at 0.
            long.TryParse(mstr, out MatchKey);

            if (tokenstr.Contains(":"))
            {
                // Everything after the first ':' is kept, including any further colons.
                MatchFormat = tokenstr.Substring(tokenstr.IndexOf(":") + 1);
            }
            else
            {
                MatchFormat = string.Empty;
            }
        }

        /// <summary>
        /// Copies the keyword types into a new array and returns their count; with no types the
        /// caller's array is left as it was and 0 is returned.
        /// </summary>
        public int GetKeywordTypes(ref long[] Types)
        {
            int count = KeywordTypes.Count;

            if (count > 0)
            {
                Types = new long[count];

                for (int i = 0; i < count; i++)
                {
                    Types[i] = KeywordTypes[i];
                }
            }

            return count;
        }

        /// <summary>
        /// Returns the format paired with the first matching type, or an empty string; the result
        /// is also cached in KeywordFormat.
        /// </summary>
        public string GetKeywordFormatForType(long type)
        {
            KeywordFormat = string.Empty;
            for (int i = 0; i < KeywordTypes.Count; i++)
            {
                if (KeywordTypes[i] == type)
                {
                    KeywordFormat = KeywordFormats[i];
                    break;
                }
            }
            return KeywordFormat;
        }

        /// <summary>
        /// Example: "5:fmtA;7" gives types [5, 7] and formats ["fmtA", ""]. Every ';' part adds
        /// exactly one entry to each list, so the lists stay the same length.
        /// </summary>
        public void SetKeywordToken(string rawtoken)
        {
            KeywordTypes.Clear();
            KeywordFormats.Clear();
            string[] tokens = rawtoken.Split(';');

            foreach (string temp in tokens)
            {
                long value = 0;
                string tcheck = temp.Split(':')[0];
                long.TryParse(tcheck, out value);

                // A zero or unparseable type becomes -1 so its slot stays aligned with its format;
                // AddKeywordInfo skips such entries because it accepts only positive types.
                if (value == 0)
                {
                    value = -1;
                }

                KeywordTypes.Add(value);

                string format = string.Empty;

                if (temp.Contains(':'))
                {
                    format = temp.Substring(temp.IndexOf(':') + 1);
                }

                KeywordFormats.Add(format);
            }
        }

        /// <summary>
        /// Example: "3:fmt" gives recipient 3 and format "fmt"; "20" or a value that does not parse
        /// gives -1.
        /// </summary>
        public void SetDistributionToken(string rawtoken)
        {
            int.TryParse(rawtoken.Split(':')[0], out RecipientField);

            if (RecipientField < 1 || RecipientField > 14)
            {
                RecipientField = -1;
            }

            if (rawtoken.Contains(':'))
            {
                RecipientFormat = rawtoken.Substring(rawtoken.IndexOf(':') + 1);
            }
            else
            {
                RecipientFormat = string.Empty;
            }
        }

        /// <summary>
        /// Resolution order: exact key in LookupTable, then the first backtick pattern contained in
        /// the key, then the document's global map when MapReplace is set, and finally the key
        /// itself; the result is stored in LookupReturn as well as returned.
        /// </summary>
        public string GetLookupValue(string key)
        {
            if (!LookupTable.ContainsProperty(key))
            {
                // the value wasn't found in the property document, so try to find it in the map file
                bool rc = false;
                string newkey = key;
                newkey = newkey.ToLower();

                string test_key = string.Empty;
                string test_value = string.Empty;

                // Properties is cast to IDictionary, so patterns are tried in that dictionary's
                // enumeration order and the first one contained in the key wins.
                foreach (DictionaryEntry entry in (IDictionary)LookupTable.Properties)
                {
                    test_key = Convert.ToString(entry.Key);
                    test_value = Convert.ToString(entry.Value);

                    // does the current key begin with the text needed for a match?
                    if (test_key.Length > 0 && test_key[0] == '`')
                    {
                        // All leading backticks are removed, so a key made only of backticks
                        // becomes an empty pattern, which is contained in every input and matches
                        // anything.
                        test_key = test_key.TrimStart('`');
                        test_key = test_key.ToLower();

                        // Both sides are lower-cased; for example the pattern "`fee" matches the
                        // key "Monthly FEE charge".
                        if (newkey.Contains(test_key))
                        {
                            LookupReturn = test_value;
                            rc = true;
                            break;
                        }
                    }
                }

                if (rc == false)
                {
                    // if we didn't find a map entry that matched, try the global map, else keep the key itself
                    bool res = false;
                    // The global map is consulted only when this field allows map replacement and
                    // has a container.
                    if (Container != null && MapReplace)
                    {
                        res = Container.GlobalMapReplace(key, ref LookupReturn);
                    }
                    if (res == false)
                    {
                        LookupReturn = key;
                    }
                }
            }
            else
            {
                // the value in the key was found in the property document, so retrieve it's value
                LookupReturn = Convert.ToString(LookupTable.GetProperty(key));
            }
            
            return LookupReturn;
        }
    }

    /// <summary>
    /// Parsed values of one record, looked up by their Destination name.
    /// </summary>
    public class StatementFieldValues
    {
        public List<StatementObjectField> RecordFields;

        public StatementFieldValues()
        {
            RecordFields = new List<StatementObjectField>();
        }

        /// <summary>
        /// Case-insensitive match on Destination; returns the first match or null.
        /// </summary>
        public StatementObjectField FindFieldByName(string fieldName)
        {
            StatementObjectField field = null;

            int count = RecordFields.Count();
            for (int i = 0; i < count; i++)
            {
                StatementObjectField temp = RecordFields[i];

                if (temp.Destination.ToUpper().CompareTo(fieldName.ToUpper()) == 0)
                {
                    field = temp;
                    break;
                }
            }
            return field;
        }
    }

    public class StatementFieldList
    {
        //  Note: this class is a specialize container, designed to hold pointers to StatementObject
        //  derived objects, and provide a generic interface.  It is limited however as it only
        //  implements insertion at the end of the list
        private List<object> InternalList;
        /// <summary>
        /// Container must be non-null for Add, RemoveAt and SortMembers, which mark it dirty.
        /// </summary>
        private ExternalStatementObject Parent;
        private CoreDynamicDocument Container;
        /// <summary>
        /// Mirrors the number of stored fields; Add, RemoveAt and RemoveAll update it, and GetAt
        /// uses it as its upper bound.
        /// </summary>
        public int ObjectSize;

        public StatementFieldList(ExternalStatementObject parent, CoreDynamicDocument container)
        {
            Parent = parent;
            Container = container;
            InternalList = new List<object>();
            ObjectSize = 0;
        }

        ~StatementFieldList()
        {
            RemoveAll();
        }

        /// <summary>
        /// Marks the document dirty and returns the new count.
        /// </summary>
        public int Add(StatementField field)
        {
            ObjectSize++;
            Container.SetDirtyFlag(true);

            InternalList.Add(field);
            return InternalList.Count;
        }

        /// <summary>
        /// Returns null when index is at or past ObjectSize; a negative index is passed to the
        /// list, which throws.
        /// </summary>
        public StatementField GetAt(int index)
        {
            if (index >= ObjectSize)
            {
                return null;
            }

            return (StatementField)InternalList[index];
        }

        /// <summary>
        /// Returns the removed field, or null with no change when index is out of range.
        /// </summary>
        public StatementField RemoveAt(int index)
        {
            StatementField field = GetAt(index);
            if (field != null)
            {
                InternalList.RemoveAt(index);
                Container.SetDirtyFlag(true);
                ObjectSize--;
            }

            return field;
        }

        /// <summary>
        /// Unlike Add and RemoveAt, this does not mark the document dirty.
        /// </summary>
        public void RemoveAll()
        {
            InternalList.Clear();
            ObjectSize = 0;
        }

        /// <summary>
        /// Rebuilds the list by rank: for each rank from 1 to ObjectSize it takes the first field
        /// holding that rank. Fields whose rank is outside that range, or repeats one already
        /// taken, are not carried over, which is why EffectNewRank renumbers first. Example: A rank
        /// 2 and B rank 1 give B, A.
        /// </summary>
        public void SortMembers()
        {
            List<object> newlist = new List<object>();

            for (int i = 0; i < ObjectSize; i++)
            {
                for (int j = 0; j < ObjectSize; j++)
                {
                    if (GetAt(j).SortRank == i + 1)
                    {
                        newlist.Add(GetAt(j));
                        break;
                    }
                }
            }

            InternalList = newlist;
            Container.SetDirtyFlag(true);
        }

        /// <summary>
        /// Returns the first field whose RecordPosition equals position, or null.
        /// </summary>
        public StatementField FindUltradataRecord(int position)
        {
            StatementField field = null;

            for (int i = 0; i < ObjectSize; i++)
            {
                StatementField fd = GetAt(i);

                if (GetAt(i).RecordPosition == position)
                {
                    field = fd;
                    break;
                }
            }

            return field;
        }

        /// <summary>
        /// True when any field has a sort type other than NONE; NONSORT also counts.
        /// </summary>
        public bool SortingConfigured()
        {
            bool rc = false;

            for (int i = 0; i < ObjectSize; i++)
            {
                if (GetAt(i).SortType != 0)
                {
                    rc = true;
                    break;
                }
            }

            return rc;
        }
    }

    /// <summary>
    /// One parsed record: its record number, its field values, a nested list of repeating records
    /// and linked child records stored once per record number.
    /// </summary>
    public class StatementRepeatingRecord
    {
        public string RecordNumber;
        public StatementFieldValues FileValues;
        public StatementRepeatingRecordList RepeatingRecordList;
        public StatementRepeatingRecordList LinkedItemList;

        public StatementRepeatingRecord()
        {
            RecordNumber = string.Empty;
            FileValues = new StatementFieldValues();
            RepeatingRecordList = new StatementRepeatingRecordList();
            LinkedItemList = new StatementRepeatingRecordList();
        }

        /// <summary>
        /// Kind code used by subclasses: 1 here, 2 sticky, 3 static, 4 linked.
        /// </summary>
        public virtual long WhatAmI()
        {
            return 1;
        }

        /// <summary>
        /// Moves LinkedItemList's shared cursor: it stays on the match, or ends past the end when
        /// there is none, in which case null is returned. The record number comparison is
        /// case-sensitive.
        /// </summary>
        public StatementFieldValues GetLinked(string recordNumber)
        {
            StatementFieldValues fields = null;
            LinkedItemList.First();

            while(LinkedItemList.Current() != null)
            {
                if (LinkedItemList.Current().RecordNumber.CompareTo(recordNumber) == 0)
                {
                    fields = LinkedItemList.Current().FileValues;
                    break;
                }

                LinkedItemList.Next();
            }

            return fields;
        }

        /// <summary>
        /// Keeps one linked record per record number: the search leaves the cursor on an existing
        /// match so ReplaceCurrent swaps it in place; otherwise the record is appended.
        /// </summary>
        public void AddLinked(StatementRepeatingRecord newRecord)
        {
            StatementRepeatingRecord record = null;
            LinkedItemList.First();

            while (LinkedItemList.Current() != null)
            {
                if (LinkedItemList.Current().RecordNumber.CompareTo(newRecord.RecordNumber) == 0)
                {
                    record = LinkedItemList.Current();
                    break;
                }

                LinkedItemList.Next();
            }

            if (record != null)
            {
                // Already got one, so replace it with the incoming record. This should not happen.
                LinkedItemList.ReplaceCurrent(newRecord);
                return;
            }

            LinkedItemList.Insert(newRecord);
        }

        /// <summary>
        /// Clears both child lists; RecordNumber and FileValues are left as they are.
        /// </summary>
        public void ResetContent()
        {
            RepeatingRecordList.ResetContent();
            LinkedItemList.ResetContent();
        }
    }

    /// <summary>
    /// List with a single cursor; the usual walk is First(), then while Current() is not null,
    /// Next().
    /// </summary>
    public class StatementRepeatingRecordList
    {
        /// <summary>
        /// May move to -1 or past the end; Current returns null in both cases.
        /// </summary>
        public int ListPosition;
        public List<StatementRepeatingRecord> ListObjects;

        public StatementRepeatingRecordList()
        {
            ListObjects = new List<StatementRepeatingRecord>();
            ListPosition = 0;
        }

        public void ResetContent()
        {
            ListObjects.Clear();
            ListPosition = 0;
        }

        public void First()
        {
            ListPosition = 0;
        }

        /// <summary>
        /// On an empty list this sets the cursor to -1, so Current returns null.
        /// </summary>
        public void Last()
        {
            ListPosition = GetLength() - 1;
        }

        public StatementRepeatingRecord Current()
        {
            if (ListPosition >= GetLength() || ListPosition <= -1)
            {
                return null;
            }

            return ListObjects[ListPosition];
        }

        /// <summary>
        /// Advances first and then reads, so it returns null once the cursor passes the last item.
        /// </summary>
        public StatementRepeatingRecord Next()
        {
            ListPosition++;
            return Current();
        }

        public StatementRepeatingRecord Prev()
        {
            ListPosition--;
            return Current();
        }

        /// <summary>
        /// With beforeCurrent on a non-empty list the item goes in at the cursor, clamped to 0 when
        /// negative, and the cursor is not moved, so Current then returns the new item; otherwise,
        /// or on an empty list, it is appended. A cursor beyond Count makes List.Insert throw.
        /// </summary>
        public void Insert(StatementRepeatingRecord insert, bool beforeCurrent = false)
        {
            if (beforeCurrent && GetLength() > 0)
            {
                if (ListPosition < 0)
                {
                    ListPosition = 0;
                }
                ListObjects.Insert(ListPosition, insert);
            }
            else
            {
                ListObjects.Add(insert);
            }
        }

        /// <summary>
        /// Does nothing when the cursor is off the list.
        /// </summary>
        public void ReplaceCurrent(StatementRepeatingRecord replace)
        {
            if (Current() != null)
            {
                ListObjects[ListPosition] = replace;
            }
        }

        public int GetLength()
        {
            return ListObjects.Count;
        }

        /// <summary>
        /// Direct index access with no cursor change; an out-of-range index throws from the list.
        /// </summary>
        public StatementRepeatingRecord GetAt(int index)
        {
            return ListObjects[index];
        }
    }

    /// <summary>
    /// Same data as a repeating record; only its kind code differs.
    /// </summary>
    public class StatementStaticRecord : StatementRepeatingRecord
    {
        public StatementStaticRecord() : base()
        {

        }

        public override long WhatAmI()
        {
            return 3;
        }
    }

    /// <summary>
    /// Same data as a repeating record; only its kind code differs.
    /// </summary>
    public class StatementStickyRecord : StatementRepeatingRecord
    {
        public StatementStickyRecord() : base()
        {

        }

        public override long WhatAmI()
        {
            return 2;
        }
    }

    /// <summary>
    /// Same data as a repeating record; only its kind code differs.
    /// </summary>
    public class StatementLinkedRecord : StatementRepeatingRecord
    {
        public StatementLinkedRecord() : base()
        {

        }

        public override long WhatAmI()
        {
            return 4;
        }
    }

    /// <summary>
    /// Describes either a starting or ending balance record (StartEnd) or a transaction record with
    /// debit or credit direction and allowed transaction codes (Transaction); which one depends on
    /// the Initialize overload called.
    /// </summary>
    public class StatementTransactionType
    {
        public string AmountField;
        public string DateField;
        public string RecordID;
        public string TrancodeField;
        public bool Debit;
        /// <summary>
        /// Null until an Initialize overload runs, so CompareTrancodeValue before that throws.
        /// </summary>
        private List<string> TrancodeValues;
        public InternalType Type;

        public enum InternalType
        {
            Unknown = 0,
            StartEnd,
            Transaction
        }

        public StatementTransactionType()
        {
            Debit = false;
            Type = InternalType.Unknown;
        }

        /// <summary>
        /// StartEnd form: no transaction codes, so CompareTrancodeValue accepts any code.
        /// </summary>
        public void Initialize(string recordID, string date, string amount)
        {
            Type = InternalType.StartEnd;
            RecordID = recordID;
            DateField = date;
            AmountField = amount;
            TrancodeValues = new List<string>();
        }

        /// <summary>
        /// Codes are trimmed and upper-cased so that CompareTrancodeValue, which does the same to
        /// its input, compares equal forms. An empty trancodeValues still yields one empty code, so
        /// only a blank trancode then matches.
        /// </summary>
        public void Initialize(string recordID, string trancodeField, string amountField, string dateField, bool debit, string trancodeValues)
        {
            Type = InternalType.Transaction;
            RecordID = recordID;
            TrancodeField = trancodeField;
            AmountField = amountField;
            DateField = dateField;
            Debit = debit;
            TrancodeValues = new List<string>();

            string[] values = trancodeValues.Split(',');

            foreach (string temp in values)
            {
                string tcode = temp.Trim();
                tcode = tcode.ToUpper();
                TrancodeValues.Add(tcode);
            }
        }

        /// <summary>
        /// For a StartEnd entry, "0" means no amount field and comes back as an empty string;
        /// Transaction entries return the value as stored.
        /// </summary>
        public string GetAmountField()
        {
            string field = AmountField;

            if (Type == InternalType.StartEnd)
            {
                if (field.CompareTo("0") == 0)
                {
                    field = string.Empty;
                }
            }

            return field;
        }

        /// <summary>
        /// Same "0" rule as GetAmountField, applied to the date field.
        /// </summary>
        public string GetDateField()
        {
            string field = DateField;

            if (Type == InternalType.StartEnd)
            {
                if (field.CompareTo("0") == 0)
                {
                    field = string.Empty;
                }
            }

            return field;
        }

        /// <summary>
        /// Trims and upper-cases the input, then needs an exact match with one stored code.
        /// </summary>
        public bool CompareTrancodeValue(string trancode)
        {
            bool rc = false;
            string chkcode = trancode;

            chkcode = chkcode.Trim();
            chkcode = chkcode.ToUpper();

            if (TrancodeValues.Count > 0)
            {
                foreach (string temp in TrancodeValues)
                {
                    if (chkcode.CompareTo(temp) == 0)
                    {
                        rc = true;
                        break;
                    }
                }
            }
            else
            {
                // Nothing to compare against, so consider this a match.
                rc = true;
            }

            return rc;
        }
    }

    /// <summary>
    /// Collects starting balance, ending balance and transaction type descriptions parsed by
    /// ExtractBalanceInfo.
    /// </summary>
    public class StatementBalanceDescriptor
    {
        public List<StatementTransactionType> StartingList;
        public List<StatementTransactionType> EndingList;
        public List<StatementTransactionType> TransactionTypeList;

        public StatementBalanceDescriptor()
        {
            StartingList = new List<StatementTransactionType>();
            EndingList = new List<StatementTransactionType>();
            TransactionTypeList = new List<StatementTransactionType>();
        }

        public void ResetContent()
        {
            StartingList.Clear();
            EndingList.Clear();
            TransactionTypeList.Clear();
        }

        public void AddStartingInfo(StatementTransactionType newTransaction)
        {
            StartingList.Add(newTransaction);
        }

        public void AddEndingInfo(StatementTransactionType newTransaction)
        {
            EndingList.Add(newTransaction);
        }

        public void AddTransactionType(StatementTransactionType newTransaction)
        {
            TransactionTypeList.Add(newTransaction);
        }

        /// <summary>
        /// Parses one configuration token by dataType: 40 adds a starting balance, 42 an ending
        /// balance and 44 a transaction type; any other value throws ArgumentException. Returns
        /// true only when an entry was added.
        /// </summary>
        public bool ExtractBalanceInfo(string token, int dataType)
        {
            bool rc = false;
            string rawtoken = token;

            switch (dataType)
            {
                case 40:
                case 42:
                {
                    // Expected shape "record, date, balance"; parsing stops at the first blank
                    // part, and a fourth non-blank part throws ArgumentException.
                    int index = 1;
                    string temp = string.Empty;
                    string fieldName = string.Empty;
                    string balField = string.Empty;
                    string dateField = string.Empty;
                    StatementTransactionType type = new StatementTransactionType();
                    string[] rethTokens = rawtoken.Split(',');

                    foreach (string token2 in rethTokens)
                    {
                        temp = token2;
                        temp = temp.Trim();

                        if (temp.Length > 0)
                        {
                            switch (index)
                            {
                                case 1:
                                    fieldName = temp;
                                    break;

                                case 2:
                                    dateField = temp;
                                    break;

                                case 3:
                                    balField = temp;
                                    rc = true;
                                    break;

                                default:
                                    throw new ArgumentException();
                            }

                            temp = string.Empty;
                            index++;
                        }
                        else
                        {
                            break;
                        }
                    }

                    if (rc)
                    {
                        // The first part becomes RecordID; example "R10, PostDate, Bal" gives
                        // RecordID "R10", DateField "PostDate" and AmountField "Bal".
                        type.Initialize(fieldName, dateField, balField);

                        if (dataType == 40)
                        {
                            AddStartingInfo(type);
                        }
                        else
                        {
                            AddEndingInfo(type);
                        }
                    }

                    break;
                }

                case 44:
                {
                    // Expected shape "direction, record, date, amount, code field, codes..."; all
                    // six leading parts must be non-blank for an entry to be added, and parts
                    // after the sixth are only read through the Substring below.
                    int index = 1;
                    bool debit = false;
                    int charpos = 0;
                    string temp = string.Empty;
                    string recordID = string.Empty;
                    string trancode = string.Empty;
                    string amountFld = string.Empty;
                    string dateFld = string.Empty;
                    string trancodeValues = string.Empty;
                    StatementTransactionType type2 = new StatementTransactionType();
                    string[] rethTokens = rawtoken.Split(',');

                    foreach (string token2 in rethTokens)
                    {
                        temp = token2;
                        temp = temp.Trim();

                        if (temp.Length > 0)
                        {
                            switch (index)
                            {
                                case 1:
                                    // charpos adds up the raw part lengths and the commas between
                                    // them, so the Substring below starts at the comma that
                                    // follows the sixth part.
                                    charpos += token2.Length + 1;

                                    // Only "DEBIT", ignoring case, marks a debit; any other first
                                    // part is a credit.
                                    if (temp.ToUpper().CompareTo("DEBIT") == 0)
                                    {
                                        debit = true;
                                    }

                                    break;

                                case 2:
                                    charpos += token2.Length + 1;
                                    recordID = temp;
                                    break;

                                case 3:
                                    charpos += token2.Length + 1;
                                    dateFld = temp;
                                    break;

                                case 4:
                                    charpos += token2.Length + 1;
                                    amountFld = temp;
                                    break;

                                case 5:
                                    charpos += token2.Length + 1;
                                    trancode = temp;
                                    break;

                                case 6:
                                    charpos += token2.Length;
                                    // Keeps the remaining comma-separated codes as one string.
                                    // Initialize splits them again. This runs only when at least
                                    // one more part follows.
                                    if (index < rethTokens.Count())
                                    {
                                        // Example "DEBIT,R1,D,A,T,X,Y": charpos reaches 6, 9, 11,
                                        // 13, 15 and then 16, the comma before "Y", so temp
                                        // becomes "X" + ",Y" = "X,Y". Raw lengths are used, so
                                        // spaces inside parts are counted too.
                                        temp += rawtoken.Substring(charpos);
                                    }
                                    trancodeValues = temp;
                                    rc = true;
                                    break;
                            }

                            temp = string.Empty;
                            index++;
                        }
                        else
                        {
                            break;
                        }
                    }

                    if (rc)
                    {
                        type2.Initialize(recordID, trancode, amountFld, dateFld, debit, trancodeValues);
                        AddTransactionType(type2);
                    }

                    break;
                }

                default:
                    throw new ArgumentException();
            }

            return rc;
        }
    }

    /// <summary>
    /// Collects keyword and document entries that callers read back one at a time through separate
    /// cursors, plus a reference count.
    /// </summary>
    public class StatementConfigInformation
    {
        /// <summary>
        /// One keyword entry: a positive keyword type with the record and field it comes from.
        /// </summary>
        private struct StatementKeyInformation
        {
            public long KeyType;
            public string RecordID;
            public string FieldName;
        };

        /// <summary>
        /// One document entry; AddDocumentInfo stores it only when every number is positive and the
        /// ID is non-empty.
        /// </summary>
        private struct StatementDocInformation
        {
            public long DocType;
            public string DocumentID;
            public long IDRow;
            public long IDColumn;
        };

        /// <summary>
        /// Reference count starting at 1.
        /// </summary>
        private ulong dwRef;
        private List<StatementKeyInformation> KeyInfo;
        private List<StatementDocInformation> DocInfo;
        private int KeywordIndex;
        private int DocumentIndex;
        /// <summary>
        /// Guards only the reference count; the lists and cursors are not locked.
        /// </summary>
        private Object _syncLock = new Object();

        public StatementConfigInformation()
        {
            dwRef = 1;
            KeywordIndex = 0;
            DocumentIndex = 0;
            KeyInfo = new List<StatementKeyInformation>();
            DocInfo = new List<StatementDocInformation>();
        }

        /// <summary>
        /// Post-increment returns the count before the change: on a new object this returns 1 and
        /// leaves the count at 2.
        /// </summary>
        public ulong AddRef()
        {
            ulong newRef = 0;

            lock (_syncLock)
            {
                newRef = dwRef++;
            }

            return newRef;
        }

        /// <summary>
        /// Also returns the count before the change: from 2 it returns 2 and leaves 1.
        /// </summary>
        public ulong Release()
        {
            ulong newRef = 0;

            lock (_syncLock)
            {
                newRef = dwRef--;
            }

            return newRef;
        }

        /// <summary>
        /// Returns -1 when there are no entries, 0 when the cursor is past the last one, and 1
        /// after copying an entry into the ref arguments and advancing; the ref arguments change
        /// only on 1. Call once with reset true, then with false until the result is not 1.
        /// </summary>
        public long GetKeywordInfo(bool reset, ref long keyType, ref string recordID, ref string fieldName)
        {
            long rc = -1;

            if (KeyInfo.Count > 0)
            {
                if (reset)
                {
                    KeywordIndex = 0;
                }

                if (KeywordIndex < KeyInfo.Count)
                {
                    StatementKeyInformation key = KeyInfo[KeywordIndex];
                    keyType = key.KeyType;
                    recordID = key.RecordID;
                    fieldName = key.FieldName;

                    KeywordIndex++;
                    rc = 1;
                }
                else
                {
                    rc = 0;
                }

            }

            return rc;
        }

        /// <summary>
        /// Adds one entry per positive keyword type of the field, so the -1 entries from
        /// SetKeywordToken are skipped; needs a non-empty record ID and field name. Returns 1 if
        /// any entry was added, otherwise -1.
        /// </summary>
        public long AddKeywordInfo(StatementField field, string recordid)
        {
            long rc = -1;
            long[] ktypes = null;
            int count = field.GetKeywordTypes(ref ktypes);

            for (int i = 0; i < count; i++)
            {
                long temp = ktypes[i];

                if (temp > 0 && recordid.Length > 0 && field.FieldName.Length > 0)
                {
                    StatementKeyInformation key = new StatementKeyInformation();
                    key.KeyType = temp;
                    key.RecordID = recordid;
                    key.FieldName = field.FieldName;

                    KeyInfo.Add(key);
                    rc = 1;
                }
            }

            return rc;
        }

        /// <summary>
        /// Same cursor and return-code rules as GetKeywordInfo, applied to the document entries.
        /// </summary>
        public long GetDocumentInfo(bool reset, ref long doctype, ref string documentid, ref long idrow, ref long idcolumn)
        {
            long rc = -1;

            if (DocInfo.Count > 0)
            {
                if (reset)
                {
                    DocumentIndex = 0;
                }

                if (DocumentIndex < DocInfo.Count)
                {
                    StatementDocInformation doc = DocInfo[DocumentIndex];
                    doctype = doc.DocType;
                    documentid = doc.DocumentID;
                    idrow = doc.IDRow;
                    idcolumn = doc.IDColumn;

                    DocumentIndex++;
                    rc = 1;
                }
                else
                {
                    rc = 0;
                }

            }

            return rc;
        }

        /// <summary>
        /// Returns 1 when the entry is stored and -1 when any check fails.
        /// </summary>
        public long AddDocumentInfo(long doctype, string documentID, long idrow, long idcolumn)
        {
            long rc = -1;

            if (doctype > 0 && documentID.Length > 0 && idrow > 0 && idcolumn > 0)
            {
                StatementDocInformation doc = new StatementDocInformation();
                doc.DocType = doctype;
                doc.DocumentID = documentID;
                doc.IDRow = idrow;
                doc.IDColumn = idcolumn;

                DocInfo.Add(doc);
                rc = 1;
            }

            return rc;
        }

        /// <summary>
        /// Clears both lists and cursors and always returns 0; the reference count is not changed.
        /// </summary>
        public long ResetContent()
        {
            InternalReset();
            return 0;
        }

        private void InternalReset()
        {
            KeyInfo.Clear();
            KeywordIndex = 0;
            DocInfo.Clear();
            DocumentIndex = 0;
        }
    }
}
