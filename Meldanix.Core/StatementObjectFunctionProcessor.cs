using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Meldanix.Core
{
    /// <summary>
    /// The statement rendering engine's helper for what a layout computes rather than copies: the
    /// lookup table of the hard (static) objects' fields, conditions, data-type formatting, the
    /// {CAL ...} calculations and {BAL} running balances left in an object's text, and the
    /// balance-descriptor records (DATE, BALANCE) built from the document's balance descriptor.
    /// </summary>
    public class StatementObjectFunctionProcessor
    {
        private readonly StatementRenderingEngine Engine;
        private readonly Dictionary<string, string> MapAlphaValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private CoreDynamicDocument AllObjects;
        private StatementParser SubEngine;
        private double RunningBalance;
        private StatementFieldValues LastBalancedRecord;

        public StatementObjectFunctionProcessor(StatementRenderingEngine engine)
        {
            Engine = engine;
        }

        public bool MapAlphaValuesInitialized { get; private set; }

        /// <summary>
        /// Reads every hard object's record once and keeps its fields under "Object::Field", the key
        /// GlobalLookup takes.
        /// </summary>
        public void BuildStaticLookupTable(CoreDynamicDocument allObjects, StatementParser subEngine)
        {
            AllObjects = allObjects;
            SubEngine = subEngine;
            MapAlphaValues.Clear();
            if (allObjects != null && subEngine != null)
            {
                for (int i = 0; i < allObjects.ObjectSize; i++)
                {
                    ExternalStatementObject extObject = allObjects.GetAt(i);
                    if (extObject == null || extObject.ObjectType != ExternalStatementObject.objectType.Hard)
                    {
                        continue;
                    }

                    StatementFieldValues values = subEngine.GetStatic(extObject.ObjectID);
                    if (values == null)
                    {
                        continue;
                    }

                    foreach (StatementObjectField field in values.RecordFields)
                    {
                        MapAlphaValues[string.Format("{0}::{1}", extObject.ObjectName, field.Destination)] = field.GetStrValue();
                    }
                }

                MapAlphaValuesInitialized = true;
            }
        }

        /// <summary>
        /// The hard object's value under "Object::Field", or an empty string.
        /// </summary>
        public string GlobalLookup(string key)
        {
            string value;
            return MapAlphaValues.TryGetValue(key, out value) ? value : string.Empty;
        }

        /// <summary>
        /// True only when the condition parses and holds.
        /// </summary>
        public bool CheckCondition(string condition)
        {
            bool result = false;
            if (string.IsNullOrEmpty(condition))
            {
                return false;
            }

            return new StatementConditionEvaluator().Evaluate(condition, ref result) && result;
        }

        /// <summary>
        /// Keeps the number in a value: digits and the decimal point, with a minus sign (leading,
        /// trailing, parentheses or a CR suffix) put in front. A value without digits gives "0".
        /// </summary>
        public string RemoveAlpha(string value)
        {
            return FormatNumber(ParseNumber(value), null);
        }

        /// <summary>
        /// Formats a raw field value by its data type (FieldDataTypes): dates as the short date
        /// (read through the field's date hint when fineFormat is set), currency with two decimals,
        /// numbers as plain numbers that Convert.ToDouble reads back; text is returned as it is.
        /// </summary>
        public string GenericFormat(string rawData, int dataType, StatementRenderingEngine engine, bool fineFormat, StatementField field)
        {
            string value = rawData ?? string.Empty;
            switch (dataType)
            {
                case (int)FieldDataTypes.dateTime:
                    DateTime date = DateTime.MinValue;
                    CoreDynamicDocument document = AllObjects ?? (field != null ? field.Container : null);
                    bool resolved = document != null
                        ? document.ResolveDate(value.Trim(), ref date, !fineFormat, field)
                        : DateTime.TryParse(value.Trim(), out date);
                    return resolved ? date.ToShortDateString() : value;
                case (int)FieldDataTypes.currency:
                    return FormatNumber(ParseNumber(value), "0.00");
                case (int)FieldDataTypes.integer:
                case (int)FieldDataTypes.float32:
                case (int)FieldDataTypes.dblFloat:
                    return FormatNumber(ParseNumber(value), null);
                default:
                    return value;
            }
        }

        /// <summary>
        /// Resolves the {CAL ...} and {BAL} blocks of the object's SubstitutionText against one
        /// record's values.
        /// </summary>
        public void ProcessLineItem(StatementObject stmtObject, CoreDynamicDocument allObjects, StatementFieldValues values, StatementParser subEngine, StatementRenderingEngine engine, ExternalStatementObject extObject)
        {
            Attach(allObjects, subEngine);
            if (values != null && !ReferenceEquals(values, LastBalancedRecord))
            {
                ApplyTransaction(values);
            }

            stmtObject.SubstitutionText = ResolveFunctions(stmtObject.SubstitutionText, values);
        }

        /// <summary>
        /// Resolves the object's {CAL ...} and {BAL} blocks with no record: field references take
        /// the hard objects' values. result gets the resolved text; SubstitutionText keeps it unless
        /// resultOnly is set.
        /// </summary>
        public void ProcessSingleObject(StatementObject stmtObject, CoreDynamicDocument allObjects, StatementParser subEngine, StatementRenderingEngine engine, ExternalStatementObject extObject, ref string result, bool resultOnly)
        {
            Attach(allObjects, subEngine);
            result = ResolveFunctions(stmtObject.SubstitutionText, null);
            if (!resultOnly)
            {
                stmtObject.SubstitutionText = result;
            }
        }

        /// <summary>
        /// Restarts the running balance at the statement's starting balance.
        /// </summary>
        public void CalculateRunningBalance(CoreDynamicDocument allObjects, StatementParser subEngine)
        {
            Attach(allObjects, subEngine);
            DateTime startDate;
            RunningBalance = GetStartingBalance(out startDate);
            LastBalancedRecord = null;
        }

        /// <summary>
        /// Builds one DATE/BALANCE record per transaction date from the document's balance
        /// descriptor: the starting balance, then each day's closing balance after the transactions
        /// of that day (debits subtract). False when there is no descriptor or nothing to list.
        /// </summary>
        public bool GenerateDataStreamRecords(ref List<StatementFieldValues> records)
        {
            records = new List<StatementFieldValues>();
            StatementBalanceDescriptor descriptor = AllObjects != null ? AllObjects.BalanceDescriptor : null;
            if (descriptor == null || SubEngine == null)
            {
                return false;
            }

            DateTime startDate;
            double balance = GetStartingBalance(out startDate);
            if (startDate != DateTime.MinValue)
            {
                records.Add(BalanceRecord(startDate, balance));
            }

            SortedDictionary<DateTime, double> changes = new SortedDictionary<DateTime, double>();
            SubEngine.SavePosition();
            try
            {
                foreach (StatementTransactionType type in descriptor.TransactionTypeList)
                {
                    SubEngine.Reset();
                    StatementFieldValues values = SubEngine.GetAllRepeating(type.RecordID);
                    while (values != null)
                    {
                        double amount;
                        DateTime date;
                        if (ReadTransaction(type, values, out amount, out date))
                        {
                            double sum;
                            changes.TryGetValue(date, out sum);
                            changes[date] = sum + amount;
                        }

                        values = SubEngine.GetAllRepeating(type.RecordID);
                    }
                }
            }
            finally
            {
                SubEngine.RestorePosition();
            }

            foreach (KeyValuePair<DateTime, double> change in changes)
            {
                balance += change.Value;
                records.Add(BalanceRecord(change.Key, balance));
            }

            return records.Count > 0;
        }

        private void Attach(CoreDynamicDocument allObjects, StatementParser subEngine)
        {
            if (allObjects != null)
            {
                AllObjects = allObjects;
            }

            if (subEngine != null)
            {
                SubEngine = subEngine;
            }
        }

        private StatementFieldValues BalanceRecord(DateTime date, double balance)
        {
            StatementFieldValues record = new StatementFieldValues();
            StatementObjectField dateField = new StatementObjectField();
            dateField.Initialize(date.ToShortDateString(), DynamicDocumentConstants.BALANCEBOUND_DATE);
            StatementObjectField balanceField = new StatementObjectField();
            balanceField.Initialize(FormatNumber(balance, "0.00"), DynamicDocumentConstants.BALANCEBOUND_BALANCE);
            record.RecordFields.Add(dateField);
            record.RecordFields.Add(balanceField);
            return record;
        }

        /// <summary>
        /// The first configured starting balance found in the static, sticky or linked records.
        /// </summary>
        private double GetStartingBalance(out DateTime startDate)
        {
            startDate = DateTime.MinValue;
            StatementBalanceDescriptor descriptor = AllObjects != null ? AllObjects.BalanceDescriptor : null;
            if (descriptor == null || SubEngine == null)
            {
                return 0.0;
            }

            foreach (StatementTransactionType start in descriptor.StartingList)
            {
                string amountField = start.GetAmountField();
                if (amountField.Length == 0)
                {
                    continue;
                }

                StatementFieldValues values = SubEngine.GetStatic(start.RecordID)
                    ?? SubEngine.GetStickyCurrent(start.RecordID)
                    ?? SubEngine.GetLinked(start.RecordID);
                StatementObjectField amount = values != null ? values.FindFieldByName(amountField) : null;
                if (amount == null)
                {
                    continue;
                }

                string dateField = start.GetDateField();
                StatementObjectField date = dateField.Length > 0 ? values.FindFieldByName(dateField) : null;
                if (date != null)
                {
                    ResolveDate(date.GetStrValue(), out startDate);
                }

                return ParseNumber(amount.GetStrValue());
            }

            return 0.0;
        }

        /// <summary>
        /// Adds a transaction record's amount to the running balance, once per record.
        /// </summary>
        private void ApplyTransaction(StatementFieldValues values)
        {
            StatementBalanceDescriptor descriptor = AllObjects != null ? AllObjects.BalanceDescriptor : null;
            if (descriptor == null)
            {
                return;
            }

            foreach (StatementTransactionType type in descriptor.TransactionTypeList)
            {
                double amount;
                DateTime date;
                if (ReadTransaction(type, values, out amount, out date))
                {
                    RunningBalance += amount;
                    LastBalancedRecord = values;
                    return;
                }
            }
        }

        /// <summary>
        /// Reads the signed amount and date of a record of this transaction type; false when the
        /// record lacks the amount field or its trancode is not one of the type's.
        /// </summary>
        private bool ReadTransaction(StatementTransactionType type, StatementFieldValues values, out double amount, out DateTime date)
        {
            amount = 0.0;
            date = DateTime.MinValue;
            StatementObjectField amountField = values.FindFieldByName(type.GetAmountField() ?? string.Empty);
            if (amountField == null)
            {
                return false;
            }

            if (!string.IsNullOrEmpty(type.TrancodeField))
            {
                StatementObjectField trancode = values.FindFieldByName(type.TrancodeField);
                if (trancode == null || !type.CompareTrancodeValue(trancode.GetStrValue()))
                {
                    return false;
                }
            }

            amount = ParseNumber(amountField.GetStrValue());
            if (type.Debit)
            {
                amount = -amount;
            }

            StatementObjectField dateField = values.FindFieldByName(type.GetDateField() ?? string.Empty);
            if (dateField != null)
            {
                ResolveDate(dateField.GetStrValue(), out date);
            }

            return true;
        }

        private bool ResolveDate(string raw, out DateTime date)
        {
            date = DateTime.MinValue;
            if (AllObjects != null)
            {
                return AllObjects.ResolveDate((raw ?? string.Empty).Trim(), ref date);
            }

            return DateTime.TryParse(raw, out date);
        }

        /// <summary>
        /// Replaces each {CAL expression} with its value and each {BAL} with the running balance;
        /// inner blocks are resolved first. Other text stays as it is.
        /// </summary>
        private string ResolveFunctions(string text, StatementFieldValues values)
        {
            if (string.IsNullOrEmpty(text) || text.IndexOf('{') < 0)
            {
                return text;
            }

            StringBuilder output = new StringBuilder();
            int position = 0;
            while (position < text.Length)
            {
                int open = FindFunction(text, position);
                if (open < 0)
                {
                    output.Append(text, position, text.Length - position);
                    break;
                }

                int close = FindClose(text, open);
                if (close < 0)
                {
                    output.Append(text, position, text.Length - position);
                    break;
                }

                output.Append(text, position, open - position);
                string name = text.Substring(open + 1, 3).ToUpperInvariant();
                string body = ResolveFunctions(text.Substring(open + 4, close - open - 4), values).Trim().TrimStart(':').Trim();
                if (name == "BAL")
                {
                    output.Append(FormatNumber(RunningBalance, "0.00"));
                }
                else
                {
                    double result = 0.0;
                    if (new StatementExpressionEvaluator().Evaluate(ResolveReferences(body, values), ref result))
                    {
                        output.Append(FormatNumber(result, "0.00"));
                    }
                }

                position = close + 1;
            }

            return output.ToString();
        }

        private static int FindFunction(string text, int start)
        {
            for (int i = text.IndexOf('{', start); i > -1 && i + 3 < text.Length; i = text.IndexOf('{', i + 1))
            {
                string name = text.Substring(i + 1, 3).ToUpperInvariant();
                if (name == "CAL" || name == "BAL")
                {
                    return i;
                }
            }

            return -1;
        }

        private static int FindClose(string text, int open)
        {
            int nesting = 0;
            for (int i = open; i < text.Length; i++)
            {
                if (text[i] == '{')
                {
                    nesting++;
                }
                else if (text[i] == '}' && --nesting == 0)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Replaces each [Field] or [Object+Field] reference (a ":format" part is dropped) with its
        /// number: the record's field, else the hard object's field; a missing value counts 0.
        /// </summary>
        private string ResolveReferences(string expression, StatementFieldValues values)
        {
            StringBuilder output = new StringBuilder();
            int position = 0;
            while (position < expression.Length)
            {
                int open = expression.IndexOf('[', position);
                int close = open > -1 ? expression.IndexOf(']', open) : -1;
                if (close < 0)
                {
                    output.Append(expression, position, expression.Length - position);
                    break;
                }

                output.Append(expression, position, open - position);
                string name = expression.Substring(open + 1, close - open - 1);
                int format = name.IndexOf(':');
                if (format > -1)
                {
                    name = name.Substring(0, format);
                }

                name = name.Trim();
                string raw = null;
                StatementObjectField field = values != null ? values.FindFieldByName(name) : null;
                if (field != null)
                {
                    raw = field.GetStrValue();
                }
                else
                {
                    int plus = name.IndexOf('+');
                    if (plus > 0)
                    {
                        raw = GlobalLookup(string.Format("{0}::{1}", name.Substring(0, plus).Trim(), name.Substring(plus + 1).Trim()));
                    }
                    else if (Engine != null && Engine.CurrentExtObject != null)
                    {
                        raw = GlobalLookup(string.Format("{0}::{1}", Engine.CurrentExtObject.ObjectName, name));
                    }
                }

                output.Append(ParseNumber(raw).ToString(CultureInfo.InvariantCulture));
                position = close + 1;
            }

            return output.ToString();
        }

        private static double ParseNumber(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return 0.0;
            }

            string trimmed = value.Trim();
            bool negative = trimmed.StartsWith("-") || trimmed.EndsWith("-")
                || (trimmed.StartsWith("(") && trimmed.EndsWith(")"))
                || trimmed.EndsWith("CR", StringComparison.OrdinalIgnoreCase);
            string decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            StringBuilder digits = new StringBuilder();
            bool seenPoint = false;
            foreach (char c in trimmed)
            {
                if (char.IsDigit(c))
                {
                    digits.Append(c);
                }
                else if (!seenPoint && (c == '.' || decimalSeparator.IndexOf(c) > -1))
                {
                    digits.Append('.');
                    seenPoint = true;
                }
            }

            double number;
            if (!double.TryParse(digits.ToString(), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number))
            {
                return 0.0;
            }

            return negative ? -number : number;
        }

        /// <summary>
        /// The number as the current culture writes it without grouping, so Convert.ToDouble reads
        /// it back.
        /// </summary>
        private static string FormatNumber(double number, string format)
        {
            return format == null ? number.ToString(CultureInfo.CurrentCulture) : number.ToString(format, CultureInfo.CurrentCulture);
        }
    }
}
