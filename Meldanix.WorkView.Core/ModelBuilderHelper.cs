using Meldanix.Common;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using Meldanix.WorkView;
using Meldanix.WorkView.Services;
using System;
using System.Collections.Generic;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Helper class to assist with refactoring QueryResults and aiding in testability
    /// </summary>
    public class ModelBuilderHelper
    {
        /// <summary>
        /// Replaced only through the constructor; every id calculation reads the filter, class and
        /// association state from it.
        /// </summary>
        private IQueryResults _queryResults;
        private readonly ICompositeKeyService _compositeKeyService;
        private Meldanix.ISession _session;

        /// <summary>
        /// Initializes a new instance of the ModelBuilderHelper class with a QueryResults instance and a composite key service
        /// </summary>
        /// <param name="queryResults">The current QueryResults object</param>
        /// <param name="compositeKeyService">The service used to build composite keys</param>
        public ModelBuilderHelper(IQueryResults queryResults, ICompositeKeyService compositeKeyService)
        {
            Guard.VerifyArgumentNotNull(queryResults, "queryResults");
            Guard.VerifyArgumentNotNull(compositeKeyService, "compositeKeyService");

            this._queryResults = queryResults;
            this._compositeKeyService = compositeKeyService;
            // The session is taken from the query results once, so root-class lookups use the same
            // session the results were built with.
            _session = queryResults.Session;
        }

        /// <summary>
        /// Calculates the current object's ID based upon information available at the object's current index in the QueryResults object,
        /// and the state of the underlying Filter
        /// </summary>
        /// <param name="gdo">The GenericDataObject that holds the object's ID</param>
        /// <param name="assocObjectAttrId">The AttributeID of the association that relates the object to the current object (if any)</param>
        /// <param name="currObjID">The default current object id (used as a fallback)</param>
        /// <returns>The calculated current object's ID</returns>
        internal object GetCurrentObjID(GenericDataObject gdo, long assocObjectAttrId, object currObjID)
        {
            // Display-as-class with no base class: the row opens the associated object rather than
            // the row's own object.
            if (_queryResults.OpenAsClass > 0 && _queryResults.BaseClassId == 0)
            {
                // If the current object is being displayed as one of its associated classes then change the currObjID value to the attributeed's ID so the associated object can be displayed later

                if (assocObjectAttrId == 0)
                {
                    // A zero attribute id falls back to the association attribute configured on
                    // the query results.
                    assocObjectAttrId = _queryResults.AssociationAttributeID;
                }

                object associatedObjectId = null;
                // The associated id is looked up as "_<attrId>" first, then "_$<attrId>"; for
                // attribute 42 that is "_42", then "_$42".
                string columnAlias = "_" + assocObjectAttrId.ToString();
                if (!gdo.TryGetValue(columnAlias, out associatedObjectId))
                {
                    columnAlias = "_$" + assocObjectAttrId.ToString();
                    if (!gdo.TryGetValue(columnAlias, out associatedObjectId))
                    {
                        // Throws rather than opening the row's own object when neither alias is
                        // present.
                        throw new Exception("The Filter is configured with 'Display as class' but the associated Objects Id could not be found.");
                    }
                }
                // When this check returns true, the id becomes 0 before it is used.
                if (this._queryResults.IsAssociatedObjectIDValueValid(associatedObjectId))
                {
                    // -1 is a signal for cases where a sync value could not be found.
                    associatedObjectId = 0;
                }

                currObjID = associatedObjectId;
            }
            else if (TheIdOfThisObjectNeedsResolvedSoItIsOpenedInsteadOfTheAssociationObject())
            {
                // This may be an elated entity and clicking on the related object would cause an infinite loop.
                currObjID = GetIdOfTheObjectThatWillBeOpened(gdo, currObjID);
            }

            return currObjID;
        }

        /// <summary>
        /// Calculates the current object's ID based upon information available at the object's current index in the QueryResults object,
        /// and the state of the underlying Filter
        /// </summary>
        /// <param name="gdo">The GenericDataObject that holds the object's ID</param>
        /// <param name="assocObjectAttrId">The AttributeID of the association that relates the object to the current object (if any)</param>
        /// <returns>The calculated current object's ID</returns>
        internal Tuple<object, object> GetCurrentObjIDAndDeleteObjID(GenericDataObject gdo, long assocObjectAttrId)
        {
            //Check if the query was DISTINCT. Only matters with a SharePoint list.
            bool? isDistinct = false;
            // isDistinct starts as false, so this branch never runs and the "93" column is never
            // read.
            if (!isDistinct.HasValue)
            {
                isDistinct = gdo.ContainsColumn("93");
            }

            object currObjID = 0;
            if (isDistinct.Value)
            {
                // 93 is the column that is fed data for distinct qureies or qureies marked as distinct.
                object distinctValue = gdo["93"];
                if (distinctValue == null || distinctValue is DBNull)
                {
                    // Some distinct queries won't have anything associateed with them for the check above.
                    // in that case we should fall back on _1
                    currObjID = Convert.ToString(gdo["_1"]);
                }

                else
                {
                    currObjID = Convert.ToString(distinctValue);
                }
            }
            else // Not distinct
            {
                // The "_1" value is converted to a string, so the checks below see a string even
                // when the column holds a number.
                currObjID = Convert.ToString(gdo["_1"]);
            }

            // Catch Composite Keys. For External classes without CompositeKeys the Id is in "_1" for LOB and Assembly classes.
            // For ODBC classes (*sigh*), it is in "_0" for some reason...
            if (currObjID is string)
            {
                // Check if the value is blank or if it is 0.
                // Temporarily getting rid of the bug for ODBC classes
                if (currObjID.ToString().Length == 0 || currObjID.ToString() == "0")
                {
                    IClass currClass = _queryResults.Filter.Class;
                    // Check if the class is External
                    if (currClass.IsExternal)
                    {
                        // Composite keys are not supported by Assembly classes
                        if (!currClass.IsLOBExternal && !currClass.IsWCFExternal)
                        {
                            // Check if the class has any Composite Key Components
                            // If there aren't any then there isn't anything to calculate.
                            if (currClass.CompositeKeyComponents.Count > 0)
                            {
                                // Only external classes that are not LOB or WCF and have composite
                                // key components get a built key; other classes keep the blank or
                                // "0" value.
                                currObjID = _compositeKeyService.CreateCompositeKeyMash(currClass, gdo);
                            }
                        }
                        else
                        {
                            // If it is an LOB or Assembly External Class then it will have a _compositeKey column 
                            // that will have an encoded version of the Id.
                            if (gdo.ContainsColumn("_compositeKey"))
                            {
                                // LOB and WCF external classes carry an encoded key in
                                // "_compositeKey"; if that column is absent the blank or "0" value
                                // stays.
                                currObjID = gdo["_compositeKey"];
                            }
                        }
                    }
                }
            }

            // The delete id is captured before any association resolution, so delete acts on the
            // row's own object while the open id may point elsewhere.
            object deleteObjectID = currObjID;

            if (deleteObjectID is string && String.IsNullOrEmpty(deleteObjectID.ToString()))
            {
                // An empty string delete id becomes 0; a "0" string is kept as is.
                deleteObjectID = 0;
            }

            currObjID = GetCurrentObjID(gdo, assocObjectAttrId, currObjID);

            return new Tuple<object, object>(currObjID, deleteObjectID);
        }


        /// <summary>
        /// Determines if the object (and how to resolve the object) because some assoications need to 
        /// caculted because they are self-referential. They will get stuck in an infinite loop if the bese object
        /// is used when clicking the details link.
        /// Comlex expression as had trouble documenting with builder folding.
        /// </summary>
        /// <returns></returns>
        internal bool TheIdOfThisObjectNeedsResolvedSoItIsOpenedInsteadOfTheAssociationObject()
        {
            // True for an association query with a base class, or for open-as-class with both base
            // class and base object set.
            return (_queryResults.IsAssociation && _queryResults.BaseClassId > 0) ||
                (_queryResults.OpenAsClass > 0 && _queryResults.BaseClassId > 0 &&
                _queryResults.BaseObjectId > 0);
        }

        /// <summary>
        /// Fills slot iCol of each DisplayColumnData array and returns assocObjectAttrId, which is
        /// replaced only while it is still 0.
        /// </summary>
        internal long ResolveDisplayColumnAlias(IFilterDisplayColumn displayCol, DisplayColumnData data, long assocObjectAttrId, long openAsClass, int iCol)
        {
            IFilterViewAttribute viewAttribute = displayCol.FilterViewAttribute;

            IAttribute attribute = viewAttribute.GetAttribute();
            data.Attr[iCol] = attribute;

            //Add the data address and create a column alias to match.
            string dataAddress = viewAttribute.DataAddress;
            data.DataAddress[iCol] = dataAddress;
            data.IsRelatedAttribute[iCol] = dataAddress.Contains(".");
            // The alias mirrors the data address with dots swapped; data address "12.34" gives
            // alias "_12_34" and is marked as related.
            data.ColumnAlias[iCol] = "_" + dataAddress.Replace('.', '_');

            //Add if ODBCExternal or LOBExternal or SharepointExternal or OBCExternal
            if (data.Attr[iCol] != null && !data.Attr[iCol].IsStockAttribute)
            {
                // Stock attributes and null attributes skip this, leaving IsODBCExternal at its
                // existing value.
                data.IsODBCExternal[iCol] = (data.Attr[iCol].Class.IsAnyFlagSet(ClassFlags.ODBCExternal) ||
                                                    data.Attr[iCol].Class.IsAnyFlagSet(ClassFlags.ExternalSharePoint) ||
                                                    data.Attr[iCol].Class.IsAnyFlagSet(ClassFlags.ExternalDOTNETAssembly) ||
                                                    data.Attr[iCol].Class.IsAnyFlagSet(ClassFlags.LOBBrokerExternal));

                //Add the AssociatedObjectAttrId if we're routing to the target of an association
                if (assocObjectAttrId == 0 && openAsClass > 0 && data.Attr[iCol].RelatedClassID == openAsClass)
                {
                    // The first column whose related class is the open-as class supplies the
                    // association attribute id.
                    assocObjectAttrId = data.Attr[iCol].ID;
                }
            }
            return assocObjectAttrId;
        }

        internal long ResolveDisplayColumnAliasForEmbeddedFilter(IFilterDisplayColumn displayCol, DisplayColumnData data, long assocObjectAttrId, long openAsClass, int iCol, Dictionary<string, SortType> inMemorySorts)
        {
            long assocObjectAttribId = ResolveDisplayColumnAlias(displayCol, data, assocObjectAttrId, openAsClass, iCol);
            //WE need a list of things that will be sorted in memoory.
            IFilterViewAttribute viewAttribute = displayCol.FilterViewAttribute;

            IAttribute attribute = viewAttribute.GetAttribute();
            if (inMemorySorts != null && inMemorySorts.ContainsKey(viewAttribute.DataAddress))
            {
                // Sorts the whole result list in memory each time a matching column is found, so
                // with several matching columns the last one applied wins.
                _queryResults.GenericDataObjectList.Sort(new FilterGDOCompare(inMemorySorts[viewAttribute.DataAddress], data.ColumnAlias[iCol], attribute.Type));
            }

            //Return the associted attibuted id used only for embedd filters.
            return assocObjectAttribId;
        }

        /// <summary>
        /// This method needs to be called when clicking on the details link. It will be opening something
        /// and needs to calculated its Id at that time.
        /// </summary>
        /// <param name="gdo"></param>
        /// <param name="currObjID"></param>
        /// <returns></returns>
        internal long GetIdOfTheObjectThatWillBeOpened(GenericDataObject gdo, object currObjID)
        {
            // This should prob forever be stored in _queryResults.BaseObjectId.           
            long relatedObjectId = 0;
            // A non-numeric id, such as a composite key, parses to 0 here.
            long.TryParse(Convert.ToString(currObjID), out relatedObjectId);

            // This may need to track hits on the same attribute trying to find another valid Id. 
            List<long> foundIds = new List<long>();

            // Returns on the first real match; ids equal to the base object are collected in
            // foundIds and used only when no other id is found.
            foreach (IAttribute attribute in _queryResults.WVClass.Attributes)
            {

                if (_queryResults.IsAssociation)
                {
                    if (attribute.RelatedClassID > 0 &&
                       attribute.RelatedClassID != _queryResults.BaseClassId)
                    {
                        if (_queryResults.Filter.OpenAsClass > 0)
                        {
                            if (attribute.RelatedClassID != _queryResults.Filter.OpenAsClass)
                            {
                                continue;
                            }

                            // Passing false makes a missing column give 0 instead of throwing, so
                            // the loop moves to the next attribute.
                            long tempRelID = GetRelatedObjectIdFromAttribute(gdo, attribute.ID, false); // will allow to not throw an exception.

                            // Check for objects that are not populated on the -
                            if (tempRelID <= 0)
                            {
                                continue;
                            }

                            relatedObjectId = tempRelID;
                            break;
                        }

                        // Iterate the class .. find attribute like this one.
                        foreach (var iattribute in _queryResults.WVClass.Attributes)
                        {
                            // Attribute is different from the source attribute -- SKIP
                            if (iattribute.RelatedClassID > 0 && iattribute.ID != attribute.ID)
                            {
                                // relatedClassId does not match --- SKIP
                                if (Class.GetRootClassID(_session, iattribute.RelatedClassID) == Class.GetRootClassID(_session, _queryResults.BaseClassId))
                                {
                                    // The related id is read from the outer attribute's column,
                                    // not from the inner attribute's.
                                    long tempRelatedId = GetRelatedObjectIdFromAttribute(gdo, attribute.ID);

                                    // An id equal to the base object would reopen the object
                                    // already shown, so it is kept only as a fallback.
                                    if (tempRelatedId != _queryResults.BaseObjectId)
                                    {
                                        relatedObjectId = tempRelatedId;

                                        // Empty the foundIds. You found a real answer.
                                        foundIds.Clear();
                                        break;
                                    }
                                    foundIds.Add(tempRelatedId);
                                }
                            }
                        }
                    }
                }
                else if (attribute.RelatedClassID == _queryResults.OpenAsClass)
                {

                    // Classes are compared by root class, so a subclass of the base class counts
                    // as the same class.
                    if (Class.GetRootClassID(_session, attribute.RelatedClassID) ==
                        Class.GetRootClassID(_session, _queryResults.BaseClassId))
                    {
                        //determine the attribute the check value is saved to
                        object associatedObjectId = null;
                        // Tries "_<id>", "_$<id>" and then "_<id>_1"; for attribute 7 that is
                        // "_7", "_$7", "_7_1".
                        if (!(gdo.TryGetValue(string.Format("_{0}", attribute.ID), out associatedObjectId) ||
                            gdo.TryGetValue(string.Format("_${0}", attribute.ID), out associatedObjectId) ||
                            gdo.TryGetValue(string.Format("_{0}_1", attribute.ID), out associatedObjectId)))
                        {
                            throw new Exception("Could not find the other side to this Association.");
                        }
                        // Convert.ToInt64 throws on a non-numeric value and returns 0 for a null
                        // one.
                        long tempAssocObjectId = Convert.ToInt64(associatedObjectId);

                        if (tempAssocObjectId != _queryResults.BaseObjectId)
                        {
                            relatedObjectId = tempAssocObjectId;

                            // Empty the foundIds. You found a real answer.
                            foundIds.Clear();
                            break;
                        }
                        foundIds.Add(tempAssocObjectId);
                    }
                    else
                    {
                        // When the root classes differ there is no self-reference, so the first
                        // matching attribute's id is taken directly.
                        relatedObjectId = GetRelatedObjectIdFromAttribute(gdo, attribute);


                        // Empty the foundIds. You found a real answer.
                        foundIds.Clear();
                        break;
                    }
                }
            }

            // In the case of self-referential, reference to those objects is not ideal but will better than a crash.
            if (foundIds.Count > 0)
            {
                // With only self-references found, the first one is used so the row still opens
                // something.
                relatedObjectId = foundIds[0];
            }

            return relatedObjectId;
        }

        internal long GetRelatedObjectIdFromAttribute(GenericDataObject gdo, IAttribute attribute)
        {
            return GetRelatedObjectIdFromAttribute(gdo, attribute.ID);

        }

        internal long GetRelatedObjectIdFromAttribute(GenericDataObject gdo, long attributeId)
        {
            return GetRelatedObjectIdFromAttribute(gdo, attributeId, true);
        }

        internal long GetRelatedObjectIdFromAttribute(GenericDataObject gdo, long attributeId, bool throwOnNotFound)
        {
            object associatedObjectId = null;
            // A missing column throws only when the filter is not distinct; distinct filters get
            // 0.
            if (!(gdo.TryGetValue(string.Format("_{0}", attributeId), out associatedObjectId) ||
                gdo.TryGetValue(string.Format("_${0}", attributeId), out associatedObjectId) ||
                gdo.TryGetValue(string.Format("_{0}_1", attributeId), out associatedObjectId))
                    && !_queryResults.Filter.UseDistinct)
            {
                if (throwOnNotFound)
                {
                    throw new Exception("Could not find the other side to this Association.");
                }
            }
            long relatedObjectId = 0;
            // A missing or non-numeric value leaves the result at 0.
            long.TryParse(Convert.ToString(associatedObjectId), out relatedObjectId);

            return relatedObjectId;
        }

        internal static bool ShouldDocumentAttributeBeDisplayedAsThumbnail(IFilterDisplayColumn displayColumn)
        {
            // A document column counts as a thumbnail only when its view attribute has a filter
            // set.
            if (displayColumn.AttributeType == AttributeType.Document && displayColumn.FilterViewAttribute.Filter != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets a definition of the current page's display columns as a FilterDisplayColumnList.
        /// </summary>
        /// <returns>Returns the FilterDisplayColumnList.</returns>
        public static FilterDisplayColumnList GetDisplayColumns(ISession seesion, FilterExecutionContext context, ICoreObjectList<IFilterViewAttribute> filterViewAttributes, long filterID)
        {
            FilterDisplayColumnList afcols;

            afcols = new FilterDisplayColumnList(seesion, filterViewAttributes, false);
            // Overrides from the execution context are applied after the columns are built from
            // the view attributes.
            afcols.ApplyOverrides(context);
            return afcols;
        }

        /// <summary>
        /// Calculates the current object's ID based upon information available when GetSimpleQueryResults was called,
        /// and the state of the underlying Filter
        /// </summary>
        /// <param name="gdo">The GenericDataObject that holds the object's ID</param>
        /// <param name="assocObjectAttrId">The AttributeID of the association that relates this row in the QueryResults with the object</param>
        /// <returns>The calculated current object's ID</returns>
        internal object GetSimpleObjectIDFromFieldData(GenericDataObject gdo, long assocObjectAttrId)
        {
            // Unlike GetCurrentObjIDAndDeleteObjID, only "_1" is read here, with no distinct or
            // composite key handling.
            object currObjID = Convert.ToString(gdo["_1"]);

            if (_queryResults.OpenAsClass > 0 && _queryResults.BaseClassId == 0)
            {
                if (assocObjectAttrId == 0)
                {
                    assocObjectAttrId = _queryResults.AssociationAttributeID;
                }

                object associatedObjectId = null;
                string columnAlias = "_" + assocObjectAttrId.ToString();
                if (!gdo.TryGetValue(columnAlias, out associatedObjectId))
                {
                    columnAlias = "_$" + assocObjectAttrId.ToString();
                    if (!gdo.TryGetValue(columnAlias, out associatedObjectId))
                    {
                        throw new Exception("The Filter is configured with 'Display as class' but the associated Objects Id could not be found.");
                    }
                }

                if (this._queryResults.IsAssociatedObjectIDValueValid(associatedObjectId))
                {
                    // -1 is a signal for cases where a sync value could not be found.
                    associatedObjectId = 0;
                }

                currObjID = associatedObjectId;
            }
            else if (TheIdOfThisObjectNeedsResolvedSoItIsOpenedInsteadOfTheAssociationObject())
            {
                currObjID = GetIdOfTheObjectThatWillBeOpened(gdo, currObjID);
            }
            return currObjID;
        }
    }

    /// <summary>
    /// Sorts rows by one column, parsing the text as the attribute's type; Descending reverses the
    /// sign.
    /// </summary>
    internal class FilterGDOCompare : IComparer<GenericDataObject>
    {
        private SortType _sortDirection;
        private AttributeType _attrType;
        private string _colAlias = "";

        public FilterGDOCompare(SortType direction, string colAlias, AttributeType attrType)
        {
            _sortDirection = direction;
            _colAlias = colAlias;
            _attrType = attrType;
        }

        public int Compare(GenericDataObject x, GenericDataObject y)
        {
            object xObj = null;
            x.TryGetValue(_colAlias, out xObj);
            object yObj = null;
            y.TryGetValue(_colAlias, out yObj);
            // A missing or null cell becomes an empty string before comparing.
            string X = (xObj ?? String.Empty).ToString();
            string Y = (yObj ?? String.Empty).ToString();
            int result = 0;
            switch (_attrType)
            {
                case AttributeType.Date:
                case AttributeType.DateTime:
                    result = CompareDates(X, Y);
                    break;
                case AttributeType.Integer:
                case AttributeType.AutoNumber:
                    result = CompareInt(X, Y);
                    break;
                case AttributeType.Float:
                    result = CompareDouble(X, Y);
                    break;
                case AttributeType.String:
                case AttributeType.Text:
                case AttributeType.Hyperlink:
                case AttributeType.Lookup:
                case AttributeType.Document:
                case AttributeType.Graphic:
                case AttributeType.Flag_:
                case AttributeType.Choice_:
                case AttributeType.Unknown:
                case AttributeType.Username:
                case AttributeType.Annotation:
                case AttributeType.Counter:
                case AttributeType.UserType:
                case AttributeType.WFDueDate:
                case AttributeType.WFStartDate:
                case AttributeType.TimeFrame:
                case AttributeType.GeoLocator:
                case AttributeType.Relative:
                    result = CompareStrings(X, Y);
                    break;
                case AttributeType.Decimal:
                case AttributeType.Currency:
                    result = CompareDecimal(X, Y);
                    break;
                case AttributeType.Timespan:
                default:
                    result = CompareStrings(X, Y);
                    break;
            }
            if (_sortDirection == SortType.DESC)
            {
                // Every comparer returns -1, 0 or 1, so negating gives an exact reverse.
                result *= -1;
            }
            return result;
        }

        // Compares the given strings and returns a -1, 1, or 0 based on if x < y, x > y, or they are equal respectively
        private int CompareStrings(string x, string y)
        {
            // All whitespace is removed, so "a b" and "ab" are equal under this ordering.
            x = System.Text.RegularExpressions.Regex.Replace(x, @"\s+", String.Empty);
            y = System.Text.RegularExpressions.Regex.Replace(y, @"\s+", String.Empty);
            return Math.Sign(String.Compare(x, y, StringComparison.OrdinalIgnoreCase));
        }

        private int CompareInt(string x, string y)
        {
            // An empty value counts as 0; a non-numeric one makes Convert throw.
            long X = String.IsNullOrEmpty(x) ? 0 : Convert.ToInt64(x);
            long Y = String.IsNullOrEmpty(y) ? 0 : Convert.ToInt64(y);
            return Math.Sign(X.CompareTo(Y));
        }

        private int CompareDouble(string x, string y)
        {
            double X = String.IsNullOrEmpty(x) ? 0 : Convert.ToDouble(x);
            double Y = String.IsNullOrEmpty(y) ? 0 : Convert.ToDouble(y);
            return Math.Sign(X.CompareTo(Y));
        }

        private int CompareDecimal(string x, string y)
        {

            // Convert.ToDecimal and DateTime.Parse use the current culture.
            decimal X = String.IsNullOrEmpty(x) ? 0.0m : Convert.ToDecimal(x);
            decimal Y = String.IsNullOrEmpty(y) ? 0.0m : Convert.ToDecimal(y);
            return Math.Sign(X.CompareTo(Y));
        }

        private int CompareDates(string x, string y)
        {
            // Empty dates sort after all real dates when ascending.
            if (x == string.Empty && y != string.Empty)
            {
                return 1;
            }
            if (x != string.Empty && y == string.Empty)
            {
                return -1;
            }
            if (x != string.Empty && y != string.Empty)
            {
                DateTime X = DateTime.Parse(x);
                DateTime Y = DateTime.Parse(y);
                return Math.Sign(DateTime.Compare(X, Y));
            }
            return 0;
        }
    }
}
