/*
 * Finds workflow field components that are active and of the Attribute component type and take
 * their value from an attribute, where the selectable value list no longer matches that
 * attribute's data id. It reports or repairs each one. RunAsync reads the components, resolves
 * each referenced attribute through a per-run map, and passes mismatches to PerformUpdates.
 * PerformUpdates rewrites or deletes the component's two value-datasource properties only in
 * SaveChanges mode; otherwise it only logs. All findings go under one log item that is added to
 * the log first, and an attribute id that cannot be resolved is logged as an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core.WorkView;
using Meldanix.Data;
using FenteLor;
using Meldanix.WorkView;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Doctor.Maintenance
{
    internal class FieldsCheckForMismatchedDatasetValueDatasource : WorkViewDoctorTestBase, IWorkViewDoctorTest
    {
        private readonly ISession _session;
        private readonly IAttributeProvider _attributeProvider;
        private readonly IComponentDataAccess _componentDataAccess;
        private readonly IHelperObjectFactory _helperObjectFactory;

        public FieldsCheckForMismatchedDatasetValueDatasource(
            ISession session,
            ICoreAbsStrings coreAbsStrings,
            IAttributeProvider attributeProvider,
            IComponentDataAccess componentDataAccess,
            IHelperObjectFactory helperObjectFactory
        )
            : base(coreAbsStrings)
        {
            _session = session;
            _attributeProvider = attributeProvider;
            _componentDataAccess = componentDataAccess;
            _helperObjectFactory = helperObjectFactory;
        }

        public async Task RunAsync(IProgress<WVDoctorProgressInfo> progress, WVResultsLog log, WorkViewDoctorMode mode,
            CancellationToken cancellation)
        {
            var messageLogItem = new WVResultsLogItem(Strings.GetString("STR_WV_FIELD_COMP_DATASET_SOURCES"));
            // The item is added before it has children. Children appended in the loop, and the
            // text change at the end, act on this same object.
            log.Items.Add(messageLogItem);
            IEnumerable<IV3Component> components =
                _componentDataAccess.GetActiveComponentsByTypeList(_session.DataSourceName, new[] {ComponentType.Attribute}, false);
            // The map also stores null results, so an attribute id shared by many components is
            // fetched once and a missing id is not looked up again. Each component that refers to
            // a missing id still gets its own error entry.
            IDictionary<long, IAttribute> idToAttributeMap = new Dictionary<long, IAttribute>();
            foreach (IV3Component component in components)
            {
                // Only components whose field source is Value are checked. Every other source type
                // is skipped before any lookup.
                if (component.GetPropertyValueAsLong(ComponentProperty.WorkflowFieldSource) !=
                    (int) WorkflowSourceType.Value) continue;
                long attributeId = component.GetPropertyValueAsLong(ComponentProperty.WorkflowFieldDatasourceId);

                if (!idToAttributeMap.TryGetValue(attributeId, out IAttribute attribute))
                {
                    attribute = _attributeProvider.FromID(_session.DataSourceName, attributeId);
                    idToAttributeMap.Add(attributeId, attribute);
                }

                if (attribute != null)
                {
                    // The value list is compared only when the component selects from a value
                    // list. For example, a component value list id of 12 against an attribute
                    // DataID of 15 is a mismatch, and 15 is passed on as the new id.
                    if (component.GetPropertyValueAsLong(ComponentProperty.WorkflowFieldValueDatasourceType) ==
                        (long) WorkflowItemType.SelectFromValueList)
                    {
                        long valueListId = component.GetPropertyValueAsLong(ComponentProperty.WorkflowFieldValueDatasourceId);
                        long attributeValueListId = attribute.DataID;
                        if (valueListId != attributeValueListId)
                            PerformUpdates(component, _componentDataAccess, attributeValueListId, mode, messageLogItem);
                    }
                }
                else
                {
                    messageLogItem.Children.Add(new WVResultsLogItem(
                        Strings.GetString("STR_WV_ATTR_FOR_COMP_NOT_FOUND", attributeId, component.ID),
                        WVLogIconType.Error));
                }
            }

            // When no child was logged, the header text is replaced by the none-found message
            // instead of leaving an empty section.
            if (messageLogItem.Children.Count == 0)
            {
                messageLogItem.Text = Strings.GetString("STR_WV_NO_FIELD_COMP_DATASET_SOURCES");
            }
        }

        /// <summary>
        /// Brings the component's value-datasource type and id properties into line with
        /// newDatasetId. A newDatasetId of 0 deletes both properties where they exist. Any other id
        /// writes the type as SelectFromValueList and the id as newDatasetId, inserting each
        /// property that is absent and updating each one that exists. Outside SaveChanges mode no
        /// data is written and only an analyze entry is logged.
        /// </summary>
        private void PerformUpdates(IV3Component component, IComponentDataAccess componentDataAccess,
            long newDatasetId, WorkViewDoctorMode mode, WVResultsLogItem parentLogItem
        )
        {
            if (mode == WorkViewDoctorMode.SaveChanges)
            {
                var newDatasetIsZero = newDatasetId == 0;
                // FirstOrDefault returns null when the component has no property of that type, and
                // that null is what selects insert over update below.
                var valueListIdProp = component.Properties
                    .FirstOrDefault(o => o.ComponentPropertyType == ComponentProperty.WorkflowFieldValueDatasourceType);
                var datasetIdProp = component.Properties
                    .FirstOrDefault(o => o.ComponentPropertyType == ComponentProperty.WorkflowFieldValueDatasourceId);
                if (newDatasetIsZero)
                {
                    // Each delete is guarded separately, so a component that has only one of the
                    // two properties still loses that one.
                    if(valueListIdProp != null)
                        componentDataAccess.DeleteProperty(_session.DataSourceName, valueListIdProp.ID);
                    if(datasetIdProp != null)
                        componentDataAccess.DeleteProperty(_session.DataSourceName, datasetIdProp.ID);
                }
                else
                {
                    if (valueListIdProp == null)
                    {
                        // A new property row gets one fresh key from GenerateKeysForWorkViewTable
                        // for the rmcomponentprop table. It is tied to the component before a copy
                        // is inserted.
                        valueListIdProp = _helperObjectFactory.CreateComponentProp(_session.DataSourceName, new rmcomponentprop());
                        valueListIdProp.ID = componentDataAccess.GenerateKeysForWorkViewTable(_session.DataSourceName,
                            TableDefinitionManager.GetTableDefinition<rmcomponentprop>().TableName, 1);
                        valueListIdProp.ComponentID = component.ID;
                        valueListIdProp.ComponentPropertyType = ComponentProperty.WorkflowFieldValueDatasourceType;
                        valueListIdProp.Value = ((long) WorkflowItemType.SelectFromValueList).ToString();
                        componentDataAccess.Insert(_session.DataSourceName, valueListIdProp.GetDataObjectCopy());
                    }
                    else
                    {
                        // The type is rewritten even when the property already exists, so after
                        // this call it always reads SelectFromValueList.
                        valueListIdProp.Value = ((long) WorkflowItemType.SelectFromValueList).ToString();
                        componentDataAccess.Update(_session.DataSourceName, valueListIdProp.GetDataObjectCopy());
                    }

                    if (datasetIdProp == null)
                    {
                        datasetIdProp = _helperObjectFactory.CreateComponentProp(_session.DataSourceName, new rmcomponentprop());
                        datasetIdProp.ID = componentDataAccess.GenerateKeysForWorkViewTable(_session.DataSourceName,
                            TableDefinitionManager.GetTableDefinition<rmcomponentprop>().TableName, 1);
                        datasetIdProp.ComponentID = component.ID;
                        datasetIdProp.ComponentPropertyType = ComponentProperty.WorkflowFieldValueDatasourceId;
                        // The id is stored as text; for example, newDatasetId 15 is saved as "15".
                        datasetIdProp.Value = newDatasetId.ToString();
                        componentDataAccess.Insert(_session.DataSourceName, datasetIdProp.GetDataObjectCopy());
                    }
                    else
                    {
                        datasetIdProp.Value = newDatasetId.ToString();
                        componentDataAccess.Update(_session.DataSourceName, datasetIdProp.GetDataObjectCopy());
                    }
                }
                // The perform entry is logged for both the delete path and the upsert path.
                parentLogItem.Children.Add(
                    new WVResultsLogItem(Strings.GetString("STR_WV_COMPONENT_FIELD_DATASET_SOURCE_PERFORM",
                        component.ID), WVLogIconType.Information));
            }
            else
            {
                parentLogItem.Children.Add(new WVResultsLogItem(
                    Strings.GetString("STR_WV_COMPONENT_FIELD_DATASET_SOURCE_ANALYZE", component.ID),
                    WVLogIconType.Information));
            }
        }
    }
}
