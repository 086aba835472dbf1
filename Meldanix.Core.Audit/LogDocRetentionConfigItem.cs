/*
 * Records changes that an external system makes to a document type's retention type, retention
 * date option and retention period. Each entry writes a numeric form of the new setting into
 * ExtraInfo2 in OnBeforeSave before calling the base hook. Its FormatMessage places the setting
 * read from DocType as the old value beside the New* value set on the entry, so the old side is
 * whatever DocType reports at formatting time.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Localization;
using static Meldanix.Core.Audit.ConfigLogAuditEntry;

namespace Meldanix.Core.Audit
{
    /// <summary>
    /// Audit log entry for logging config items
    /// </summary>
    /// <remarks>This is used internally to save the state of various objects.</remarks>
    public static class LogDocRetentionConfigItem
    {
        internal class DocRetentionTypeChangedByExternalSystem : DocRetentionConfigLogItem
        {
            protected internal override ConfigLogEvent LogAction => ConfigLogEvent.DocRetentionTypeChangedByExternalSystem;

            protected override void OnBeforeSave()
            {
                // Stores the numeric value of the new RetentionType enum.
                ExtraInfo2 = (long)NewRetentionType;
                base.OnBeforeSave();
            }

            protected sealed override string FormatMessage()
            {
                // Arguments are the current type from DocType, the new type, then the document
                // type ID and name.
                return string.Format(
                    Meldanix.Localization.Strings.GetString("STR_RC_CONFIGLOG_DOCRETTYPECHANGEDBYEXTSYS"),
                    DocType.GetRetentionType(),
                    NewRetentionType,
                    DocType.ID,
                    DocType.Name);
            }
        }

        internal class DocRetentionDateOptionChangedByExternalSystem : DocRetentionConfigLogItem
        {
            internal RetentionSource NewRetentionSource { get; set; }

            // This is the Keyword type NUM in the RetActiveOpt table.
            // If the new retention source is NOT RetentionSource.Keyword,
            // This should still be set to 0
            internal long NewRetentionDateKeyTypeNum { get; set; }

            protected internal override ConfigLogEvent LogAction => ConfigLogEvent.DocRetentionDateOptionChangedByExternalSystem;

            /// <summary>
            /// ExtraInfo2 encodes the new date option: 0 when the type is None, the key type number
            /// for a keyword source, -2 for date stored and -1 for any other source; a dated type
            /// with source DateStored saves -2.
            /// </summary>
            protected override void OnBeforeSave()
            {
                // None is tested first, so when retention is off the source and key type number
                // are ignored and the keyword guard never fires.
                if (NewRetentionType == RetentionType.None)
                {
                    ExtraInfo2 = 0;
                }
                else if (NewRetentionSource == RetentionSource.Keyword)
                {
                    // A keyword source needs a nonzero key type number; zero is rejected by the
                    // guard before anything is stored.
                    Meldanix.Common.Guard.VerifyArgumentNotZero(NewRetentionDateKeyTypeNum, "Keyword Type not set on Logging object.");
                    ExtraInfo2 = NewRetentionDateKeyTypeNum;
                }
                else if (NewRetentionSource == RetentionSource.DateStored)
                {
                    ExtraInfo2 = -2L;
                }
                else
                {
                    // Every source other than Keyword or DateStored lands here, matching the final
                    // fallback in buildLogSubstring.
                    ExtraInfo2 = -1L;
                }
                base.OnBeforeSave();
            }

            protected sealed override string FormatMessage()
            {
                string oldRetentionDateOption = buildLogSubstring(
                        DocType.GetRetentionType(),
                        DocType.GetRetentionSource(),
                        DocType.Options.RetentionDateKeyTypeNum);

                string newRetentionDateOption = buildLogSubstring(
                                    NewRetentionType,
                                    NewRetentionSource,
                                    NewRetentionDateKeyTypeNum);

                return string.Format(
                    Strings.GetString("STR_RC_CONFIGLOG_DOCRETDATEOPTIONCHANGEDBYEXTSYS"),
                    oldRetentionDateOption,
                    newRetentionDateOption,
                    DocType.ID,
                    DocType.Name);
            }

            /// <summary>
            /// Follows the branch order of OnBeforeSave: None wins over any source, then Keyword,
            /// then DateStored, else document date. A dated type with a Keyword source and key type
            /// number 12 yields the key type resource formatted with 12.
            /// </summary>
            private string buildLogSubstring(RetentionType type, RetentionSource source, long keytypenum)
            {
                if (type == RetentionType.None)
                {
                    return Strings.GetString("STR_RC_NONE");
                }

                if (source == RetentionSource.Keyword)
                {
                    return string.Format(Strings.GetString("STR_RC_NAME_KEYTYPE_PARAM"), keytypenum);
                }

                if (source == RetentionSource.DateStored)
                {
                    return Strings.GetString("STR_RC_DATESTORED");
                }
                return Strings.GetString("STR_RC_DOCUMENTDATE");
            }
        }

        internal class DocRetentionPeriodChangedByExternalSystem : DocRetentionConfigLogItem
        {
            internal long NewRetentionPeriod { get; set; }

            protected internal override ConfigLogEvent LogAction => ConfigLogEvent.DocRetentionPeriodChangedByExternalSystem;

            protected override void OnBeforeSave()
            {
                // The period is stored as given even when the new type is None, unlike the date
                // option entry, which stores 0 in that case.
                ExtraInfo2 = NewRetentionPeriod;
                base.OnBeforeSave();
            }

            protected sealed override string FormatMessage()
            {
                string oldRetentionPeriod = buildLogSubstring(
                        DocType.GetRetentionType(),
                        DocType.Options.RetentionPeriod);

                string newRetentionPeriod = buildLogSubstring(
                                    NewRetentionType,
                                    NewRetentionPeriod);

                return string.Format(
                    Meldanix.Localization.Strings.GetString("STR_RC_CONFIGLOG_DOCRETPERIODCHANGEDBYEXTSYS"),
                    oldRetentionPeriod,
                    newRetentionPeriod,
                    DocType.ID,
                    DocType.Name);
            }

            /// <summary>
            /// Returns the none string when retention is off; otherwise
            /// DocRetentionUtility.GetRetentionPeriod splits the period into years, months and
            /// days, which are formatted in that order.
            /// </summary>
            private string buildLogSubstring(RetentionType type, long period)
            {
                if (type == RetentionType.None)
                {
                    return Strings.GetString("STR_RC_NONE");
                }

                DocRetentionUtility.GetRetentionPeriod(period, out long years, out long months, out long days);
                return string.Format(Strings.GetString("STR_RC_YEARSMONTHSDAYS"), years, months, days);
            }
        }
    }
}
