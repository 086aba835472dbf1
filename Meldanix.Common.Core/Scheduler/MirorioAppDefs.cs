namespace Meldanix.Common.Core.Scheduler {
    /// <summary>
    /// Definitions of the Mirorio application: the external system whose values hold the external
    /// deficiency task's settings, which is the Mirorio external system (ExternalSystemType 12).
    /// </summary>
    public static class MirorioAppDefs {
        public enum ExternalSystemType : long {
            MirorioExternalDeficiency = 12,
        }
    }
}
