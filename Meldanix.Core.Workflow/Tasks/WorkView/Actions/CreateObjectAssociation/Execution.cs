/*
 * Creates an association object of a configured class and points two of its related attributes at
 * two objects, each taken from the current item or from a property value. Execute checks the
 * configuration, resolves both IDs, creates a bare object with triggers deactivated and fills the
 * two attributes. It then checks that the objects behind any IDs not taken from the current item
 * exist, and saves the object with index, full-text and expression updates. A superuser's
 * effective institution is set around the create and update and removed in a finally block, and
 * the new ID can be saved to a property. Every exception inside Execute's try block becomes an
 * ExecutionResult through HandleExecutionException.
 */
namespace Meldanix.Core.Workflow.Tasks.WorkView.Actions.CreateObjectAssociation;

using System;
using Meldanix.Common;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CreateObjectAssociation;
using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CreateObjectAssociation.Configuration;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Core.Services;
using Meldanix.WorkView.Enumerations;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using IClassProvider = Meldanix.WorkView.Providers.IClassProvider;
using ServiceProvider = Meldanix.Common.Core.ServiceProvider;

/// <summary>
/// Workflow action that creates one association object per run.
/// </summary>
internal class Execution : WorkViewExecutionServiceBase<Configuration, IWorkItem>
{
    private readonly ITaskExecutionUtils _taskExecutionUtils;

    private readonly IClassProvider _classProvider;

    private readonly IObjectService _objectService;

    private readonly IObjectProvider _objectProvider;

    private readonly IInstitutionService _institutionService;

    public Execution(
        ITaskExecutionUtils taskExecutionUtils,
        IAttributeProvider attributeProvider,
        IClassProvider classProvider,
        IObjectService objectService,
        IObjectProvider objectProvider,
        IInstitutionService institutionService)
        : base(taskExecutionUtils, objectProvider, attributeProvider)
    {
        // These dependencies are also handed to the base constructor, which runs before these null
        // checks.
        Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
        Guard.VerifyArgumentNotNull(objectProvider, nameof(objectProvider));
        Guard.VerifyArgumentNotNull(attributeProvider, nameof(attributeProvider));
        Guard.VerifyArgumentNotNull(classProvider, nameof(classProvider));
        Guard.VerifyArgumentNotNull(objectService, nameof(objectService));
        Guard.VerifyArgumentNotNull(objectProvider, nameof(objectProvider));
        Guard.VerifyArgumentNotNull(institutionService, nameof(institutionService));
        this._taskExecutionUtils = taskExecutionUtils;
        this._classProvider = classProvider;
        this._objectService = objectService;
        this._objectProvider = objectProvider;
        this._institutionService = institutionService;
    }

    public override ExecutionResult Execute(Meldanix.ISession sessionIn, IWorkItem itemIn, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
    {
        Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
        Guard.VerifyArgumentNotNull(itemIn, nameof(itemIn));
        Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
        Guard.VerifyArgumentNotNull(args, nameof(args));
        // The cast to Session sits outside the try block, so an ISession of another type is not
        // routed to HandleExecutionException.
        var session = (Session)sessionIn;
        var sessionDiagnostics = this.GetLoggingHelper(session, nameof(CreateObjectAssociation));

        try
        {
            // Stay empty unless the matching source type is PropertyValue.
            string id1PropertyName = string.Empty, id2PropertyName = string.Empty;
            var associationClassID = configuration.ClassID;
            // A ClassID of 0 means no association class was configured.
            if (associationClassID == 0)
            {
                throw new TaskTypeConfigurationException("No class specified - can't create a new association object.");
            }

            // The related attribute settings are strings holding attribute IDs; they are looked up
            // in the value list with a "_" prefix and converted with Convert.ToInt64 when the list
            // has no entry.
            if (StringUtils.IsNullOrEmpty(configuration.FirstRelatedAttribute))
            {
                throw new Exception("No related attribute set for first association");
            }

            var id1Attribute = configuration.FirstRelatedAttribute;
            if (StringUtils.IsNullOrEmpty(configuration.SecondRelatedAttribute))
            {
                throw new Exception("No related attribute set for second association");
            }

            var id2Attribute = configuration.SecondRelatedAttribute;
            // A source type of 0 means none was chosen.
            if (configuration.ID1SourceType == 0)
            {
                throw new Exception("No source type has been set for the first association");
            }

            var id1SourceType = configuration.ID1SourceType;
            if (configuration.ID2SourceType == 0)
            {
                throw new Exception("No source type has been set for the second association");
            }

            var id2SourceType = configuration.ID2SourceType;
            // Rejects both sources being ItemContext, which would relate both attributes to the
            // current item.
            if (id1SourceType == ObjectSourceType.ItemContext && id1SourceType == id2SourceType)
            {
                throw new Exception("Both associations cannot associate to the current item");
            }

            // A property name is required only when that side reads its ID from a property value.
            if (id1SourceType == ObjectSourceType.PropertyValue)
            {
                if (StringUtils.IsNullOrEmpty(configuration.ID1FromPropertyName))
                {
                    throw new Exception("Property Name not specified as the source for the first associated object ID");
                }

                id1PropertyName = configuration.ID1FromPropertyName;
            }

            if (id2SourceType == ObjectSourceType.PropertyValue)
            {
                if (StringUtils.IsNullOrEmpty(configuration.ID2FromPropertyName))
                {
                    throw new Exception("Property Name not specified as the source for the second associated object ID");
                }

                id2PropertyName = configuration.ID2FromPropertyName;
            }

            // The current item's ID is the value used for any ItemContext source.
            var itemContext = args.WorkItem;
            var itemClassID = itemContext.ClassID;
            var associationClass = this._classProvider.FromID(session.DataSourceName, associationClassID);
            if (associationClass == null)
            {
                throw new TaskTypeConfigurationException(
                    $"Invalid Association Class: class with ID {associationClassID} could not be found");
            }

            // Stays 0 for source types other than ItemContext and PropertyValue.
            long id1Value = 0;
            if (id1SourceType == ObjectSourceType.ItemContext)
            {
                id1Value = itemContext.ID;
            }
            else if (id1SourceType == ObjectSourceType.PropertyValue)
            {
                // The property text is resolved through ResolveStringValue and then parsed, so a
                // resolved value of "1234" gives 1234, while non-numeric text makes
                // Convert.ToInt64 throw a FormatException, which the outer catch handles.
                var propertyBag = this._taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, itemIn, args);
                var propertyValue = string.Empty;

                if (!propertyBag.TryGetValue(id1PropertyName, out propertyValue))
                {
                    ThrowPropertyNotFoundError(id1PropertyName);
                }
                else
                {
                    // IWorkViewUtility is fetched from the service provider at call time rather
                    // than injected.
                    var workViewUtility = ServiceProvider.GetRequiredService<IWorkViewUtility>();
                    propertyValue = workViewUtility.ResolveStringValue(session, propertyValue);
                    id1Value = Convert.ToInt64(propertyValue);
                }
            }

            // Resolved the same way as the first ID, from the second source type and property
            // name.
            long id2Value = 0;
            if (id2SourceType == ObjectSourceType.ItemContext)
            {
                id2Value = itemContext.ID;
            }
            else if (id2SourceType == ObjectSourceType.PropertyValue)
            {
                var propertyBag = this._taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, itemIn, args);
                var propertyValue = "";

                if (!propertyBag.TryGetValue(id2PropertyName, out propertyValue))
                {
                    ThrowPropertyNotFoundError(id2PropertyName);
                }
                else
                {
                    var workViewUtility = ServiceProvider.GetRequiredService<IWorkViewUtility>();
                    propertyValue = workViewUtility.ResolveStringValue(session, propertyValue);
                    id2Value = Convert.ToInt64(propertyValue);
                }
            }

            IObject newAssociationObject = null;

            // Uses TDDEACT since to have a valid object the required attributes
            // need to be loaded BEFORE we can perform the updates in the else
            // statement below.
            long institutionId = this._institutionService.DetermineInstitutionFromItemContextIfSuperuser(session, associationClass, GetWorkviewObject(session, itemContext));
            try
            {
                if (institutionId != -1)
                {
                    this._institutionService.SetEffectiveInstitutionForSuperUser(session, institutionId);
                }

                // Created empty with triggers deactivated, so the object exists with its attribute
                // values before the two IDs are written.
                newAssociationObject = this._objectService
                                           .CreateObject(session, associationClass, new AttributeValueList(), StoreObjectOptions.TriggersDeactivated)
                                           .GetObject(session);
                newAssociationObject.OriginatesFromWorkflow = true;

                // now build fields and save it
                var avList = newAssociationObject.AttributeValues.Clone();

                // Values are found by "_" plus the configured attribute ID; for example, attribute
                // "57" is looked up as "_57".
                var avValue = avList.FindBy("_" + id1Attribute);
                if (avValue == null)
                {
                    // Since it's a null value, try to see if the attribute exists for the class
                    var attr1 = associationClass.Attributes.Find(Convert.ToInt64(id1Attribute));
                    // Throws when the association class has no attribute with that numeric ID.
                    Meldanix.Types.Guard.VerifyArgumentNotNull(attr1, $@"Attribute ""{id1Attribute}"" not found for class ""{associationClass.Name}""");

                    // A new value holding the first ID is added when the cloned list has none for
                    // this attribute.
                    avValue = AttributeValue.CreateAttributeValue(session, attr1, id1Value);
                    avList.Add(avValue);
                }
                else
                {
                    avValue.Value = id1Value.ToString();
                }

                // An ID taken from the current item is not checked; any other ID must name an
                // existing object of the attribute's related class, or the association is not
                // saved.
                if (id1SourceType != ObjectSourceType.ItemContext)
                {
                    var relatedObject = this._objectProvider.GetObject(session, avValue.Attribute.RelatedClassID, id1Value, GetObjectFlags.DoNotPreserveContext);
                    if (relatedObject == null)
                    {
                        throw new Exception("Cannot create a new association object - first ObjectID does not exist: " + id1Value);
                    }
                }

                // The second attribute gets the same lookup, creation and overwrite steps as the
                // first.
                avValue = avList.FindBy("_" + id2Attribute);
                if (avValue == null)
                {
                    // Since it's a null value, try to see if the attribute exists for the class
                    var attr2 = associationClass.Attributes.Find(Convert.ToInt64(id2Attribute));
                    Meldanix.Types.Guard.VerifyArgumentNotNull(attr2, $@"Attribute ""{id2Attribute}"" not found for class ""{associationClass.Name}""");

                    avValue = AttributeValue.CreateAttributeValue(session, attr2, id2Value);
                    avList.Add(avValue);
                }
                else
                {
                    avValue.Value = id2Value.ToString();
                }

                // Same existence check as for the first ID, using the second attribute's related
                // class.
                if (id2SourceType != ObjectSourceType.ItemContext)
                {
                    var relatedObject = this._objectProvider.GetObject(
                        session,
                        avValue.Attribute.RelatedClassID,
                        id2Value,
                        GetObjectFlags.DoNotPreserveContext);
                    if (relatedObject == null)
                    {
                        throw new Exception("Cannot create a new association object - second ObjectID does not exist: " + id2Value);
                    }
                }

                // Unlike CreateNewObject there is no inactive option; the association is always
                // saved with index, full-text and expression updates.
                var updateResult = this._objectService.UpdateObject(
                    session,
                    newAssociationObject.Class,
                    newAssociationObject,
                    avList,
                    StoreObjectOptions.UpdateIndex | StoreObjectOptions.UpdateFullTextSearch
                                                   | StoreObjectOptions.CalculateExpressions);
                if (updateResult.Code != UpdateObjectReturnCode.Success)
                {
                    throw new ApplicationException(updateResult.ErrorMessage);
                }
            }
            finally
            {
                // Removes the override whether the create and update succeeded or threw.
                if (institutionId != -1)
                {
                    this._institutionService.RemoveEffectiveInstitutionForSuperUser(session);
                }
            }

            // Save the object id to a property
            if (StringUtils.IsNotNullOrEmpty(configuration.SaveObjectIDToPropertyName))
            {
                // Reached only after a successful update; the new association's ID is written to
                // the configured property bag.
                var propToSaveOID = configuration.SaveObjectIDToPropertyName;
                this._taskExecutionUtils
                    .PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, itemIn, args)
                    .Set(propToSaveOID, newAssociationObject.ID);
            }

            // No display step exists here; the result comes from
            // GetDefaultExecutionResultForAction.
            return GetDefaultExecutionResultForAction(args);
        }
        catch (Exception ex)
        {
            // Validation errors, parse failures, missing related objects and failed updates all
            // end up here.
            return HandleExecutionException(
                "CreateObjectAssociation execution failed",
                queue,
                args,
                ex,
                sessionDiagnostics);
        }
    }
}
