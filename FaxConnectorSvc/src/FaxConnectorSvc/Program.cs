using System.ServiceProcess;

namespace FaxConnectorSvc
{
    static class Program
    {
        /// <summary>
        /// Runs the fax connector as a Windows service.
        /// </summary>
        static void Main()
        {
            ServiceBase.Run(new FaxConnectorSvc());
        }
    }
}
