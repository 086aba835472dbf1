/*
 * Provides the WorkView "Application" service to Canvas, with two service methods that list
 * applications and classes visible to the current session. Both methods check the session first,
 * read their inputs from request properties, fetch objects through providers resolved from
 * ServiceProvider, and write an element list into SoaResponse. The two serializers are built once
 * in the static constructor and shared by every call, so each method only picks its objects and
 * hands them to a serializer.
 */
using System;
using System.Linq;
using Meldanix.Types;
using Meldanix.Core;
using Meldanix.WorkView;
using Meldanix.Common.Core;
using Meldanix.Services;
using System.Linq.Expressions;
using Meldanix.Common.Canvas;
using Meldanix.WorkView.Providers;

namespace Meldanix.Canvas.Services.WorkView
{
    /// <summary>
    /// Application Service
    /// </summary>
    [ServiceClass(typeof(CanvasProvider), "WorkView\\Application")]
    public class ApplicationServiceClass : WorkViewService
    {
        #region Statics

        /// <summary>
        /// Shared by all instances and set only in the static constructor, so a change to its
        /// property list affects every caller.
        /// </summary>
        static Types.Serialization.ElementSerializer<IApplication> _applicationSerializer;
        static Types.Serialization.ElementSerializer<IClass> _classSerializer;

        static ApplicationServiceClass()
        {
            // Each RenameTo applies to the property added just before it, so NameLocalized is
            // written under the key "name" and DefaultCatalogID under "defaultcatalogid".
            _applicationSerializer = Types.Serialization.ElementSerializerFactory.BuildSerializer<IApplication>()
                        .AddProperty("ID")
                        .RenameTo("id")
                        .AddProperty("NameLocalized")
                        .RenameTo("name")
                        .AddProperty("DefaultFilterID")
                        .RenameTo("defaultFilterID")
                        .AddProperty("DefaultCatalogID")
                        .RenameTo("defaultcatalogid")
                        .AddValue<bool>("hasCalendar", delegate(IApplication app, Object state)
                {
                    // The state here is the second argument given to CreateElementList;
                    // GetApplications passes the Session, which the calendar lookup needs. If
                    // state is not a Session, hasCalendar is written as false.
                    Core.Session session = state as Core.Session;
                    if (session == null) return false;

                    return app.GetCalendarView(session) != null;
                }

                    )
                        .CreateSerializer();
            // Flags has no RenameTo after it, so it keeps its property name in the output.
            _classSerializer = Types.Serialization.ElementSerializerFactory.BuildSerializer<IClass>()
                .AddProperty("ID")
                .RenameTo("id")
                .AddProperty("DisplayNameLocalized")
                .RenameTo("name")
                .AddProperty("ExtendsClassID")
                .RenameTo("baseclassid")
                .AddProperty("Flags")
                .CreateSerializer();
        }

        #endregion //Statics

        #region Get Apps/Classes

        /// <summary>
        /// Returns the list of applications available to this session
        /// </summary>
        [ServiceMethod("GetApplications")]
        [ServiceParameter("Applications", true, Meldanix.Services.ServiceParameterDirection.Out)]
        private void GetApplications()
        {
            // Runs before any request property is read or any provider is called.
            this.EnsureValidSession();

            var applications = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IApplicationProvider>().GetApplications(this.Session);

            bool excludeResultCount = GetRequestProperty("getFilterCount", false);

            this.SoaResponse.AddParameter("Applications", _applicationSerializer.CreateElementList(applications, Session));
        }


        /// <summary>
        /// Returns the list of classes for a specific application
        /// </summary>
        [ServiceMethod("GetClassesForApplication")]
        [ServiceParameter("ApplicationID", true)]
        [ServiceParameter("GetExtendedClassOnly", false)]
        [ServiceParameter("Classes", false, ServiceParameterDirection.Out)]
        private void GetClassesForApplications()
        {
            this.EnsureValidSession();
            // An ApplicationID of 0 takes the branch that loads classes from every application
            // instead of a single one.
            long applicationID = this.GetRequestProperty("ApplicationID", 0);
            ICoreObjectList<IClass> classes = new CoreObjectList<IClass>();
            if (applicationID == 0)
            {
                // Get all classes for all applications
                classes = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IClassProvider>().GetClasses(this.Session);
            }
            else
            {
                IApplication a = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IApplicationProvider>().FromID(this.Session, applicationID);
                classes = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IClassProvider>().GetClassesForApplication(this.Session, a.ID);
            }

            // When this is set, only classes with a nonzero ExtendsClassID are kept. For example,
            // a class with ExtendsClassID 12 stays in the list and one with 0 is dropped.
            if (this.GetRequestProperty("GetExtendedClassOnly", false))
            {
                var filteredClasses = new CoreObjectList<IClass>();
                foreach (IClass c in classes)
                {
                    if (c.ExtendsClassID!=0)
                    {
                        filteredClasses.Add(c);
                    }
                }
                classes = filteredClasses;
            }

            // Sorting uses Name, while the serializer writes DisplayNameLocalized as "name", so
            // the order follows the unlocalized name.
            this.SoaResponse.AddParameter("Classes", _classSerializer.CreateElementList(classes.OrderBy(o => o.Name), this.Session));
            // Serialize the list of Classes for this Application
        }

        #endregion //Get Apps


    }
}
