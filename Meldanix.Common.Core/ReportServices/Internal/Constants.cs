using System;

namespace Meldanix.Common.Core.ReportServices.Internal
{
    /// <summary>
    /// The fixed IDs of the built-in query engines. A data provider stores the ID of its query
    /// engine, so each value must stay the same once data providers have been saved with it.
    /// </summary>
    public static class Constants
    {
        public static readonly Guid SqlQueryEngineID = new Guid("C3334304-27BA-4CF3-A852-9004E1BE002A");
        public static readonly Guid DKTQueryEngineID = new Guid("E65B7880-7699-435E-A113-A07420F3879A");
        public static readonly Guid AFRMQueryEngineID = new Guid("002B6327-97AD-41F2-AAF4-89340F8AF351");
        public static readonly Guid AgendaAndMinutesQueryEngineID = new Guid("60D2168B-EF93-477D-9CB7-AE9605D7DBE8");
        public static readonly Guid PlanReviewQueryEngineID = new Guid("895DA8E3-76AD-4068-9C9B-59E59216C410");
        public static readonly Guid DistributionServiceQueryEngineID = new Guid("02D0210A-4A2B-4711-885B-8A7E955572A5");
        public static readonly Guid SPTimeInQueueQueryEngineID = new Guid("1CA48C13-129F-469E-ABB0-B93DB785BAE8");
        public static readonly Guid SPActionTimeQueryEngineID = new Guid("9898A8AD-C7D1-4443-A75E-B39DF5D03256");
        public static readonly Guid EisActiveMsgItemsQueryEngineID = new Guid("CA8D934A-52DE-4638-A808-7AC85B40FF6B");
        public static readonly Guid EisCompletedMsgItemsQueryEngineID = new Guid("9E95F708-0626-483D-9567-C323D59922E3");
        public static readonly Guid EisMsgItemArchiveTimestampQueryEngineID = new Guid("44331A63-2831-45D9-A04D-EAF9921109A8");
    }
}
