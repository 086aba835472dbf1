/*
 * Decides whether a statement record should be excluded or should stop processing by checking it
 * against two separate lists of filter rules. Callers fill the lists with AddFilterItem and
 * AddStopItem, then call Exclude or Stop for each record. Both checks apply only the rules whose
 * record ID matches the record, and return true if any of those rules matches the field values.
 * ResetContent empties both lists so the filter can be refilled.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core
{
    public class MatchItemFilter
    {
        // matching Expression List
        private List<StatementFilterItem> FilterItems;
        /// <summary>
        /// Rules checked by Stop, kept apart from FilterItems so that stopping and excluding are
        /// configured independently.
        /// </summary>
        private List<StatementFilterItem> StopItems;

        public MatchItemFilter()
        {
            FilterItems = new List<StatementFilterItem>();
            StopItems = new List<StatementFilterItem>();
        }

        public void ResetContent()
        {
            FilterItems.Clear();
            StopItems.Clear();
        }

        public void AddFilterItem(StatementFilterItem item)
        {
            FilterItems.Add(item);
        }

         public void AddStopItem(StatementFilterItem item)
        {
            StopItems.Add(item);
        }       

         /// <summary>
         /// Every rule is evaluated with no early exit, so the result is an OR over all matching
         /// rules. An empty list or no rule for this record type gives false.
         /// </summary>
         public bool Exclude(ExternalStatementObject recordType, StatementFieldValues values)
         {
             bool returnValue = false;
             foreach (StatementFilterItem item in FilterItems)
             {
                 if (item.SameRecord(recordType))
                 {
                     if (item.TestExclusion(values))
                     {
                         returnValue = true;
                     }
                 }
             }       
             return returnValue;
         }

         /// <summary>
         /// Works like Exclude but over StopItems. A rule's TestExclusion result is read here as
         /// "stop" rather than "exclude".
         /// </summary>
         public bool Stop (ExternalStatementObject recordType, StatementFieldValues values)
         {
             bool returnValue = false;
             foreach (StatementFilterItem item in StopItems)
             {
                 if (item.SameRecord(recordType))
                 {
                     if (item.TestExclusion(values))
                     {
                         returnValue = true;
                     }
                 }
             }
             return returnValue;
         }

         /// <summary>
         /// Lets callers check whether any stop rules are set at all.
         /// </summary>
         public int GetStopSize()
         {
             return StopItems.Count();
         }

         private int GetFiltersize()
         {
             return FilterItems.Count();
         }

         private StatementFilterItem GetFilterAt(int index)
         {
             return FilterItems[index];
         }

         private StatementFilterItem GetStopAt(int index)
         {
             return StopItems[index];
         }
    }
}
