/*
 * Builds a link target from its parameters and writes its child output wrapped in an anchor with
 * that target. The first parameter picks the kind (object by default, filter, lifecycle or
 * document), and the remaining parameters, resolved against the source object where needed, choose
 * the target; the URIs come from the processor's LegacyWorkView. Most failed lookups leave the
 * target empty or zero instead of throwing, while an unknown kind or a report-dynamic filter
 * throws. generateConstraintToParentObject supplies the filter case with a constraint tying the
 * filter to the current object.
 */
using System;
using Meldanix;
using Meldanix.Types;
using Meldanix.Unity;
using Meldanix.WorkView;

using Meldanix.Common.Core;
using Meldanix.WorkView.CoreAbstractions;
using Meldanix.Workflow;
using Meldanix.Workflow.Providers;

namespace Meldanix.WorkView.Core.ReportProcessor
{
	/// <summary>
	/// UPopBlock wraps its contents in a link that opens an object, a filter,
	/// a life cycle or a document.
	/// </summary>
	internal class UPopBlock : TemplateBlock
	{
		internal UPopBlock( TemplateBlock parent, string macro, string blockParameters )
			: base( parent, MacroType.UPop, blockParameters )
		{
			parseForParameters( macro );
		}

		protected internal override void Execute( object sourceObject )
		{
			string uRI = "";

			// No parameters means object; the kind is compared in lower case.
			string subAction = ( ValueParts == null || ValueParts.Length == 0 ) ? "object" : ValueParts[ 0 ].ToLower();
			long valueLength = ( ValueParts == null ) ? 0 : ValueParts.Length;

			switch ( subAction )
			{
				case "object":
					IObject theObject = sourceObject as IObject;
					// A view row is turned into its object, skipping data security, so the link
					// uses the underlying object's class and ID.
					if ( sourceObject is IViewData )
						theObject = ( sourceObject as IViewData ).GetObject( GetObjectFlags.SkipDataSecurity );
					// Counts above four match no case and leave the link empty.
					switch ( valueLength )
					{
						// With no further parameters the link opens the source object itself.
						case 0:
						case 1:
							uRI = _rptProcessor.LegacyWorkView.Automation_OpenWorkviewObjectByIdAction_GetUri( theObject.ClassID, theObject.ID );
							break;
						// WorkView [dotted_attribute_address]
						case 2:
							long targetClassId = 0;
							string pageActionArgument = "";

							// get attribute
							targetClassId = this._rptProcessor.ProviderAccess.DottedAddressProvider.CreateDottedAddress ( this.Session, theObject.Class, ValueParts[ 1 ] ).GetLastAttribute ( false ).RelatedClassID;
							if ( targetClassId == 0 )
								break;

							pageActionArgument = resolveValue( sourceObject, "@" + ValueParts[ 1 ] );
							if ( !StringUtils.IsNotNullOrEmpty( pageActionArgument ) )
								break;

							uRI = _rptProcessor.LegacyWorkView.Automation_OpenWorkviewObjectByIdAction_GetUri( targetClassId, Convert.ToInt64( pageActionArgument ) );
							break;
						// UniFlow Object[ ClassName, ID ]
						case 3:
							// A class name plus an ID expression; a class not found or an empty ID
							// leaves the link empty, and a non-numeric ID throws in
							// Convert.ToInt64.
							IClass targetClass =
								_rptProcessor.ProviderAccess.ClassProvider.GetClasses( this.Session ).Find( ValueParts[ 1 ] );
							if ( targetClass == null )
								break;

							string objectID = resolveValue( sourceObject, ValueParts[ 2 ] );
							if ( !StringUtils.IsNotNullOrEmpty( objectID ) )
								break;

							uRI = _rptProcessor.LegacyWorkView.Automation_OpenWorkviewObjectByIdAction_GetUri( targetClass.ID, Convert.ToInt64( objectID ) );
							break;
						// UniFlow Object[ ClassName, AttributeName, Value ]
						case 4:
							// The class and the attribute must both exist; the third value is
							// resolved and passed as the attribute value to match.
							IClass targetClassByAttribute =
								_rptProcessor.ProviderAccess.ClassProvider.GetClasses( this.Session ).Find( ValueParts[ 1 ] );
							if ( targetClassByAttribute == null || targetClassByAttribute.Attributes.Find( ValueParts[ 2 ] ) == null )
								break;

							string targetObjectAttribute = resolveValue( sourceObject, ValueParts[ 3 ] );

							uRI = _rptProcessor.LegacyWorkView.Automation_OpenWorkviewObjectByAttributeAction_GetUri( targetClassByAttribute.ID, ValueParts[2], targetObjectAttribute );
							break;
					}
					break;
				case "filter":
					// A missing filter name becomes Not Specified, which is then looked up like
					// any other name.
					string filterUPopNum = ValueParts.Length < 2 ? "Not Specified" : ValueParts[ 1 ];
					if ( _rptProcessor.DynamicQueryExists( filterUPopNum ) )
						throw new NotImplementedException( "Upop filters cannot reference report-dynamic filters: " + filterUPopNum );

					// anchor the filter off the current object
					// If attribute name is of native type and the native type
					// is the same class we are currently reporting on we will
					// need to pass paraemeters, most commonly AsOf_MVU_x and ObjectID
					// for attributes like ApplicationAttributes, Subordinates, etc
					IObject theObject2 = sourceObject as IObject;
					if ( sourceObject is IViewData )
						theObject2 = ( sourceObject as IViewData ).GetObject( GetObjectFlags.SkipDataSecurity );

					// A parent constraint is added unless testAndRemove returns true for the '~'
					// marker.
					bool useParentConstraint = !testAndRemove( ref filterUPopNum, '~' );

					IFilter filter = GetFilter( filterUPopNum );

                    string overrideParameters = null;

                    if ( useParentConstraint )
                    {
                        overrideParameters = generateConstraintToParentObject(filter, theObject2); 
                    }

                    // look for override parameters, append if found
                    if (ValueParts.Length >= 3)
                    {                        
                        // A third parameter is appended after a ';', so Owner_=_and__42 and X give
                        // Owner_=_and__42;X.
                        if (overrideParameters == null)
                        { 
                            overrideParameters = ValueParts[2]; 
                        }
                        else
                        { 
                            overrideParameters = overrideParameters + ";" + ValueParts[2]; 
                        }
                    }

                    // build uri
                    uRI = _rptProcessor.LegacyWorkView.Automation_OpenWorkviewFilterAction_GetUri ( filter.ID, overrideParameters );
					break;
				case "lifecycle":
					long lifeCycleID = 0;
					long queueID = 0;
					// An unknown lifecycle or queue leaves its ID at 0, and the queue is looked up
					// only when a third parameter is given.
					ILifeCycle targetLifeCycle = ServiceProvider.GetRequiredService<ILifeCycleProvider> ()
						.GetLifeCycles ( this.Session ).Find ( ValueParts[ 1 ] );
					if ( targetLifeCycle != null )
					{
						lifeCycleID = targetLifeCycle.ID;
						if ( ValueParts.Length > 2 )
						{
							IQueue targetQueue = targetLifeCycle.GetQueues ( Session ).Find( ValueParts[ 2 ] );
							if ( targetQueue != null )
								queueID = targetQueue.ID;
						}
					}
					uRI = _rptProcessor.LegacyWorkView.Automation_OpenWorkflowLifecycleAction_GetUri ( lifeCycleID, queueID );
					break;
				case "document":
					long docID = 0;
					// A missing or empty document value leaves the ID at 0; a non-numeric one
					// throws.
					if ( ValueParts.Length > 1 )
					{
						string docValue = resolveValue( sourceObject, ValueParts[ 1 ] );
						if ( StringUtils.IsNotNullOrEmpty( docValue ) )
							docID = Convert.ToInt64( docValue );
					}
					uRI = _rptProcessor.LegacyWorkView.Automation_ShowDocumentAction_GetUri ( docID );
					break;
				default:
					throw new NotImplementedException( "Upop sub action not supported: " + subAction );

			}
			// The anchor is written even when the target stayed empty.
			sbCurrent.AppendFormat( "<a href=\"{0}\">", uRI );
			executeComponents( sourceObject );
			sbCurrent.AppendFormat( "</a>" );
			return;
		}

        /// <summary>
        /// Returns a constraint for the first native attribute of the filter's class whose related
        /// class is the object's class or is extended by it, formatted as name_=_and__ID, so
        /// attribute Parent and ID 42 give Parent_=_and__42; with no match it returns an empty
        /// string.
        /// </summary>
        public string generateConstraintToParentObject(IFilter filter, IObject sourceObject)
        {
            long objectClassID = sourceObject.ClassID;

            foreach (IAttribute attribute in filter.Class.Attributes)
            {
                if (attribute.Type == AttributeType.Native) //native attribute
                {
                    var match = false;

                    // exact same class
                    if (attribute.RelatedClassID == objectClassID)
                    {
                        match = true;
                    }
                    // derived class
                    else if (_rptProcessor.ProviderAccess.ClassProvider.FromID(this.Session.DataSourceName, attribute.RelatedClassID).IsExtendedBy.Find(objectClassID) != null)
                    {
                        match = true;
                    }

                    if (match)
                    {
                        // construct address
                        return string.Format("{0}_=_and__{1}", attribute.Name, sourceObject.ID);
                    }
                }
            }
            return "";
        }
	}
}
