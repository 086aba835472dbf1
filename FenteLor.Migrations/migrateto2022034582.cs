/*
 * Copies HTML allowlist entries held in hl7codedentrymap into the htmltransallowlist table, with
 * no schema or version change. ExecuteAlways drives the flow: it reads the distinct coded-entry
 * rows whose number is 1000 or 1001 and turns each into an allowlist item. It then loads every
 * existing htmltransallowlist row, keeps only the items that have no existing match on name and
 * type, and bulk-inserts those. Because existing rows are filtered out, a run after a finished
 * copy finds nothing new and inserts nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.ADCU.Migration;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor.Attributes;
using FenteLor.DatabaseUpgrade;

namespace FenteLor.Migrations
{
    internal class migrateto2022034582 : OnBaseDatabaseMigration
    {
        public migrateto2022034582() : base("migrateto2022034582",
            "Copy any existing html allowlist items from hl7codedentrymap to htmltransallowlist")
        { }

        /// <summary>
        /// Returns distinct pairs of coded-entry number and description. The IN list is left open
        /// here and is filled when the query runs, by the InClauseList that holds the two
        /// HtmlCodedEntryType values.
        /// </summary>
        private static readonly IQuery _getUniqueCodedEntriesWithTypes = Select.Distinct
            .Columns(hl7codedentrymap.Columns.HL7CODEDENTRYNUM, hl7codedentrymap.Columns.DESCRIPTION)
            .From<hl7codedentrymap>()
            .Where.Column(hl7codedentrymap.Columns.HL7CODEDENTRYNUM).In.Values.EndQuery;

        /// <summary>
        /// Reads the whole target table with no filter, to serve as the set of existing rows for
        /// removing duplicates.
        /// </summary>
        private static readonly IQuery _getAllHtmlTransAllowlistItems = Select.From<htmltransallowlist>().EndQuery;

        /// <summary>
        /// Coded-entry numbers that mark HTML elements and attributes in hl7codedentrymap. They
        /// serve both as the IN-clause filter and as the keys for the type translation.
        /// </summary>
        enum HtmlCodedEntryType
        {
            Element = 1000,
            Attribute = 1001
        }


        internal override void UpdateSchemaVersion(DatabaseContext context)
        {
            //No updates
        }

        internal override void Migration(IOnBaseMigrationBuilder builder)
        {
            //No updates
        }

        internal override void PostMigration(IOnBasePostMigrationBuilder builder)
        {
            //No updates
        }

        /// <summary>
        /// The three overrides above are empty, so this copy is the only effect of the migration.
        /// </summary>
        internal override void ExecuteAlways(DatabaseContext context)
        {
            copyOverHtmlAllowlistItemsFromHl7codedentrymapToHtmltransallowlist(context);
        }

        /// <summary>
        /// Source items and existing rows are both fully loaded before filtering. When the filtered
        /// set is empty, the bulk insert is skipped.
        /// </summary>
        private void copyOverHtmlAllowlistItemsFromHl7codedentrymapToHtmltransallowlist(DatabaseContext context)
        {
            IEnumerable<htmltransallowlist> htmlAllowlistItemsFromCodedEntryMap = convertHtmlAllowlistCodedEntriesToHtmlTransAllowlistItems(context);
            IEnumerable<AggregateDataObject> result = context.Execute(_getAllHtmlTransAllowlistItems);
            IEnumerable<htmltransallowlist> existingHtmlAllowlistMaps = getHtmltransallowlistItemsFromAdos(result);

            IEnumerable<htmltransallowlist> htmlAllowlistItemsToInsert = gatherOnlyNewHtmlTransAllowlistItems(htmlAllowlistItemsFromCodedEntryMap, existingHtmlAllowlistMaps);
            if (htmlAllowlistItemsToInsert.Any())
            {
                insertHtmlAllowlistItems(context, htmlAllowlistItemsToInsert);
            }
        }

        private void insertHtmlAllowlistItems(DatabaseContext context, IEnumerable<htmltransallowlist> htmlAllowlistItemsToInsert)
        {
            context.BulkInsert(htmlAllowlistItemsToInsert);
        }

        /// <summary>
        /// Result rows that carry no htmltransallowlist object are skipped instead of being added
        /// as nulls, so the matching code never reads a null item.
        /// </summary>
        private IEnumerable<htmltransallowlist> getHtmltransallowlistItemsFromAdos(IEnumerable<AggregateDataObject> ados)
        {
            ICollection<htmltransallowlist> htmltransallowlistMaps = new List<htmltransallowlist>();
            foreach (AggregateDataObject ado in ados)
            {
                htmltransallowlist htmltransallowlistMap = ado.GetDataObject<htmltransallowlist>();
                if (htmltransallowlistMap == null)
                {
                    continue;
                }
                htmltransallowlistMaps.Add(htmltransallowlistMap);
            }
            return htmltransallowlistMaps;
        }

        /// <summary>
        /// Translates the coded-entry number into the allowlist type: 1000 gives 1, 1001 gives 2,
        /// and any other number keeps the default of 1. The description becomes the entity name, so
        /// the pair (1001, "href") becomes type 2 with name "href".
        /// </summary>
        private htmltransallowlist getHtmlTransAllowlistItemFromCodedEntryMap(hl7codedentrymap codedEntryMap)
        {
            long htmlTransAllowlistItemType = 1;
            if (codedEntryMap.hl7codedentrynum == (long) HtmlCodedEntryType.Element)
            {
                htmlTransAllowlistItemType = 1;
            }
            else if (codedEntryMap.hl7codedentrynum == (long) HtmlCodedEntryType.Attribute)
            {
                htmlTransAllowlistItemType = 2;
            }

            return new htmltransallowlist
            {
                htmlentitytype = htmlTransAllowlistItemType,
                htmlentityname = codedEntryMap.description
            };
        }

        /// <summary>
        /// Null data objects are skipped, and each remaining row yields exactly one item. The query
        /// returns distinct number-description pairs and each number maps to its own type, so the
        /// items are unique among themselves.
        /// </summary>
        private IEnumerable<htmltransallowlist> getHtmlTransAllowlistItemsFromCodedEntryMaps(
            IEnumerable<AggregateDataObject> aggregateDataObjects)
        {
            ICollection<htmltransallowlist> htmlTransAllowlistItems = new List<htmltransallowlist>();
            foreach (var aggregateDataObject in aggregateDataObjects)
            {
                hl7codedentrymap hl7CodedEntryMap = aggregateDataObject.GetDataObject<hl7codedentrymap>();
                if (hl7CodedEntryMap == null)
                {
                    continue;
                }
                //Need to translate 1000/1001 entries into key as part of map insertion here
                htmltransallowlist translatedItem = getHtmlTransAllowlistItemFromCodedEntryMap(hl7CodedEntryMap);
                htmlTransAllowlistItems.Add(translatedItem);
            }
            return htmlTransAllowlistItems;
        }

        private IEnumerable<htmltransallowlist> convertHtmlAllowlistCodedEntriesToHtmlTransAllowlistItems(DatabaseContext context)
        {
            IEnumerable<HtmlCodedEntryType> validEntryTypes = new List<HtmlCodedEntryType> {HtmlCodedEntryType.Element, HtmlCodedEntryType.Attribute};
            InClauseList validEntryTypesInClauseList = new InClauseList(validEntryTypes);

            IEnumerable<AggregateDataObject> codedEntriesToCheck =
                context.Execute(_getUniqueCodedEntriesWithTypes, validEntryTypesInClauseList);

            return getHtmlTransAllowlistItemsFromCodedEntryMaps(codedEntriesToCheck);
        }

        /// <summary>
        /// Two items match only when both the name and the type are equal. The same name under type
        /// 1 and under type 2 counts as two separate entries.
        /// </summary>
        private bool isHtmlEntityMatching(htmltransallowlist item1, htmltransallowlist item2)
        {
            if (item1.htmlentityname == item2.htmlentityname && item1.htmlentitytype == item2.htmlentitytype)
            {
                return true;
            }

            return false;
        }

        private bool doesHtmlTransAllowlistItemExist(htmltransallowlist htmltransallowlistItem, IEnumerable<htmltransallowlist> existingItems)
        {
            foreach (htmltransallowlist existingItem in existingItems)
            {
                if (isHtmlEntityMatching(existingItem, htmltransallowlistItem))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Each candidate is checked by a linear scan of the existing rows, so the cost grows with
        /// candidates times existing rows. For example, candidates (1, "b") and (2, "href") checked
        /// against an existing (2, "href") leave only (1, "b") to insert.
        /// </summary>
        private IEnumerable<htmltransallowlist> gatherOnlyNewHtmlTransAllowlistItems(IEnumerable<htmltransallowlist> itemsToFilter, IEnumerable<htmltransallowlist> existingHtmlAllowlistItems)
        {
            ICollection<htmltransallowlist> filteredHtmlAllowlistItems = new List<htmltransallowlist>();
            foreach (htmltransallowlist htmltransallowlistItem in itemsToFilter)
            {
                if (doesHtmlTransAllowlistItemExist(htmltransallowlistItem, existingHtmlAllowlistItems))
                {
                    continue;
                }
                filteredHtmlAllowlistItems.Add(htmltransallowlistItem);
            }
            return filteredHtmlAllowlistItems;
        }
    }
}
