using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Object that contains the information from a successful call to the service
    /// </summary>
    internal class PostProcessedXmlObject : IPostProcessedXmlObject
    {
        #region Private Variables

        private readonly Dictionary<long, object> _attributeIDToValue;
        private readonly IXmlFormatProvider _formatProvider;
        private readonly ISessionDiagnosticsHelper _loggingHelper;

        private readonly IAttributeProvider _attributeProvider;
        private readonly IObjectServicePrivate _objectServicePrivate;
        private readonly IObjectFactory _objectFactory;
        private readonly ICompositeKeyService _compositeKeyService;
        private readonly Internal.IMacroStringManagerFactory _macroStringManagerFactory;

        #endregion

        #region Public Static Members

        /// <summary>
        /// Gets the columns representation of a list of objects
        /// </summary>
        /// <param name="session">the current session</param>
        /// <param name="cls">The class these objects are for</param>
        /// <param name="processedObjects">The objects that were created from the search</param>
        /// <param name="forceIdResolution">True to force ID assignment</param>
        /// <returns>A list of columns for each object passed in</returns>
        public static List<Dictionary<string, object>> GetColumnsList(ISession session, IClass cls, IEnumerable<IPostProcessedXmlObject> processedObjects, bool forceIdResolution)
        {
            var returnList = new List<Dictionary<string, object>>();
            // The cast to the concrete type means any other IPostProcessedXmlObject implementation
            // in the sequence throws InvalidCastException.
            foreach (PostProcessedXmlObject obj in processedObjects)
            {
                // One dictionary per input object, in the same order as the input sequence; an
                // empty sequence gives an empty list.
                returnList.Add(obj.GetColumns(session, cls, forceIdResolution));
            }
            return returnList;
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Contains all the attributes and the values they processed to
        /// </summary>
        public ReadOnlyDictionary<long, object> AttributeIDToValue { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="formatProvider">The provider of formatting attribute values to the proper format</param>
        /// <param name="attributeProvider">The attribute provider</param>
        /// <param name="objectServicePrivate">The private object service</param>
        /// <param name="objectFactory">The object factory</param>
        /// <param name="compositeKeyService">The composite key service</param>
        /// <param name="macroStringManagerFactory">Macro string manager factory</param>
        /// <param name="loggingHelper">The logging helper</param>
        public PostProcessedXmlObject(
            IXmlFormatProvider formatProvider,
            IAttributeProvider attributeProvider,
            IObjectServicePrivate objectServicePrivate,
            IObjectFactory objectFactory,
            ICompositeKeyService compositeKeyService,
            Internal.IMacroStringManagerFactory macroStringManagerFactory,
            ISessionDiagnosticsHelper loggingHelper)
        {
            _attributeIDToValue = new Dictionary<long, object>();
            // The read-only view wraps the live dictionary, so values added later through
            // SetTemporaryAttributeValue show up in AttributeIDToValue.
            AttributeIDToValue = new ReadOnlyDictionary<long, object>(_attributeIDToValue);
            _loggingHelper = loggingHelper;
            _attributeProvider = attributeProvider;
            _objectServicePrivate = objectServicePrivate;
            _objectFactory = objectFactory;
            _compositeKeyService = compositeKeyService;
            _macroStringManagerFactory = macroStringManagerFactory;

            // A null provider is replaced so later formatting calls never need a null check.
            if (formatProvider == null)
            {
                _formatProvider = new DummyXmlFormatProvider();
            }
            else
            {
                _formatProvider = formatProvider;
            }
        }

        /// <summary>
        /// Gets all attribute values
        /// </summary>
        /// <param name="session">the current session</param>
        /// <param name="includeNullValues">True to include null values, false otherwise</param>
        /// <returns>The attribute values in this object</returns>
        public IAttributeValueList GetAttributeValues(ISession session, bool includeNullValues)
        {
            var attributeValues = new AttributeValueList();

            foreach (var attributeIDToValue in AttributeIDToValue)
            {
                // With includeNullValues false, attributes whose stored value is null are left out
                // of the list entirely.
                if (includeNullValues || attributeIDToValue.Value != null)
                {
                    var attribute = _attributeProvider.FromID(session.DataSourceName, attributeIDToValue.Key);
                    // only get formatted value, if its null let AttributeValue automatically fill it in
                    object formattedValue;
                    bool isFormatted = _formatProvider.TryGetFormattedValue(attribute, attributeIDToValue.Value, out formattedValue);
                    // A failed format is only logged; the attribute is still added with whatever
                    // formattedValue came back.
                    if (!isFormatted)
                    {
                        LogIfSupposedTo($"Failed to format value {attributeIDToValue.Value} for attribute type {attribute.Type.ToString()}");
                    }
                    attributeValues.Add(AttributeValue.CreateAttributeValue(session, attribute, formattedValue));
                }
            }
            return attributeValues;
        }

        /// <summary>
        /// Gets the 'columns' of the post processed xml object in a name value pair. This also mimics various data that used to be available at query time
        /// </summary>
        /// <param name="session">the current session</param>
        /// <param name="cls">The class this object is for</param>
        /// <param name="forceIdResolution">True to force id resolution</param>
        /// <returns>A list of column names and their values</returns>
        public Dictionary<string, object> GetColumns(ISession session, IClass cls, bool forceIdResolution)
        {

            // Getting the formatted value and its alias
            var returnList = new Dictionary<string, object>();
            foreach (var childAttributeKvp in AttributeIDToValue)
            {
                var attribute = _attributeProvider.FromID(session.DataSourceName, childAttributeKvp.Key);
                // only get formatted value, if its null let AttributeValue automatically fill it in
                object formattedValue;
                bool isFormatted = _formatProvider.TryGetFormattedValue(attribute, childAttributeKvp.Value, out formattedValue);
                if (!isFormatted)
                {
                    LogIfSupposedTo($"Failed to format value {childAttributeKvp.Value} for attribute type {attribute.Type.ToString()}");
                }
                // Keyed by alias, so two attribute IDs sharing an alias leave only the later one
                // in the result.
                returnList[attribute.Alias] = formattedValue;
            }
            // Runs after all attribute columns are filled because the composite key and unique
            // index are read from those columns.
            setIdentifiers(session, cls, returnList, forceIdResolution);
            return returnList;
        }

        /// <summary>
        /// Checks whether the object passes the provided constraints
        /// </summary>
        /// <param name="session">the current session</param>
        /// <param name="cls">the class for the data being processed</param>
        /// <param name="constraints">the constraints to evaulate whether or not the object passes</param>
        /// <returns>True if the object passes</returns>
        public bool PassesConstraints(ISession session, IClass cls, ICoreObjectList<IFilterConstraint> constraints)
        {
            // the 'real' attributes are known by their IDs and then can be used against constraints since mixed symbols are handled
            long objectIDForFilter = 0;
            // The ID column is needed only when a constraint addresses "1"; otherwise the
            // in-memory object gets ID 0 and no ID resolution happens.
            if (constraints.Any(o => o.DataAddress == "1"))
            {
                // Forcing resolution here may call GetOrCreateExternalObjectBaseID for
                // composite-key classes, so filtering can create base IDs as a side effect.
                objectIDForFilter = Convert.ToInt64(GetColumns(session, cls, true)["_1"]);
            }

            // Null values are included so constraints can test attributes that are empty.
            var obj = _objectServicePrivate.CreateInMemoryObject(session, cls.ID, objectIDForFilter, GetAttributeValues(session, true));
            var macroStringManager = _macroStringManagerFactory.CreateMacroStringManager(obj);
            var constraintWrapper = new CoreObjectListWrapper<ITruthTableConstraint, IFilterConstraint>(constraints);
            return AdvancedTruthTableEvaulator.EvaluateConstraintsForObject(session, obj, System.Linq.Enumerable.ToList(constraintWrapper), macroStringManager) == TruthTableResult.Pass;
        }

        private void setIdentifiers(ISession session, IClass cls, Dictionary<string, object> columns, bool resolveIdForCompositeKey)
        {
            long id = 0;
            if (cls.HasCompositeKey)
            {
                // The key is built only when every component alias is present; if any is missing,
                // no "_compositeKey" column is written and the ID stays 0.
                if (!cls.CompositeKeyComponents.Any(o => !columns.ContainsKey(o.Alias)))
                {
                    string compositeKeyColumn = _compositeKeyService.CreateCompositeKeyMash(cls, columns);
                    columns["_compositeKey"] = compositeKeyColumn;

                    if (resolveIdForCompositeKey)
                    {
                        id = _compositeKeyService.GetOrCreateExternalObjectBaseID(session, cls, compositeKeyColumn);
                    }
                }
            }
            else
            {
                var uniqueIndexAttribute = cls.UniqueIndexAttribute;
                if (uniqueIndexAttribute != null && columns.ContainsKey(uniqueIndexAttribute.Alias))
                {
                    // A unique index value that parses as a long is negated, so 42 becomes -42; a
                    // non-numeric or null value leaves the ID at 0.
                    if (long.TryParse(columns[uniqueIndexAttribute.Alias]?.ToString(), out id))
                    {
                        id = 0L - id;
                    }
                }
            }

            // external link items do not set these correctly
            columns["_1"] = id;
            columns["_objectID"] = id;
            columns["_deleteID"] = id;
        }

        /// <summary>
        /// Sets an attribute value for child
        /// </summary>
        /// <param name="attributeID">The attribute to set</param>
        /// <param name="value">The value to set</param>
        /// <param name="overrideIfAlreadySet">True to override, false to not</param>
        /// <returns>True if the value was set, false otherwise</returns>
        public bool SetTemporaryAttributeValue(long attributeID, object value, bool overrideIfAlreadySet)
        {
            bool setSomething = false;
            // With override on, the value is always written, even if it is unchanged, and true is
            // returned.
            if (overrideIfAlreadySet)
            {
                setSomething = true;
                _attributeIDToValue[attributeID] = value;
            }
            else if (!_attributeIDToValue.ContainsKey(attributeID))
            {
                setSomething = true;
                _attributeIDToValue[attributeID] = value;
            }
            return setSomething;
        }

        /// <summary>
        /// Sets a temporary attribute value
        /// </summary>
        /// <param name="attributesToSet">the key value pairs with the attribute ids to attribute values</param>
        /// <param name="overrideIfAlreadySet">True to override if already set</param>
        /// <returns>true if a value was set</returns>
        public bool SetTemporaryAttributeValue(IReadOnlyDictionary<long, object> attributesToSet, bool overrideIfAlreadySet)
        {
            bool setSomething = false;
            foreach (var attIDToVal in attributesToSet)
            {
                // The call comes before || so every pair is applied; putting setSomething first
                // would short-circuit after the first success.
                setSomething = SetTemporaryAttributeValue(attIDToVal.Key, attIDToVal.Value, overrideIfAlreadySet) || setSomething;
            }
            return setSomething;
        }

        /// <summary>
        /// Sets a temporary attribute value by merging the attributes/values from another PostProcessedXmlObject into this one.
        /// </summary>
        /// <param name="objectToMerge">The object containing the attributes/values to merge</param>
        /// <param name="overrideIfAlreadySet">True if attribute values should be overwritten</param>
        /// <returns>True if a value was set</returns>
        public bool SetTemporaryAttributeValue(IPostProcessedXmlObject objectToMerge, bool overrideIfAlreadySet)
        {
            return SetTemporaryAttributeValue(objectToMerge.AttributeIDToValue, overrideIfAlreadySet);
        }
        #endregion

        #region !!! Shared Logging Handling !!!
        private void LogIfSupposedTo(string messageToLog)
        {
            // Messages are written at level 1 only when a helper was supplied; a null helper drops
            // them silently.
            _loggingHelper?.WriteToLog(
                1,
                () => messageToLog);
        }
        #endregion
    }
}
