using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.WorkView.Services.DataFeedModels;
using Meldanix.WorkView.Services.DataFeedServices;
using System.Threading.Tasks;
using Meldanix.OWIN.Core.Diagnostics;

namespace Meldanix.WorkView.Services.Core.DataFeedServices
{
    public class HeartbeatService : IHeartbeatService
    {
        /// <summary>
        /// Keep the empty constructor called always when a new instance of this class is hit in the Ioc
        /// </summary>
        public HeartbeatService()
        {
        }

        public async Task<bool> Heartbeat()
        {
            //only use API to hit Database here. Use async/await with a Task threads to keep
            //an application running
            return await Task.Run(() =>
            {
                //get soon to be family session
                Meldanix.Core.Session session = SimpleInjectorExtensions.GetSessionFromPrincipal(System.Threading.Thread.CurrentPrincipal);
                // Issue: WP: 16121 - API needs to call hearbeat before acquire license or else incorrect message about license shows up.
                bool heartBeatCalled = false;
                if (session != null)
                {
                    string token = session.ID;
                    SessionService service = new SessionService(session.DataSourceName);
                    service.Heartbeat(token);
                    heartBeatCalled = true;
                }
                return heartBeatCalled;
            });
        }
   }
}
