/*
 * Calls ServiceHttpHandler's non-public RedirectRequestRemoting with a short POST body, and passes
 * only if the call finishes within ten seconds without throwing.
 */
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Meldanix.Applications.Web;
using Meldanix.Tests.Services;
using Xunit;

namespace Meldanix.Tests.Web
{
    /// <summary>The web client's service handler relaying a request to a remoting application server.</summary>
    public class ServiceHttpHandlerTests
    {
        [Fact]
        public void ARemotingRequestShorterThanSevenCharactersIsAnswered()
        {
            // "<a/>" is four bytes, under the seven the test name sets.
            var request = new HttpHandlerTests.WorkerRequest("POST", "/Service.ashx", "", Encoding.UTF8.GetBytes("<a/>"), null);
            MethodInfo redirect = typeof(ServiceHttpHandler).GetMethod("RedirectRequestRemoting", BindingFlags.Instance | BindingFlags.NonPublic);

            // Running on the pool turns a hang into Wait returning false; an exception from Invoke
            // faults the task, and Wait rethrows it.
            Task handled = Task.Run(() => redirect.Invoke(new ServiceHttpHandler(), new object[] { new HttpContext(request) }));

            Assert.True(handled.Wait(10000));
        }
    }
}
