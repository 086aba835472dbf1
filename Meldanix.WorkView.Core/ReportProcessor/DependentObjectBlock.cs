/*
 * Runs its child components once for each object related to the current WorkView object. The block
 * detail names the class to search and, after a comma, an optional relationship attribute.
 * GetObjectsRelatedTo turns these into a class and an attribute through the report processor's
 * providers. It then asks the object provider for the objects related to the context object's ID.
 */
namespace Meldanix.WorkView.Core.ReportProcessor {
	using System;

	using Meldanix;

	/// <summary>Runtime implementation for component execution with multiple objects for metadata.</summary>
	class DependentObjectBlock : TemplateBlock {

		internal DependentObjectBlock(TemplateBlock parent, string blockParameters)
			: base(parent, MacroType.DependentObjects, blockParameters) {
			this.MaintainsDataCount = true;
		}

		protected internal override void Execute(object _sourceObject) {

			IObject wvObj = _sourceObject as IObject;
			
			ICoreObjectList<IObject> objectList;
			string dependentObjects = _blockDetail;

			String relObjSpec = null; // default handling
			String secondArg = null; // default handling
			// Splits at the first comma only: "Invoice,Customer" gives class "Invoice" and
			// attribute "Customer". With no comma, or a comma at position 0, the whole text is the
			// class spec.
			int commaPos = dependentObjects.IndexOf(',');
			if (commaPos > 0) {
				relObjSpec = dependentObjects.Substring(0, commaPos);
				secondArg = dependentObjects.Substring(commaPos + 1);
			} else {
				relObjSpec = dependentObjects;
			}


			objectList = GetObjectsRelatedTo(wvObj, relObjSpec, secondArg);

			foreach (Meldanix.WorkView.Core.Object obj in objectList) {
				executeComponents(obj);
			}
		}

		//provide access to the WorkView object related in the current context
		private ICoreObjectList<IObject> GetObjectsRelatedTo(IObject wvObject, String classToSearchForObjectsInAsNameOrId, String relationshipAttributeNameOrId) {
			IClass cls = null;
			IAttribute attribute = null;
			long id = 0;

			// A numeric class spec is an ID, and the attribute may then be an ID or a name looked
			// up in that class. A named class with a numeric attribute takes its class from the
			// attribute and ignores the name. Otherwise the class is found by name in the
			// application of the context object's class.
			if (long.TryParse(classToSearchForObjectsInAsNameOrId, out id)) {
				cls = this._rptProcessor.ProviderAccess.ClassProvider.FromID(Session.DataSourceName, id);
				if (!String.IsNullOrEmpty(relationshipAttributeNameOrId)) {
					long id2;
					if (long.TryParse(relationshipAttributeNameOrId, out id2)) {
						attribute = _rptProcessor.ProviderAccess.AttributeProvider.FromID(Session.DataSourceName, id2);
					} else {
						String relationshipAttributeName = relationshipAttributeNameOrId;
						if ( cls != null ) {
							attribute = cls.Attributes.Find(relationshipAttributeName);
						}
					}
				}
			} else {
				String className = classToSearchForObjectsInAsNameOrId;
				if (!String.IsNullOrEmpty(relationshipAttributeNameOrId) && long.TryParse(relationshipAttributeNameOrId, out id)) {
					attribute = this._rptProcessor.ProviderAccess.AttributeProvider.FromID(Session.DataSourceName, id);
					cls = attribute.Class;
				} else {
					String relationshipAttributeName = relationshipAttributeNameOrId;
					cls = _rptProcessor.DataObjectHelper.WorkViewContext.GetApplication(Session, wvObject.Class, true).Classes.Find(className);
					if (cls != null && !String.IsNullOrEmpty(relationshipAttributeName)) {
						attribute = cls.Attributes.Find(relationshipAttributeName);
					}
				}
			}

			if (cls == null)
				throw new System.Exception("DependentObject: Specified class not found: \"" + classToSearchForObjectsInAsNameOrId + "\"");

            //if the attribute is null we search for the parent by searching the related id tables raw
            if ( attribute == null ) {
                foreach ( IAttribute i in cls.Attributes ) {
                    if ( i.RelatedClassID == wvObject.ClassID ) {
                        attribute = i;//select the attribute that has a related class id the same as the classid of the parameter object
                        break;
                    }
                }
            }

            return this._rptProcessor.ProviderAccess.ObjectProvider.GetRelatedObjects(this.Session, cls, attribute, wvObject.ID);
		}
	}
}
