/*
 * Component property used during V3 conversion, wrapping a factory-made IComponentProp around a
 * new rmcomponentprop. The constructor sets the property type and puts the value in one of three
 * places chosen by the import type: the string Value, a new RmDescription from the description
 * service, or an HTML resource. StructComp.SetProperty keeps the property only if that chosen
 * place is non-empty, and then links it back through Component. All other members forward to the
 * wrapped property.
 */
using FenteLor;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Solutions;
using System;

namespace Meldanix.WorkView.Core.Doctor.ViewUpdater.ConversionToV3
{
    /// <summary>
    /// Intermediary platform for intermediary solution
    /// </summary>
    internal class StructCompProp : IComponentProp, IDataObjectContainer<rmcomponentprop>, ICoreObjectIndexedById
    {
        internal enum ComponentPropertyImportObjectType
        {
            String,
            Description,
            Resource,
        }

        public StructCompProp(string dataSourceName, ComponentProperty property, object value, IHelperObjectFactory helperObjectFactory, IDescriptionServicePrivate descriptionServicePrivate, ComponentPropertyImportObjectType type = ComponentPropertyImportObjectType.String, string componentPropertyImportObjectName = null)
        {
            _wrappedItem = helperObjectFactory.CreateComponentProp(dataSourceName, new rmcomponentprop());
            _wrappedItem.ComponentPropertyType = property;

            // String uses Convert.ToString, which turns a null value into an empty string;
            // Description and Resource call value.ToString(), which needs a non-null value.
            // StructComp's Version 1 becomes the Value "1".
            switch (type)
            {
                case ComponentPropertyImportObjectType.String:
                    _wrappedItem.Value = Convert.ToString(value);
                    break;
                case ComponentPropertyImportObjectType.Description:
                    Description = descriptionServicePrivate.CreateInstance(dataSourceName, DescriptionType.RmDescription, value.ToString());
                    break;
                case ComponentPropertyImportObjectType.Resource:
                    Resource = new ResourceProperties(dataSourceName);
                    // The name comes from componentPropertyImportObjectName, which is null when
                    // the caller omits it.
                    Resource.Name = componentPropertyImportObjectName;
                    Resource.ContentType = "text/html";
                    Resource.ResourceData = value.ToString();
                    // Flags are built in a long because SetFlag takes one by reference, then cast
                    // back to ResourceOption.
                    long tmpflag = 0;
                    Common.FlagUtility.SetFlag(ref tmpflag, ResourceOption.NoBinaryTransferImport, true);
                    Common.FlagUtility.SetFlag(ref tmpflag, ResourceOption.ReadWrite, true);
                    Resource.Flags = (ResourceOption)tmpflag;
                    break;
                default:
                    // Only reachable with a value cast from outside the three defined members.
                    throw new Exception("Import Type not supported");
            }
        }

        /// <summary>
        /// Set by StructComp.SetProperty when the property is accepted.
        /// </summary>
        public StructComp Component { get; set; }

        public IDescription Description { get; set; }

        public IMutableResourceProperties Resource { get; set; }

        #region Pass Thru members
        public string DataSourceName { get { return ((IDataObjectContainer<rmcomponentprop>)_wrappedItem).DataSourceName; } }
        public long ComponentID { get { return _wrappedItem.ComponentID; } set { _wrappedItem.ComponentID = value; } }
        public ComponentProperty ComponentPropertyType { get { return _wrappedItem.ComponentPropertyType; } set { _wrappedItem.ComponentPropertyType = value; } }
        public long Flags { get { return _wrappedItem.Flags; } set { _wrappedItem.Flags = value; } }
        public long ID { get { return _wrappedItem.ID; } set { _wrappedItem.ID = value; } }
        public long OperationID { get { return _wrappedItem.OperationID; } set { _wrappedItem.OperationID = value; } }
        public string Value { get { return _wrappedItem.Value; } set { _wrappedItem.Value = value; } }

        public rmcomponentprop GetDataObjectCopy()
        {
            return ((IDataObjectContainer<rmcomponentprop>)_wrappedItem).GetDataObjectCopy();
        }
        #endregion Pass Thru members

        //Pass through member implementation
        readonly IComponentProp _wrappedItem;
    }
}
