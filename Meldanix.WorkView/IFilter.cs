using Meldanix.Common;
using FenteLor;
using Meldanix.Workflow;
using System;

namespace Meldanix.WorkView
{
    /// <summary>
    /// The class encapsulates an IFilter object.
    /// 
    /// For more specific information on this object use the Schema Editor
    /// (WVCC) and/or the Help > Release Notes > Architecture documentation.
    /// </summary>
    [CLSCompliant(true)]
    public interface IFilter : ICoreObjectIndexedById, ICoreObjectIndexedByName, IDataObjectContainer<rmfilter>
    {
        #region Public Properties
        /// <summary>
        /// Returns the name of the database that the filter was loaded from.
        /// </summary>
        string DataSourceName { get; }
        /// <summary>
        /// ID and Name are declared again with setters, on top of the read-only members of the base
        /// indexed interfaces.
        /// </summary>
        long ID { get; set; }
        string Name { get; set; }
        /// <summary>
        /// The "parent" class of the filter.
        /// 
        /// For example, if the XXX filter is comprised of columns all from 
        /// the EBSVariance class then EBSVariance is the parent class.
        /// 
        /// Please be mindful of all you can do with Dotted Addresses within
        /// the Filters to expose information from associated objects.
        /// </summary>
        long ClassID { get; set; }
        /// <summary>
        /// Free-text description; it is stored and is not localized.
        /// </summary>
        string Description { get; set; }
        /// <summary>
        /// The user number of the person who created the Filter
        /// </summary>
        long UserNum { get; set; }

        /// <summary>
        /// The options for the Filter- for example to sort the columns
        /// or make read only.
        /// </summary>
        FilterFlags Flags { get; set; }

        /// <summary>
        /// Flags that limit where the filter may be used; they are separate from the option flags
        /// in Flags.
        /// </summary>
        FilterUsageFlags UsageFlags { get; set; }
        /// <summary>
        /// Catalog number used to group filters.
        /// </summary>
        long CatalogNum { get; set; }
        /// <summary>
        /// When true, constraints on the same address are grouped together when the query is built.
        /// </summary>
        bool GroupLikeConstraints { get; set; }
        /// <summary>
        /// ID of the class results are opened as; it may differ from ClassID.
        /// </summary>
        long OpenAsClass { get; set; }
        /// <summary>
        /// When true, the query asks for distinct rows. IFilterQuery.UseDistinct can change this
        /// per execution.
        /// </summary>
        bool UseDistinct { get; set; }

        /// <summary>
        /// The class that the Filter is used for.
        /// </summary>
        IClass Class { get; set; }
        /// <summary>
        /// True when the filter describes an association between classes.
        /// </summary>
        bool IsAssociation { get; }

        /// <summary>
        /// Returns true if this is an ODBC external filter.
        /// </summary>
        bool IsOdbcExternalFilter { get; }

        /// <summary>
        /// Returns true if this is an EIS sourced filter.
        /// </summary>
        bool IsEISSourcedFilter { get; }

        /// <summary>
        /// Returns true if this is a linked external filter.
        /// </summary>
        bool IsLinkedExternalFilter { get; }

        /// <summary>
        /// Returns true if this is a filter that has a unity script attached.
        /// </summary>
        bool IsUnityScriptSourcedFilter { get; }
        /// <summary>
        /// returns true if this is a filter that pulls data from a web service.
        /// </summary>
        bool IsWCFSourcedFilter { get; }
        /// <summary>
        /// returns true if this is a LOB sourced filter
        /// </summary>
        bool IsLOBSourcedFilter { get; }
        /// <summary>
        /// True if the Filter is user defined.
        /// </summary>
        bool IsUserDefined { get; }
        /// <summary>
        /// Adds full-text searching to the filter's query.
        /// </summary>
        bool IncludeFullTextSearching { get; set; }
        /// <summary>
        /// True when the results come from the WorkView database, rather than from one of the
        /// external, script, web-service or LOB sources flagged above.
        /// </summary>
        bool IsDataBaseBackedFilter { get; }

        /// <summary>
        /// Returns a localized resource prompt from the Filters data culture for the Name
        /// represented as dbPromptXXX enum.NAME
        /// 
        /// The localization may not be found under some conditions:
        ///  1. Default culture match used
        ///  2. The dbPlaceholder vehicle is not used
        ///  3. Application is running on a server connected without user localization
        /// </summary>
        string NameLocalized { get; }

        /// <summary>
        /// The column layout of the Filter.
        /// </summary>
        ICoreObjectList<IFilterViewAttribute> ViewAttributes { get; set; }
        /// <summary>
        /// Constraints saved with the filter; they apply on every run, beside any constraints added
        /// at runtime.
        /// </summary>
        ICoreObjectList<IFilterConstraint> FixedConstraints { get; set; }
        /// <summary>
        /// The search parameters used by the Filter.
        /// 
        /// Please see IFilterEntryAttributeProperties for the properties available for
        /// each as IFilterEntryAttribute.
        /// </summary>
        ICoreObjectList<IFilterEntryAttribute> EntryAttributes { get; set; }
        /// <summary>
        /// Checks whether this filter refers to the given class, for example before that class is
        /// changed or removed.
        /// </summary>
        bool IsFilterDependentOnClass(IClass dependentClass);

        /// <summary>
        /// Retrieves a specified portion of the Filter's entry attributes.
        /// </summary>
        /// <param name="includeTextAttributes">Indicates whether to include filter entry attributes that reference a text attribute.</param>
        ICoreObjectList<IFilterEntryAttribute> GetEntryAttributes(bool includeTextAttributes);

        /// <summary>
        /// Any sorting information for the returned columns as defined by
        /// the Filter.
        /// </summary>
        ICoreObjectList<IFilterSort> FixedSorts { get; set; }
        /// <summary>
        /// Adds a column from a data address and heading; the string address must resolve against
        /// the filter's class.
        /// </summary>
        void AddViewAttribute(string dataAddress, string columnHeading);

        /// <summary>
        /// Returns the unity scripts that are associated with this Filter.
        /// </summary>
        ICoreObjectList<IUnityScript> UnityScripts { get; }

        /// <summary>
        /// Whether this filter was exposed to WF Inbox clients.
        /// </summary>
        bool IsExposedToWFInBox { get; }
        #endregion // Public Properties

        #region Public Methods
        /// <summary>
        /// Resolves the maxresult of a constraint (from the filter's definition).
        /// Will return the default value provided if the configured max result is not found, computes to a value less than 1, or is less than or equal to the default value provided.
        /// </summary>
        /// <param name="defaultMaxResults">The default value to return (if there's a problem)</param>
        long ResolveMaxResults(long defaultMaxResults);
        #endregion // Public Methods
    }
}
