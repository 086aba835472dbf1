using System;
using System.Linq;
using Meldanix.Common;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data;
using FenteLor;
using Meldanix.WorkView;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView.WVDataBaseValidation
{
    /// <summary>
    /// Validation for locking the application when an item is locked
    /// </summary>
    public class ApplicationLockValidation
    {
        #region locking validations

        /// <summary>
        /// Helper method to validation the application when an filter is locked
        /// </summary>
        /// <param name="dataAccess">The data access.</param>
        /// <param name="filterId">The id of the filter being validated.</param>
        /// <returns>A command validation error if the application is in use or null if it is not</returns>
        internal static CommandValidationError ValidateFilter(IWVRepositoryDataAccess dataAccess, long filterId)
        {
            // Filter and constraint-set checks resolve to their class and then use the class
            // check.
            var filter = dataAccess.GetWVConfigurationObjectByID<rmfilter>(rmfilter.Columns.FILTERID, filterId);
            if (filter != null)
            {
                // First throws if the row has no CLASSID column; a null or non-numeric value skips
                // the check.
                var classIDColumnValue = filter.ColumnValues.First(x => x.ColumnName == rmfilter.Columns.CLASSID).Value;

                long classId = 0;
                if ((classIDColumnValue != null) && long.TryParse(classIDColumnValue.ToString(), out classId))
                {
                    return ValidateClass(dataAccess, classId);
                }
            }
            return null;
        }

        /// <summary>
        /// Helper method to validation the application when an constraint set is locked
        /// </summary>
        /// <param name="dataAccess">The data access.</param>
        /// <param name="constraintSetId">The id of the constraint set.</param>
        /// <returns>A command validation error if the application is in use or null if it is not</returns>
        internal static CommandValidationError ValidateConstraintSet(IWVRepositoryDataAccess dataAccess, long constraintSetId)
        {
            var set = dataAccess.GetWVConfigurationObjectByID<rmconstraintset>(rmconstraintset.Columns.CONSTRAINTSETID, constraintSetId);
            if (set != null)
            {
                var classIDColumnValue = set.ColumnValues.First(x => x.ColumnName == rmconstraintset.Columns.CLASSID).Value;
                long classId = 0;
                if ((classIDColumnValue != null) &&
                    long.TryParse(classIDColumnValue.ToString(), out classId))
                {
                    return ValidateClass(dataAccess, classId);
                }
            }
            return null;

        }

        /// <summary>
        /// Helper method to validation the application when an attribute is locked
        /// </summary>
        /// <param name="dataAccess">The data access.</param>
        /// <param name="attributeId">The id of the attribute being handlded.</param>
        /// <returns>A command validation error if the application is in use or null if it is not</returns>
        internal static CommandValidationError ValidateAttribute(IWVRepositoryDataAccess dataAccess, long attributeId)
        {
            var attr = dataAccess.GetWVConfigurationObjectByID<rmattribute>(rmattribute.Columns.ATTRIBUTEID, attributeId);
            if (attr != null)
            {
                // An attribute can belong to several classes; the first class tied to a protected
                // application decides the result.
                var classAttrList = dataAccess.GetWVConfigurationObjects<rmclassattributes>(rmclassattributes.Columns.ATTRIBUTEID, attributeId);

                if (classAttrList != null)
                {
                    foreach (var classAttr in classAttrList)
                    {
                        long classID = classAttr.classid;
                        var attributeValidation = ValidateClass(dataAccess, classID);
                        if (attributeValidation != null)
                        {
                            return attributeValidation;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Helper method to validation the application when an class is locked
        /// </summary>
        /// <param name="dataAccess">The data access.</param>
        /// <param name="classId">The id of the class being handlded.</param>
        /// <returns>A command validation error if the application is in use or null if it is not</returns>
        internal static CommandValidationError ValidateClass(IWVRepositoryDataAccess dataAccess, long classId)
        {
            // A class ID that does not resolve gives null, which the overload below treats as no
            // error.
            var cls = dataAccess.GetWVConfigurationObjectByID<rmclass>(rmclass.Columns.CLASSID, classId);
            return ValidateClass(dataAccess, cls);
        }

        /// <summary>
        /// Helper method to validation the application when an class is locked
        /// </summary>
        /// <param name="dataAccess">The data access.</param>
        /// <param name="cls">The class object being handled.</param>
        /// <returns>A command validation error if the application is in use or null if it is not</returns>
        internal static CommandValidationError ValidateClass(IWVRepositoryDataAccess dataAccess, rmclass cls)
        {
            if (cls != null)
            {
                // check configuration tables.
                var classApplicationList = dataAccess.GetWVConfigurationObjects<rmapplicationclasses>(rmapplicationclasses.Columns.CLASSID, cls.classid);
                if (classApplicationList != null)
                {
                    foreach (var classApplication in classApplicationList)
                    {
                        // Rows whose application ID is null or does not parse are skipped, not
                        // treated as protected.
                        var applicationIDColValue = classApplication.ColumnValues.First(x => x.ColumnName == rmapplicationclasses.Columns.RMAPPLICATIONID).Value;
                        long applicationId = 0;
                        if (applicationIDColValue != null &&
                        long.TryParse(applicationIDColValue.ToString(), out applicationId))
                        {
                            var appValidation = ValidateApplication(dataAccess, applicationId);
                            if (appValidation != null)
                            {
                                return appValidation;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Helper method to validation the application when an application is locked
        /// </summary>
        /// <param name="dataAccess">The data access.</param>
        /// <param name="applicationId">The id of the application being handlded.</param>
        /// <returns>A command validation error if the application is in use or null if it is not</returns>
        internal static CommandValidationError ValidateApplication(IWVRepositoryDataAccess dataAccess, long applicationId)
        {
            // Unlike the other lookups, there is no null check here; the application row must
            // exist or this throws.
            var app = dataAccess.GetWVConfigurationObjectByID<rmapplication>(rmapplication.Columns.RMAPPLICATIONID, applicationId);
            var flagsColValue = app.ColumnValues.First(x => x.ColumnName == rmapplication.Columns.FLAGS).Value;
            long flags = 0;
            // A null or non-numeric flags value counts as not protected.
            if ((flagsColValue != null) && (long.TryParse(flagsColValue.ToString(), out flags)))
            {
                // is its a protected application
                if (FlagUtility.IsFlagSet(flags, ApplicationFlags.Protected))
                {
                    // The error names the protected application, not the item the caller was
                    // changing.
                    return new CommandValidationError(new Meldanix.Common.Core.Configuration.ItemID(Meldanix.Common.Core.Repository.RepositoryItemType.Application, long.Parse(applicationId.ToString())), CommandValidationErrorType.WorkViewApplicationLocked);
                }
            }
            return null;
        }

        /// <summary>
        /// Helper method to validation the application when an screen is locked
        /// </summary>
        /// <param name="dataAccess">The data access.</param>
        /// <param name="screenId">The id of the screen.</param>
        /// <returns>A command validation error if the application is in use or null if it is not</returns>
        internal static CommandValidationError ValidateScreen(IWVRepositoryDataAccess dataAccess, long screenId)
        {
            var screen = dataAccess.GetWVConfigurationObjectByID<rmscreen>(rmscreen.Columns.SCREENID, screenId);
            if (screen != null)
            {
                // A screen is checked through its class's applications.
                return ValidateClass(dataAccess, screen.classid);
            }

            return null;
        }

        /// <summary>
        /// Helper method to validation the application when a resource is locked
        /// </summary>
        /// <param name="dataAccess">The data access.</param>
        /// <param name="resourceId">The id of the resource.</param>
        /// <returns>A command validation error if the application is in use or null if it is not</returns>
        internal static CommandValidationError ValidateResource(IWVRepositoryDataAccess dataAccess, long resourceId)
        {
            // A resource is checked through the classes it is linked to.
            var links = dataAccess.GetWVConfigurationObjects<rmresourcexresource>(rmresourcexresource.Columns.RESOURCEID, resourceId);
            if (links != null)
            {
                foreach (var link in links.Where(l => l.parenttype == (long)Meldanix.WorkView.ObjectType.WorkViewClass))
                {
                    var classValidation = ValidateClass(dataAccess, link.parentresourceid);
                    if (classValidation != null)
                    {
                        return classValidation;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Helper method to validation the application when an mobile app is locked
        /// </summary>
        /// <param name="dataAccess">The data access.</param>
        /// <param name="mobileAppID">The mobile app ID.</param>
        /// <returns>A command validation error if the application is in use or null if it is not</returns>
        internal static CommandValidationError ValidateMobileApp(IWVRepositoryDataAccess dataAccess, long mobileAppID)
        {
            var mobileApp = dataAccess.GetWVConfigurationObjectByID<rmmobileapp>(rmmobileapp.Columns.MOBILEAPPID, mobileAppID);
            return ValidateMobileApp(dataAccess, mobileApp);
        }

        /// <summary>
        /// Helper method to validation the application when an mobile app is locked
        /// </summary>
        /// <param name="dataAccess">The data access.</param>
        /// <param name="mobileApp">The mobile app.</param>
        /// <returns>A command validation error if the application is in use or null if it is not</returns>
        internal static CommandValidationError ValidateMobileApp(IWVRepositoryDataAccess dataAccess, rmmobileapp mobileApp)
        {
            if (mobileApp != null)
            {
                // A mobile app links straight to one application, so no class lookup is needed.
                return ValidateApplication(dataAccess, mobileApp.rmapplicationid);
            }

            return null;
        }

        /// <summary>
        /// Validates the application is not protected when validating a component.
        /// </summary>
        /// <param name="dataAccess">The data access.</param>
        /// <param name="componentID">The component ID.</param>
        /// <returns>A command validation error if the application is in use or null if it is not</returns>
        internal static CommandValidationError ValidateComponent(IWVRepositoryDataAccess dataAccess, long componentID)
        {
            var component = dataAccess.GetWVConfigurationObjectByID<rmcomponent>(rmcomponent.Columns.RMCOMPONENTID, componentID);
            if (component != null)
            {
                return ValidateExistingComponent(dataAccess, component);
            }

            return null;
        }

        /// <summary>
        /// Validates the application is not protected when validating a component.
        /// </summary>
        /// <param name="dataAccess">The data access.</param>
        /// <param name="component">The component.</param>
        /// <returns>A command validation error if the application is in use or null if it is not</returns>
        internal static CommandValidationError ValidateExistingComponent(IWVRepositoryDataAccess dataAccess, rmcomponent component)
        {
            if (component == null)
            {
                return null;
            }

            // A negative ID marks a component not yet saved; it has no stored properties to look
            // up, so this throws rather than returning null.
            if (component.rmcomponentid < 0)
            {
                throw new ArgumentException(string.Format("The component is not saved in the database.  ID is {0}", component.rmcomponentid));
            }

            rmcomponent primaryComponent = null;
            // A zero primarycomponentid means the component is its own primary; otherwise the data
            // source is read from the primary, since that is where it is kept.
            if (component.primarycomponentid == 0)
            {
                primaryComponent = component;
            }
            else
            {
                // The primary lookup is not null-checked; a missing primary row throws on the
                // property read below.
                primaryComponent = dataAccess.GetWVConfigurationObjectByID<rmcomponent>(rmcomponent.Columns.RMCOMPONENTID, component.primarycomponentid);
            }

            var dataSourceType = (ComponentDataSourceType)dataAccess.GetComponentPropValueAsLong(ComponentProperty.DataSource, primaryComponent.rmcomponentid);
            var dataSourceID = dataAccess.GetComponentPropValueAsLong(ComponentProperty.DataSourceID, primaryComponent.rmcomponentid);

            return ValidateComponentDataSource(dataAccess, dataSourceType, dataSourceID);
        }

        /// <summary>
        /// Validates the application is not protected when validating a component.
        /// </summary>
        /// <param name="dataAccess">The data access.</param>
        /// <param name="dataSourceType">The component's data source type.</param>
        /// <param name="dataSourceID">The component's data source ID.</param>
        /// <returns>A command validation error if the application is in use or null if it is not</returns>
        internal static CommandValidationError ValidateComponentDataSource(IWVRepositoryDataAccess dataAccess, ComponentDataSourceType dataSourceType, long dataSourceID)
        {
            if (dataSourceType == ComponentDataSourceType.ComponentClass)
            {
                var cls = dataAccess.GetWVConfigurationObjectByID<rmclass>(rmclass.Columns.CLASSID, dataSourceID);
                return ValidateClass(dataAccess, cls);
            }

            // Only class data sources are handled; any other type throws instead of passing
            // validation quietly.
            throw new NotImplementedException(string.Format("ComponentDataSourceType {0} is not handled.", dataSourceType));
        }
        #endregion
    }
}
