using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Meldanix.Common.Core.ChangeControl.Engine;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using FenteLor;
using Meldanix.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Configuration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.LogEvent
{
    /// <summary>
    /// Handles Import/Export of the Log Event Action.
    /// </summary>
    class ImportExportXmlService : WVImportExportXmlServiceBase
    {
        /// <summary>
        /// Group 1 captures the text between "&lt;&lt;" and "&gt;&gt;" when it does not contain
        /// "@", so it never matches the "&lt;&lt;@...&gt;&gt;" filter markers; the lazy quantifier
        /// stops at the first "&gt;&gt;", so "&lt;&lt;A&gt;&gt; and &lt;&lt;B&gt;&gt;" yields two
        /// matches.
        /// </summary>
        private string ClassNameRegex = "<<([^@]*?)>>";
        private string FilterNamesRegex = "<<@(.*?)>>(.*?)<@End>";

        public ImportExportXmlService(ConfigurationModule module) : base(module) { }

        public override IEnumerable<ItemID> GetDependenciesFromXml(string xml, string dataSource, long xmlItemID)
        {
            // First() throws if the action has no "ClassID" property, so an action without a class
            // stops dependency discovery here.
            var classid = this.
                Select<actionprops>(actionprops.Columns.ACTIONNUM, xmlItemID.ToString(), dataSource)
                .Where(x => x.propertyname.Equals("ClassID"))
                .First()
                .propertyvalue;

            // Get Classes and Fields
            var names = this.GetRegexNamesXML(xml, this.ClassNameRegex);
            // Names that match no attribute of the class or its base classes are dropped, so plain
            // text inside "<<...>>" adds no dependency.
            var nameResult = this.GetAttributeIdListFromDatabase(classid, names, dataSource);


            // Get Filter Names
            var filters = this.GetRegexNamesXML(xml, this.FilterNamesRegex);
            var filterResult = this.GetFilterIdListFromDatabase(classid, filters, dataSource);

            // Both sequences are lazy over lists already built, and duplicates are kept when a
            // name appears more than once.
            return nameResult.Concat(filterResult);
        }

        public override string UpdateXmlDependencies(IDictionary<ImportId, long> mappings, string xml, string dataSource, IEnumerable<ImportRow> importRows, ImportRow xmlItem)
        {
            // A table with no rows gives an empty group in the lookup, so the dictionaries below
            // are simply empty.
            var lookup = importRows.ToLookup(x => x.TableName);

            // ToDictionary throws on a repeated attribute ID, so each imported attribute row must
            // be unique.
            var attributeIDtoAttributeRow = lookup[rmattribute.TableName].ToDictionary(x => x.DataObject.GetColumnAsLong(rmattribute.Columns.ATTRIBUTEID));
            // The indexer in the next line throws if an imported attribute has no class-attribute
            // row.
            var attributeIDToClassID = lookup[rmclassattributes.TableName].ToDictionary(z => z.DataObject.GetColumnAsLong(rmclassattributes.Columns.ATTRIBUTEID), y => y.DataObject.GetColumnAsLong(rmclassattributes.Columns.CLASSID));
            // This groups the attribute rows by their owning class ID, so GetClassItems can fetch
            // a class's attributes by class.
            var classAttributes = lookup[rmattribute.TableName].ToLookup(y => attributeIDToClassID[y.DataObject.GetColumnAsLong(rmattribute.Columns.ATTRIBUTEID)], z => attributeIDtoAttributeRow[z.DataObject.GetColumnAsLong(rmattribute.Columns.ATTRIBUTEID)]);

            // GetClassItems indexes this dictionary for every class in the extension chain, so
            // each base class must be among the imported rows.
            var classIDToClassRow = lookup[rmclass.TableName].ToDictionary(x => x.DataObject.GetColumnAsLong(rmclass.Columns.CLASSID));

            // For the If extend class we need to know what the ID is of the class being extended.
            var classIDToExtensionClasses = lookup[rmclass.TableName].ToLookup(x => x.DataObject.GetColumnAsLong(rmclass.Columns.EXTENDSCLASSID));

            // Filters
            var classIDToFilters = lookup[rmfilter.TableName].ToLookup(x => x.DataObject.GetColumnAsLong(rmfilter.Columns.CLASSID));
  
            // Class ID
            var classID = lookup[actionprops.TableName].Where(x => x.DataObject.GetColumnAsLong(actionprops.Columns.ACTIONNUM) == xmlItem.DataObject.GetColumnAsLong(actionprops.Columns.ACTIONNUM) && x.DataObject.GetColumnAsString(actionprops.Columns.PROPERTYNAME).Equals("ClassID")).First().DataObject.GetColumnAsLong(actionprops.Columns.PROPERTYVALUE);

            // Attribute and filter matches are merged and then applied in one pass over the
            // original text.
            List<(Match, string)> matches = new List<(Match, string)>();
            matches.AddRange(GetAttributeNames(xml, classAttributes, classIDToExtensionClasses, classIDToClassRow, dataSource, classID));
            matches.AddRange(GetFilterNames(xml, classIDToFilters, classIDToExtensionClasses, classIDToClassRow, dataSource, classID));

            // Sorting by the position in the original string is what makes the running offset
            // correct, because each edit only shifts text after it. The two patterns cannot
            // overlap, since attribute matches exclude "@".
            matches.Sort((x1, x2) => x1.Item1.Index.CompareTo(x2.Item1.Index));

            StringBuilder returnString = new StringBuilder(xml);
            // Offset is how far the builder has drifted from the original indexes. Example:
            // replacing "Ab" (2 chars) with "Abcd" (4) sets the offset to +2 for every later
            // match.
            int offset = 0;
            foreach (var val in matches)
            {
                var group = val.Item1.Groups[1];
                var replacement = val.Item2;

                // Only group 1 is replaced, so the "<<", ">>" and "<@End>" markers stay as they
                // were.
                returnString.Remove(group.Index + offset, group.Length);
                returnString.Insert(group.Index + offset, replacement);
                offset += replacement.Length - group.Length; // Offset to the length change for the next iteration.
            }

            return returnString.ToString();
        }

        /// <summary>
        /// This method will recursively get the items of the specified class
        /// and of the classes it extends.
        /// </summary>
        private IEnumerable<ImportRow> GetClassItems(ILookup<long, ImportRow> classItemsForClassID, ILookup<long, ImportRow> classIDToExtensionClasses, Dictionary<long, ImportRow> classIDToClassRow, long classID)
        {
            List<ImportRow> result = new List<ImportRow>();
            // A class ID of 0 ends the recursion, marking a class that extends nothing. A cycle in
            // EXTENDSCLASSID would recurse without end.
            if (classID != 0)
            {
                // The derived class's items come first; the base class items are added after them.
                result.AddRange(classItemsForClassID[classID]);
                long extendsClassID = classIDToClassRow[classID].DataObject.GetColumnAsLong(rmclass.Columns.EXTENDSCLASSID);
                result.AddRange(GetClassItems(classItemsForClassID, classIDToExtensionClasses, classIDToClassRow, extendsClassID));
            }
            
            return result;
        }


        private IEnumerable<string> GetRegexNamesXML(string xml, string regex)
        {
            var results = GetRegexNamesXMLAsMatch(xml, regex);
            return results.Select(x => x.Groups[1].Value);
        }

        private IEnumerable<Match> GetRegexNamesXMLAsMatch(string xml, string regex)
        {
            List<Match> mathces = new List<Match>();
            foreach (Match match in Regex.Matches(xml, regex))
            {
                mathces.Add(match);
            }

            return mathces;
        }


        /// <summary>
        /// This gets the list of attribute names that are in the log event notification
        /// and updates them to the proper database names.
        /// </summary>
        /// <param name="xml">The xml backup of the task configuration.</param>
        /// <param name="classAttributes">This is a list of Attribute Maps, these contain the infromation of the Attribute and what it maps to.</param>
        /// <param name="classIDToExtensionClasses">This is a dictionary that contains the parents IDs of the ClassID you would use for the key value.</param>
        /// <param name="classIDToClassRow">This is a dictionary that will convert the classID to the Import Row for that class where the important data is stored.</param>
        /// <param name="dataSource">This is the data source of where the import is going.</param>
        /// <param name="classID">This is the classID that the log is based off of.</param>
        /// <returns>Returns a list of matches that the log event notification contains that need to updated with new names.</returns>
        private IEnumerable<(Match,string)> GetAttributeNames(string xml, ILookup<long, ImportRow> classAttributes, ILookup<long, ImportRow> classIDToExtensionClasses, Dictionary<long, ImportRow> classIDToClassRow, string dataSource, long classID)
        {
            // Get all matches of class/attribute names in the xml.
            IEnumerable<Match> names = GetRegexNamesXMLAsMatch(xml, this.ClassNameRegex);

            // Get all of the attribute maps for the class we are interested in.
            IEnumerable<ImportRow> classItems = GetClassItems(classAttributes, classIDToExtensionClasses, classIDToClassRow, classID);

            // Add throws when a derived class and its base share an attribute name, because both
            // lists feed this one dictionary.
            Dictionary<string,string> classAttribDictionary = new Dictionary<string, string>();
            foreach(ImportRow importRow in classItems)
            {
                // An attribute that is not mapped keeps the name it was imported under; a mapped
                // one takes the name of the existing target.
                if(importRow.MapTarget == null)
                {
                    classAttribDictionary.Add(
                        importRow.DataObject.GetColumnAsString(rmattribute.Columns.ATTRIBUTENAME),
                        importRow.ImportedDataObject.GetColumnAsString(rmattribute.Columns.ATTRIBUTENAME));
                }
                else
                {
                    // In the case that the attribute was mapped we can not use the imported attribute name, we need to get it from the mapped item.
                    var maptarget = Select<rmattribute>(rmattribute.Columns.ATTRIBUTEID,importRow.MapTarget.ColumnValue, dataSource).First();
                    // First() throws if the mapped attribute ID is missing from the target data
                    // source.
                    classAttribDictionary.Add(
                        importRow.DataObject.GetColumnAsString(rmattribute.Columns.ATTRIBUTENAME),
                        maptarget.attributename);
                }
            }

            // Build the list for replacements.
            foreach (var match in names)
            {
                var group = match.Groups[1].Value;
                // Unknown names are left untouched in the text.
                if (classAttribDictionary.ContainsKey(group))
                {
                    // Since the string could be in multiple locations we need to return the original location of it to replace.
                    yield return (match, classAttribDictionary[group]);
                }
            }
        }

        private IEnumerable<ItemID> GetAttributeIdListFromDatabase(string classID, IEnumerable<string> attributeNames, string dataSource)
        {
            // This resolves attribute names against the source data source, walking from the class
            // up its extension chain.
            var classattributes = this.Select<rmclassattributes>(rmclassattributes.Columns.CLASSID, classID, dataSource).Select(x => x.attributeid);
            Dictionary<string, rmattribute> attributeDictionary = new Dictionary<string, rmattribute>();
            foreach (long classattribute in classattributes)
            {
                var attribute = this.Select<rmattribute>(rmattribute.Columns.ATTRIBUTEID, classattribute.ToString(), dataSource).First();
                // The first attribute with a given name is kept, and later ones with the same name
                // are ignored.
                if (!attributeDictionary.ContainsKey(attribute.attributename))
                {
                    attributeDictionary.Add(attribute.attributename, attribute);
                }

            }

            var listToConvert = new List<rmattribute>();
            foreach (var original in attributeNames)
            {
                if (attributeDictionary.ContainsKey(original))
                {
                    listToConvert.Add(attributeDictionary[original]);
                }
            }
            List<ItemID> returnList = listToConvert.Select(x => new ItemID(Meldanix.Common.Core.Repository.RepositoryItemType.Attribute, x.attributeid)).ToList();

            // First() throws if the class row is missing; an extendsclassid of 0 stops the
            // recursion.
            var classdata = this.Select<rmclass>(rmclass.Columns.CLASSID,classID,dataSource).First();
            if (classdata.extendsclassid != 0)
            {
                returnList.AddRange(this.GetAttributeIdListFromDatabase(classdata.extendsclassid.ToString(), attributeNames, dataSource));
            }


            return returnList;
        }

        /// <summary>
        /// This gets the list of Filter names that are in the log event notification and updates them to the proper database names.
        /// </summary>
        /// <param name="xml">The xml backup of the task configuration.</param>
        /// <param name="classIDToFilters">This is a list of Filter Maps, these contain the infromation of the Filter and what it maps to.</param>
        /// <param name="classIDToExtensionClasses">This is a dictionary that contains the parents IDs of the ClassID you would use for the key value.</param>
        /// <param name="classIDToClassRow">This is a dictionary that will convert the classID to the Import Row for that class where the important data is stored.</param>
        /// <param name="dataSource">This is the data source of where the import is going.</param>
        /// <param name="classID">This is the classID that the log is based off of.</param>
        /// <returns>Returns a list of matches that the log event notification contains that need to updated with new Filter names.</returns>
        private IEnumerable<(Match, string)> GetFilterNames(string xml, ILookup<long, ImportRow> classIDToFilters, ILookup<long, ImportRow> classIDToExtensionClasses, Dictionary<long, ImportRow> classIDToClassRow, string dataSource, long classID)
        {
            // Get all matches of filter names in the xml.
            IEnumerable<Match> names = GetRegexNamesXMLAsMatch(xml, this.FilterNamesRegex);

            // Get all of the filter maps for the class we are interested in.
            IEnumerable<ImportRow> classFilters = GetClassItems(classIDToFilters, classIDToExtensionClasses, classIDToClassRow, classID);

            // Add throws on a filter name that is repeated across the class and its base classes.
            Dictionary<string, string> classFilterDictionary = new Dictionary<string, string>();
            foreach (ImportRow importRow in classFilters)
            {
                if (importRow.MapTarget == null)
                {
                    classFilterDictionary.Add(
                        importRow.DataObject.GetColumnAsString(rmfilter.Columns.RMFILTERNAME),
                        importRow.ImportedDataObject.GetColumnAsString(rmfilter.Columns.RMFILTERNAME));
                }
                else
                {
                    // In the case that the filter was mapped we can not use the imported filter name, we need to get it from the mapped item.
                    var maptarget = Select<rmfilter>(rmfilter.Columns.FILTERID, importRow.MapTarget.ColumnValue, dataSource).First();
                    // First() throws if the mapped filter ID is not found in the target data
                    // source.
                    classFilterDictionary.Add(
                        importRow.DataObject.GetColumnAsString(rmfilter.Columns.RMFILTERNAME),
                        maptarget.rmfiltername);
                }
            }

            // Build the list for replacements.
            foreach (var match in names)
            {
                var group = match.Groups[1].Value;
                if (classFilterDictionary.ContainsKey(group))
                {
                    // Since the string could be in multiple locations we need to return the original location of it to replace.
                    yield return (match, classFilterDictionary[group]);
                }
            }
        }

        private IEnumerable<ItemID> GetFilterIdListFromDatabase(string classID, IEnumerable<string> filterNames, string dataSource)
        {
            var filters = this.Select<rmfilter>(rmfilter.Columns.CLASSID, classID, dataSource);
            Dictionary<string, rmfilter> attributeDictionary = new Dictionary<string, rmfilter>();
            foreach (var fil in filters)
            {
                // The first filter with a name wins, and later duplicates of that name are
                // skipped.
                if (!attributeDictionary.ContainsKey(fil.rmfiltername))
                {
                    attributeDictionary.Add(fil.rmfiltername, fil);
                }
            }

            var listToConvert = new List<rmfilter>();
            foreach (var original in filterNames)
            {
                if (attributeDictionary.ContainsKey(original))
                {
                    listToConvert.Add(attributeDictionary[original]);
                }
            }
            List<ItemID> returnList = listToConvert.Select(x => new ItemID(Meldanix.Common.Core.Repository.RepositoryItemType.Filter, x.filterid)).ToList();

            // Inherited from extended classes.
            var classdata = this.Select<rmclass>(rmclass.Columns.CLASSID, classID, dataSource).First();
            // The walk up the base classes recurses the same way as in
            // GetAttributeIdListFromDatabase.
            if (classdata.extendsclassid != 0)
            {
                returnList.AddRange(GetFilterIdListFromDatabase(classdata.extendsclassid.ToString(), filterNames, dataSource));
            }

            return returnList;
        }
    }
}
