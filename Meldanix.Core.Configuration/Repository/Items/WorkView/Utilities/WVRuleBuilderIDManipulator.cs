using Meldanix.WorkView;
using Meldanix.WorkView.RuleBuilder;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView.Utilities
{
    /// <summary>
    /// Represents the type that can manipulate the Workview item IDs that are embedded
    /// within rule builder configurations.
    /// </summary>
    public static class WVRuleBuilderIDManipulator
    {
        /// <summary>
        /// Changes the Workview item IDs referenced.
        /// </summary>
        /// <param name="ruleBuilderConfigString">
        /// A string representing the Rule Builder configuration JSON.
        /// </param>
        /// <param name="IDChangeFunction">
        /// A function that can modify the ID within the rule builder JSON.
        /// </param>
        public static string ChangeWVIDsFromRuleBuilderConfig(
            string ruleBuilderConfigString,
            Func<IDConversionParams, long> IDChangeFunction)
        {
            // The configuration is read as nested dictionaries; every top-level value must be an
            // object holding an "operations" array, or the cast below yields null and the loop
            // throws.
            ExpandoObject obj = JsonConvert.DeserializeObject<ExpandoObject>(ruleBuilderConfigString);
            System.Collections.Generic.IDictionary<string, object> expandoObjectDictionary = obj as System.Collections.Generic.IDictionary<string, object>;
            foreach (string key in expandoObjectDictionary.Keys)
            {
                System.Collections.Generic.IDictionary<string, object> operationsHolder = expandoObjectDictionary[key] as System.Collections.Generic.IDictionary<string, object>;
                //Rule Operations
                foreach (object operationObject in operationsHolder[OPERATIONS] as System.Collections.Generic.IEnumerable<object>)
                {
                    System.Collections.Generic.IDictionary<string, object> operation = operationObject as System.Collections.Generic.IDictionary<string, object>;
                    //Used to find the operation type that belongs to this rule, this contains the attribute id mappings.
                    object operationType = operation[TYPE];
                    object properties = operation[PROPERTIES];
                    System.Collections.Generic.IDictionary<string, object> propertiesAsDictionary = properties as IDictionary<string, object>;
                
                    //Gets the WorkviewMappings (in this case AttributeIDs) from the Operation type name
                    IDictionary<string, object> operationWVMappings = GetWVMappingsForOperationType(operationType as string);
                    ParseOperationWVMappings(operationWVMappings, propertiesAsDictionary, IDChangeFunction);
                }
            }
            // The same object, changed in place, is serialized back, so keys that hold no IDs keep
            // their values.
            return JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// Gets the correct WVMappings for an operation type.
        /// </summary>
        /// <param name="operationType">The name of the operation type.</param>
        private static IDictionary<string, object> GetWVMappingsForOperationType(string operationType)
        {
            // Mappings are cached per type name for the life of the process; the dictionary has no
            // lock, so concurrent first calls for one name can collide.
            IDictionary<string, object> operationWVMappings;
            //Get Operation Type from Map
            if(!_operationType2OperationWVMappings.TryGetValue(operationType, out operationWVMappings))
            {
                //if not found from Map, get its definition and save to map for faster performance in the future
                operationWVMappings = ((IDictionary<string, object>)JsonConvert.DeserializeObject<ExpandoObject>(OperationTypes.GetOperationTypeByName(operationType)))[WORKVIEW_MAPPINGS] as IDictionary<string, object>;
                // Add throws if the name is already present, so each type name is stored once.
                _operationType2OperationWVMappings.Add(operationType, operationWVMappings);
            }
            return operationWVMappings;
        }

        /// <summary>
        /// Parses the rule builder Operation definitions to find ID embedded within the definition, modifying them
        /// based on the provided function.
        /// </summary>
        /// <param name="operationWVMappings">The WV mappings of the operation type.</param>
        /// <param name="propertiesAsDictionary">The properties for an operation.</param>
        /// <param name="IDChangeFunction">
        /// The function that can modify the ID being referred to within the operation.
        /// </param>
        private static void ParseOperationWVMappings(
            IDictionary<string, object> operationWVMappings,
            IDictionary<string, object> propertiesAsDictionary, 
            Func<IDConversionParams, long> IDChangeFunction)
        {
            // Every key in the mapping must exist in the properties, since the indexer throws on a
            // missing key; a null value is skipped.
            foreach (var currWVMappingKey in operationWVMappings.Keys)
            {
                if (propertiesAsDictionary[currWVMappingKey] != null)
                {
                    object operationSpecificWVMappings = propertiesAsDictionary[currWVMappingKey];
                    IDictionary<string, object> currWVMapping = operationWVMappings[currWVMappingKey] as IDictionary<string, object>;

                    // if there are fields with further WV IDs, loop again against this sub mapping
                    if(currWVMapping.TryGetValue(FIELDS, out var fields))
                    {
                        IDictionary<string, object> nestedWVIDMappings = fields as IDictionary<string, object>;
                        IDictionary<string, object> nestedRuleBuilderObjectData = operationSpecificWVMappings as IDictionary<string, object>;
                        ParseOperationWVMappings(nestedWVIDMappings, nestedRuleBuilderObjectData, IDChangeFunction);
                    }
                    if (currWVMapping.TryGetValue(OBJECT_TYPE, out var objectTypeAsObj))
                    {
                        // The JSON reader gives whole numbers as long, so the object type is
                        // unboxed as long before the enum cast.
                        ObjectType wvObjectType = (ObjectType)(long)objectTypeAsObj;

                        //type could be an array
                        if (operationSpecificWVMappings is IEnumerable<object> typeValues)
                        {
                            var newTypeValues = new List<string>();
                            foreach (var typeValue in typeValues)
                            {
                                long oldValue = Convert.ToInt64((string)typeValue);
                                newTypeValues.Add(
                                    IDChangeFunction(
                                        new IDConversionParams(oldValue, wvObjectType)).ToString());
                            }
                            propertiesAsDictionary[currWVMappingKey] = newTypeValues.ToArray();
                        }
                        //or could be a single ID
                        else
                        {
                            // A single ID may be a number or a numeric string; the new value is
                            // always stored as a string.
                            long oldValue = Convert.ToInt64(operationSpecificWVMappings);
                            propertiesAsDictionary[currWVMappingKey] =
                                   IDChangeFunction(
                                       new IDConversionParams(oldValue, wvObjectType)).ToString();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A map of previously retrieved Operation Types based on the name of the operation type
        /// </summary>
        private static readonly Dictionary<string, IDictionary<string, object>> _operationType2OperationWVMappings = new Dictionary<string, IDictionary<string, object>>();
            
        public const string OPERATIONS = "operations";
        public const string TYPE = "type";
        public const string PROPERTIES = "properties";
        public const string WORKVIEW_MAPPINGS = "workviewMappings";
        public const string FIELDS = "fields";
        public const string OBJECT_TYPE = "objectType";
    }
}
