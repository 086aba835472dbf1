using Meldanix.Common;
using Meldanix.Common.Core.DICOM;
using System;
using System.Runtime.CompilerServices;
namespace Meldanix.Core.DICOM
{
    /// <summary>
    /// Abstract class used as base for all Vendor Neutral Archives.
    /// </summary>
    public abstract class VendorNeutralArchiveBase
    {
        #region access modifiers
        /// <summary>
        /// Gets the Vendor Archive type.
        /// </summary>
        /// <value>The type.</value>
        public abstract VendorNeutralArchiveType Type { get; }
        #endregion access modifiers

        #region public methods

        /// <summary>
        /// Gets the Url to the DICOM viewer.
        /// </summary>
        /// <returns>Url</returns>
        public abstract string GetDicomViewerUrl();

        /// <summary>
        /// Returns a string with the proper scheme + server combination.
        /// </summary>
        /// <param name="enableHTTPS">bool. True if the url uses HTTPS, false if it uses HTTP</param>
        /// <param name="server">string</param>
        /// <returns>string</returns>
        public static string FormatSchemeAndServer(bool enableHTTPS, string server)
        {
            string scheme = enableHTTPS ? Uri.UriSchemeHttps : Uri.UriSchemeHttp;
            return FormattableString.Invariant($"{scheme}{Uri.SchemeDelimiter}{server}");
        }

        #endregion public methods

        #region access modifiers
        /// <summary>
        /// Gets a reference to the session.
        /// </summary>
        /// <value>The session.</value>
        protected Session Session { get; }

        /// <summary>
        /// Gets the study UID.
        /// </summary>
        /// <value>The study UID.</value>
        public string StudyUID { get; }
        #endregion access modifiers

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="VendorNeutralArchiveBase"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="studyUID">The study UID.</param>
        protected VendorNeutralArchiveBase(Session session, string studyUID)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Session = session;
            StudyUID = studyUID;
        }

        #endregion constructors
    }
}
