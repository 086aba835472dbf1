using System;
using FenteLor;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Common.Forms.Services
{
    /// <summary>
    /// A revision of a form template as the revision lists show it.
    /// </summary>
    public class FormRevisionInfo
    {
        public long RevNum { get; set; }
        public DateTime LastModifiedDate { get; set; }
        public string Comment { get; set; }
        public string UserName { get; set; }
        /// <summary>The number of form instances on the revision, where the list counts them.</summary>
        public long InstanceCount { get; set; }

        /// <summary>Reads a revision row joined with the user account that last modified it.</summary>
        public static FormRevisionInfo ConvertToFormRevisionInfo(AggregateDataObject row)
        {
            return Convert(row.GetDataObject<ufformrev>(), row.GetDataObject<useraccount>());
        }

        public static FormRevisionInfo ConvertToFormRevisionInfo(Tuple<ufformrev, useraccount> revision)
        {
            return Convert(revision.Item1, revision.Item2);
        }

        private static FormRevisionInfo Convert(ufformrev revision, useraccount user)
        {
            return new FormRevisionInfo
            {
                RevNum = revision.formrevnum,
                LastModifiedDate = revision.lastmodifieddate,
                Comment = revision.ufcomment,
                UserName = user != null ? user.username : null
            };
        }
    }
}
