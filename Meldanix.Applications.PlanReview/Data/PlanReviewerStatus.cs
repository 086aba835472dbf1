/*
 * Plain element-field data carrier for one reviewer's assignment: user and group names, status
 * text and dates, plus completion and unassigned flags, gathered in a list type.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types.Emit;

namespace Meldanix.Applications.PlanReview.Data
{
    [ElementClass]
    public class PlanReviewerStatus
    {
        /// <summary>
        /// String fields start as empty strings rather than null, and the dates are kept as text
        /// rather than DateTime values, so no parsing or formatting happens here.
        /// </summary>
        private string _userName = string.Empty;
        private string _groupName = string.Empty;
        private string _status = string.Empty;
        private string _dateAssigned = string.Empty;
        private string _dateCompleted = string.Empty;

        [ElementField]
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        [ElementField]
        public string GroupName
        {
            get { return _groupName; }
            set { _groupName = value; }
        }

        [ElementField]
        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }

        [ElementField]
        public string DateAssigned
        {
            get { return _dateAssigned; }
            set { _dateAssigned = value; }
        }

        [ElementField]
        public string DateCompleted
        {
            get { return _dateCompleted; }
            set { _dateCompleted = value; }
        }

        /// <summary>
        /// These auto-properties default to false and are independent of Status and DateCompleted;
        /// nothing here keeps them in step.
        /// </summary>
        [ElementField]
        public bool IsCompleted { get; set; }

        [ElementField]
        public bool IsUnassigned { get; set; }
    }

    [ElementClass]
    public class PlanReviewerStatusList : System.Collections.Generic.List<PlanReviewerStatus>
    {
    }
}
