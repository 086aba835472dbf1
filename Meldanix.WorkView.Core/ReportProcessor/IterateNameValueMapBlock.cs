/*
 * Iterates a named aggregate name-value map from the report processor, running the child
 * components once per entry with its name, value and percentage of the total. The entries are
 * copied into a list, optionally sorted according to the second macro parameter, and iterated from
 * there. After all entries, a totals layer runs if one is set.
 */
using System;
using System.Collections.Generic;

using Meldanix.Entity;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    internal class IterateNameValueMapBlock : TemplateBlock
    {
        private TemplateBlockList _totals;
        private AggregateNameValueMap _dataSet;
        /// <summary>
        /// Sort direction, reset to ascending whenever a sort parameter is present and flipped to
        /// descending by a leading '-'.
        /// </summary>
        private Boolean _ascendingSort = true;
		
		internal IterateNameValueMapBlock(TemplateBlock parent, 
			                              string macro, 
										  string filterSpec) : 
			base (parent, MacroType.IterateNameValueMap, filterSpec)
		{
            this.parseForParameters (macro);
        
            this.MaintainsDataCount = true;
        }
		
		#region Execute and related methods
        
        protected internal override void Execute(object sourceObject)
		{		
            _dataSet = _rptProcessor.GetAggregateNameValueMap(_settingValue);
            
            if (_dataSet == null)
            {
                throw new Exception ("IterateNameValueMap - Failed to find name-value map with the name: " + _settingValue);
            }
            
            Decimal total = 0.0M;
            // Treat dataset as list of keys
            List<KeyValuePair<String, Decimal>> toIterate = new List<KeyValuePair<String, Decimal>>();
            // The total is the plain sum of all values and serves as the base for each entry's
            // percentage.
            foreach (String key in _dataSet.Keys)
            {
                Decimal value = _dataSet [key];
                toIterate.Add (new KeyValuePair<String, Decimal> (key, value));
                total += value;
            }            
            
            // Parse args
            if (this._valueParts.Length >= 2)
            {
                // Legacy name-value map did only ascending sorts
                _ascendingSort = true;
                DataSort sortType = DataSort.Natural;
                
                // The sort key is matched ignoring case and surrounding spaces; any other text
                // keeps the map's own key order.
                switch (this._valueParts[1].ToLower().Trim())
                {
                    case "name":   sortType = DataSort.Legend; break;
                    case "value":  sortType = DataSort.Value;  break;
                    case "-name":  sortType = DataSort.Legend; _ascendingSort = false; break;
                    case "-value": sortType = DataSort.Value;  _ascendingSort = false; break;
                }

                // Perform requested sort on iteration list
                if (sortType == DataSort.Legend) 
                {                    
                    // List.Sort is not stable, so entries with equal names or values may come out
                    // in any order.
                    if (_ascendingSort)              
                        toIterate.Sort (compareByName);
                    else
                        toIterate.Sort (compareByNameDesc);                    
                }
                else if (sortType == DataSort.Value)
                {
                    if (_ascendingSort)
                        toIterate.Sort (compareByValue);
                    else
                        toIterate.Sort (compareByValueDesc);
                }
            }
            // Iterate
            foreach (KeyValuePair<String, Decimal> item in toIterate)
            {
                EntityItem bucket = new EntityItem ();
                // Value is set below as text formatted with "0.##" when the map holds only whole
                // numbers, e.g. 12 gives "12"; otherwise the decimal itself is used.
                bucket ["Name"] = item.Key;
                // For legacy reasons, format 0.##
                if (_dataSet.ContainsOnlyWholeNumbers)
                    bucket ["Value"] = item.Value.ToString ("0.##");
                else
                    bucket ["Value"] = item.Value;
                // Values 1 and 3 give a total of 4 and percentages of 25 and 75; a zero total
                // yields 0 instead of dividing by zero.
                bucket ["Percentage"] = total != 0.0M ? (item.Value / total) * 100.0M : 0.0M;

	            executeComponents (bucket);
            }

            // totals layer
            if (_totals != null)
                _totals.Execute (sourceObject);
		}
        
        private static Int32 compareByName (KeyValuePair<String, Decimal> dp1, KeyValuePair<String, Decimal> dp2)
        {
            return dp1.Key.CompareTo (dp2.Key);
        }

        private static Int32 compareByValue (KeyValuePair<String, Decimal> dp1, KeyValuePair<String, Decimal> dp2)
        {
            return dp1.Value.CompareTo (dp2.Value);
        }

        /// <summary>
        /// The descending comparers swap their arguments, which reverses the ascending order.
        /// </summary>
        private static Int32 compareByNameDesc (KeyValuePair<String, Decimal> dp1, KeyValuePair<String, Decimal> dp2)
        {
            return dp2.Key.CompareTo (dp1.Key);
        }

        private static Int32 compareByValueDesc (KeyValuePair<String, Decimal> dp1, KeyValuePair<String, Decimal> dp2)
        {
            return dp2.Value.CompareTo (dp1.Value);
        }
        
        #endregion
    }
}
