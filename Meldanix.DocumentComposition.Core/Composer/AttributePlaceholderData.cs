/*
 * Resolves a placeholder to the text of one attribute on a WorkView object, opened read-only.
 * getValue first checks the WorkView license, then loads the object by ClassID and ObjectID, reads
 * the attribute at DataAddress, reformats currency values, and adds an info comment when text was
 * found. An object that is missing or fails to load is logged and audited through
 * writeInvalidObjectId, and then an ArgumentException is thrown. An unlicensed product or a zero
 * ObjectID yields an empty string instead of an exception.
 */
using System;
using Meldanix.DocumentComposition.Shared;
using Meldanix.DocumentComposition.Shared.Composer;
using Microsoft.Extensions.Logging;
using Meldanix;
using Meldanix.Logging;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Core.Audit;
using Meldanix.Core.Audit.DocumentComposition;
using Meldanix.Core.License;
using FenteLor;
using Meldanix.WorkView;
using Meldanix.WorkView.Providers;
using Meldanix.DocumentComposition.Composer;
using ILicenseManager = Meldanix.Core.License.ILicenseManager;
using AttributeType = Meldanix.WorkView.AttributeType;

namespace Meldanix.DocumentComposition.Core.Composer
{
    internal class AttributePlaceholderData :
        PlaceholderData, IAttributePlaceholderData
    {
        #region Constructors

        /// <summary>
        /// Lets a license manager be supplied directly; the public constructor below looks one up
        /// by the session's data source name.
        /// </summary>
        internal AttributePlaceholderData(ISession session, ILicenseManager licenseManager)
        {
            Session = session;
            LicenseManager = licenseManager;
        }

        public AttributePlaceholderData(ISession session) : this(session, Meldanix.Core.License.LicenseManager.GetLicenseManager(session.DataSourceName))
        { }

        #endregion Constructors

        #region Properties

        private ILicenseManager LicenseManager { get; }

        public override PlaceholderContents PlaceholderContents
        {
            get
            {
                return PlaceholderContents.Text;
            }
        }

        #region Attribute Properties

        public long ObjectID { get; set; }

        public long ClassID { get; set; }

        public string DataAddress { get; set; }

        public string Format { get; set; }

        #endregion Attribute Properties

        #endregion Properties

        #region Overrides

        protected override object getValue()
        {
            // Without a WorkView license the placeholder resolves to empty text, with no log or
            // audit entry.
            if (!LicenseManager.IsProductLicensed(ServerProductCode.WorkView))
            {
                return String.Empty;
            }

            // Zero is treated as no object at all: it is logged and audited, but unlike a failed
            // load it returns empty text rather than throwing.
            if (ObjectID == 0)
            {
                writeInvalidObjectId();
                return String.Empty;
            }

            IObject workviewObject;
            IAttributeValue attributeValue;
            string attributeValueText;

            try
            {
                // If FromID returns null, the object is loaded without a class; if loading within
                // the class returns null, loading without the class is tried next.
                var workviewClass = ServiceProvider.GetRequiredService<IClassProvider>().FromID(Session.DataSourceName, ClassID);
                workviewObject = workviewClass == null
                    // class not found, load object only
                    ? ServiceProvider.GetRequiredService<IObjectProvider>().GetObject(Session, ObjectID,
                        GetObjectFlags.ReadOnly)
                    // load object within its class, falling back to object only
                    : ServiceProvider.GetRequiredService<IObjectProvider>().GetObject(Session, workviewClass, ObjectID, GetObjectFlags.ReadOnly)
                      ?? ServiceProvider.GetRequiredService<IObjectProvider>().GetObject(Session, ObjectID,
                          GetObjectFlags.ReadOnly);

                if (workviewObject == null)
                {
                    writeInvalidObjectId();
                    throw new ArgumentException(
                        Meldanix.Localization.Strings.GetString("STR_ObjectNotFound_Error",
                        System.Reflection.Assembly.Load("Meldanix.Office"), ObjectID));

                }
            }
            catch
            {
                // The catch takes every exception from the lookup, including the one thrown above
                // for a null object, so that case runs writeInvalidObjectId a second time; the
                // caller gets the same localized ArgumentException either way.
                writeInvalidObjectId();
                throw new ArgumentException(
                    Meldanix.Localization.Strings.GetString("STR_ObjectNotFound_Error",
                    System.Reflection.Assembly.Load("Meldanix.Office"), ObjectID));
            }

            attributeValue = workviewObject.GetAttributeValue(DataAddress);
            // A null text becomes empty, so the currency and comment checks below compare against
            // an empty string rather than null.
            attributeValueText = workviewObject.GetAttributeValueBy(DataAddress, true) ?? string.Empty;

            // The null-conditional chain means a missing attribute value or attribute skips
            // currency formatting and keeps the raw text.
            if (attributeValue?.Attribute?.Type == AttributeType.Currency && StringUtils.IsNotNullOrEmpty(attributeValueText))
            {
                attributeValueText = FilterPlaceholderData.FormatCurrencyValue(attributeValueText);
            }

            // Add an info message only if the WorkView data was actually retrieved.
            if (StringUtils.IsNotNullOrEmpty(attributeValueText))
            {
                Comments.Add(new DocCompComments(
                    Localization.Strings.GetString(
                        "STR_DC_WorkViewAtribute_Placeholder")));
            }

            // Can be empty when the attribute has no text, in which case no comment was added.
            return attributeValueText;
        }
        #endregion Overrides

        #region Private Methods

        /// <summary>
        /// Writes a warning log carrying the ObjectID and saves an InvalidObjectId audit entry; the
        /// cast requires Session to be the concrete Meldanix.Core.Session, otherwise an
        /// InvalidCastException is thrown.
        /// </summary>
        private void writeInvalidObjectId()
        {
            Meldanix.Logging.Logger.ILogger.LogWithProfile(LogLevel.Warning, "Document Composition",
                $"Object ID ({ObjectID}) either does not exist or is invalid.", ObjectID);

            DocCompRuntimeLogItem.InvalidObjectId entry =
                AuditEntry.NewEntry<DocCompRuntimeLogItem.InvalidObjectId>((Meldanix.Core.Session)Session);
            entry.ObjectId = ObjectID;
            entry.Save();
        }
        #endregion Private Methods
    }
}
