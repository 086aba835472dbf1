using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords
{

    /// <summary>
    /// Properties for use with ChartPop URL Creation
    /// </summary>
    public class PopURLProperties
    {
        /// <summary>
        /// variable for isChildWindow Get/Set
        /// </summary>
        private bool _isChildWindow;

        /// <summary>
        /// Gets the target page.
        /// </summary>
        /// <value>
        /// The target page.
        /// </value>
        public virtual string TargetPage
        {
            get { return "/ChartPop.aspx"; }
        }

        /// <summary>
        /// Gets or sets the identification.
        /// </summary>
        /// <value>
        /// The chart identification.
        /// </value>
        public long? ChartID { get; set; }

        /// <summary>
        /// Gets or sets the datasource.
        /// </summary>
        /// <value>
        /// The data source.
        /// </value>
        public string Datasource { get; set; }

        /// <summary>
        /// Gets or sets the virtual root to include in the URL.
        /// </summary>
        /// <value>
        /// The virtual root.
        /// </value>
        public string VirtualRoot { get; set; }

        /// <summary>
        /// Gets or sets the session identification.
        /// </summary>
        /// <value>
        /// The session identification.
        /// </value>
        public string SessionID { get; set; }

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>
        /// The name of the user.
        /// </value>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the checksum.
        /// </summary>
        /// <value>
        /// The checksum.
        /// </value>
        public string Checksum { get; set; }

        /// <summary>
        /// Gets or sets the document ID.
        /// </summary>
        /// <value>
        /// The document ID.
        /// </value>
        public long? DocumentID { get; set; }

        /// <summary>
        /// Gets or sets the page number.
        /// </summary>
        /// <value>
        /// The page number.
        /// </value>
        public long? PageNumber { get; set; }

        /// <summary>
        /// Gets or sets the context.
        /// </summary>
        /// <value>
        /// The context.
        /// </value>
        public string Context { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="PopURLProperties"/> is child window.
        /// </summary>
        /// <value>
        ///   <c>true</c> if child window; otherwise, <c>false</c>.
        /// </value>
        public bool IsChildWindow
        {
            get { return _isChildWindow; }
            set { _isChildWindow = value; }
        }

        /// <summary>
        /// Gets or sets the context frame page.
        /// </summary>
        /// <value>
        /// The context frame page.
        /// </value>
        public string ContextFramePage { get; set; }
    }
}
