using System;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Data;
using Meldanix.Types;

namespace Meldanix.ReportingDashboards.Core
{
    /// <summary>
    /// Class to hold dashboardcategoryxuser data
    /// </summary>
    public class CategoryXUser : RDCoreDataObjectContainer<dashboardcategoryxuser>
    {

        /// <summary>
        /// Added this constructor to keep Data Dictionary checks satisfied. DO NOT USE.
        /// </summary>
        [Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
        public CategoryXUser() : base(new dashboardcategoryxuser())
        { }

        /// <summary>
        /// Default constructor
        /// </summary>
        internal CategoryXUser(dashboardcategoryxuser dcxu)
            : base(dcxu)
        { }

        /// <summary>
        /// Category ID to link to
        /// </summary>
        public long CategoryID
        {
            get { return dataObject.categorynum; }
        }

        /// <summary>
        /// User ID to link to
        /// </summary>
        public long UserID
        {
            get { return dataObject.usernum; }
        }

        /// <summary>
        /// MemberTypes to categorize the UserID
        /// </summary>
        public MemberTypes UserType
        {
            // The stored number is cast directly; a value with no matching MemberTypes member
            // still casts without error.
            get { return (MemberTypes)dataObject.usertype; }
        }

        public CategoryXUserFlags Flags
        {
            // The stored flag bits are cast as they are, so combined flags come through intact.
            get { return (CategoryXUserFlags)dataObject.flags; }
        }

        /// <summary>
        /// Flags are left out of this text.
        /// </summary>
        public override string ToString() =>
            $"{{CategoryID: {CategoryID}, UserID: {UserID}, UserType: {UserType}}}";
    }
}
