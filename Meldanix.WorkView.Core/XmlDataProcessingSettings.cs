using System.Linq;
using Meldanix.Common.Core;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Class that wraps the common settings we use when 
    /// doing XML processing through the Shared XML format
    /// processing class.
    /// </summary>
    public class XmlDataProcessingSettings
    {
        /// <summary>
        /// Defaults mean no result cap, simple data outside the path filter kept, complex data
        /// outside it dropped, and no in-memory filters, so a fresh instance needs no further
        /// setup.
        /// </summary>
        public XmlDataProcessingSettings() {
            DesiredMaxResults = -1;
            IncludeSimpleDataOutsidePath = true;
            IncludeComplexDataOutsidePath = false;
            XmlFormatProvider = new DummyXmlFormatProvider();
            InMemoryFilterConstraints = new CoreObjectList<IFilterConstraint>();
        }

        /// <summary>
        /// The true value of MaxResults - when you do not want to apply
        /// max results to a query because of in-memory filtering 
        /// get this property instead of the MaxResults property directly.
        /// </summary>
        public long MaxResultsResolved
        {
            get
            {
                // Any in-memory filter forces -1 so the query returns every row; capping before
                // filtering could drop rows that would pass the filter and leave fewer results
                // than asked for.
                if (this.InMemoryFilterConstraints.Count > 0)
                    return -1;

                return DesiredMaxResults;
            }
        }

        /// <summary>
        /// True whenever at least one in-memory constraint is set; callers then have to apply the
        /// filter themselves after the query runs.
        /// </summary>
        public bool RequiresInMemoryFiltering
        {
            get
            {
                return InMemoryFilterConstraints.Count > 0;
            }
        }

        /// <summary>
        /// This property indicates the maximum amount of results the caller
        /// would like processed back from the search call.  For example, if
        /// we search for 10 documents and 20 annotations, but we only have enough
        /// bandwidth to show back 15 total results, we would call search and
        /// set this property to 15.  If this property is set to -1
        /// we will process all results the search returns to us.
        /// Use 'MaxResultsResolved' to read the effective value.
        /// </summary>
        public long DesiredMaxResults
        {
            get;
            set;
        }

        /// <summary>
        /// This property indicates if we should include simple data in the XML
        /// output that lies outside the path filter(s).  For example, if we
        /// have a dynamic path filter to the Level1 page, would we want to 
        /// still have Level4..Level Ball records show?  You probably do not.
        /// </summary>
        public bool IncludeSimpleDataOutsidePath
        {
            get;
            set;
        }
        /// <summary>
        /// This is the complex version of the above property.  
        /// </summary>
        public bool IncludeComplexDataOutsidePath
        {
            get;
            set;
        }
        /// <summary>
        /// This property indicates whether we have the MaxResults property set.
        /// </summary>
        public bool HasMaxResultsSet
        {
            get
            {
                // Goes through MaxResultsResolved, so a cap of 15 still reads as unset while
                // in-memory filters exist.
                return MaxResultsResolved != -1;
            }
        }

        public IXmlFormatProvider XmlFormatProvider
        {
            get;
            set;
        }
                /// <summary>
        /// The SessionLoggingHelper is so that we can log from inside things
        /// that do not otherwise have access to the session.
        /// </summary>
        public Meldanix.WorkView.Fake.ISessionDiagnosticsHelper LoggingHelper
        {
            get;
            set;
        }

        /// <summary>
        /// The constructor sets a non-null empty list, and the getters above read Count without a
        /// null check, so assigning null here makes them throw.
        /// </summary>
        public Meldanix.ICoreObjectList<IFilterConstraint> InMemoryFilterConstraints
        {
            get;
            set;
        }

        public bool DefaultAttributesToNull
        {
            get;
            set;
        }
    }
}
