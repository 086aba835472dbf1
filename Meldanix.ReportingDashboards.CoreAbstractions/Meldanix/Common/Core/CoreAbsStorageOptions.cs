using System;

namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Common.Core
{
   /// <summary>
   /// This is an enum of all of the options that we support for Storing
   /// documents into the datasource.
   /// </summary>
   [Flags]
   public enum CoreAbsStorageOptions : long
   {
      /// <summary>
      /// Zero means no flags, so AddToAll cannot be tested with HasFlag; compare for equality
      /// instead.
      /// </summary>
      AddToAll = 0,
      SkipWorkflow = 1,
      SkipAutoFoldering = 16,
      SkipKeywordLogging = 32,
      SkipThirdPartyECM = 128,
      SkipMedicalRecords = 256,
      SkipMeditech = 512,
      SkipPendingXDS = 1024,
      /// <summary>
      /// All 32 low bits are set, so SkipAll includes every skip flag, including any new flag below
      /// bit 32.
      /// </summary>
      SkipAll = 4294967295,
   }
}
