/*
 * Lists the configuration kinds the management console distinguishes, such as application, web and
 * identity servers, plus a final Unknown member. Members take implicit values from 0 in declared
 * order, so inserting one shifts every later value.
 */
namespace Meldanix.Web.ManagementConsole
{
    public enum ConfigurationType
    {
        AgendaPubAccess,
        ApplicationServer,
        ApplicationServerGateway,
        DeficiencyPop,
        FiServ_PDS1450,
        HealthcareFormManager,
        IdentityProvider,
        JackHenryServer,
        MobileBroker,
        PatientWindow,
        PlanReview,
        PublicAccessLegacy,
        PublicAccessNextGen,
        ReportingViewer,
        WebServer,
        WebServicePublishing,
        WOPI,
        Unknown
    }
}
