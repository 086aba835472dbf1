/*
 * Holds a database session and a fixed template ID; the class has no other members.
 */
using Meldanix.Core;

namespace Meldanix.Applications.PlanReview.Services
{
    public class PlanReviewUnityFormMgr
    {
        Session _session = null;
        private const long TEMPLATE_ID = 110;

        public PlanReviewUnityFormMgr(Session session)
        {
            _session = session;
        }
    }
}
