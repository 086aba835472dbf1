/*
 * Runs the connect process synchronously by pairing BeginConnect with EndConnect. Its
 * ServiceLocationRequired event supplies the server location and credentials, and its
 * ServiceExceptionOccured event captures a refused connect. The session ID from the results opens
 * a service connection, over which the file is uploaded under a fresh GUID and downloaded into
 * memory under the same GUID. Exit code 0 means the bytes match; 1 means a failed connect or a
 * mismatch. Once the connection exists, the finally block disconnects on every path.
 */
using System;
using System.IO;
using System.Linq;
using Meldanix.Public;
using Meldanix.Services.Client;

namespace ServicesClientConnect
{
    /// <summary>
    /// Connects to the application server through the services client with a user name and
    /// password, uploads a file to the server's stream store, downloads it back, compares the two
    /// and disconnects.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 5)
            {
                Console.Error.WriteLine("usage: ServicesClientConnect <url of Service.asmx> <data source> <user> <password> <file>");
                return 2;
            }

            // Only the exception event handler sets this, so it stays null when the connect raised
            // no service exception.
            Exception refusal = null;
            ConnectProcessResults results;
            using (var connect = new ConnectProcess())
            {
                // The data source argument is passed as both of the first two ServiceLocation
                // parameters, with the service URL as the third.
                connect.ServiceLocationRequired += (sender, e) => e.ServiceLoginInformation = new ServiceLoginInformation
                {
                    ServiceLocation = new ServiceLocation(args[1], args[1], args[0]),
                    UserName = args[2],
                    Password = args[3]
                };
                connect.ServiceExceptionOccured += (sender, e) => refusal = e.Exception;
                // BeginConnect is given no callback or state, and the EndConnect call that follows
                // waits for the connect to finish.
                results = connect.EndConnect(connect.BeginConnect(null, null));
                if (!connect.ConnectSuccess)
                {
                    // The service exception's own error is preferred; otherwise the error carried
                    // in the results is used, provided results is not null.
                    IServiceError error = (refusal as ServiceException)?.Error ?? results?.Error;
                    Console.Error.WriteLine("Not connected: " + (error != null ? error.ErrorCode + ": " + error.Message
                        : refusal != null ? refusal.GetType().FullName + ": " + refusal.Message : "no answer"));
                    return 1;
                }
            }
            Console.WriteLine("Connected: session " + results.SessionId + ", user " + results.UserName + " (" + results.UserID + ")");

            // The last argument passes on whether the connect results reported an expired
            // password.
            ServiceConnection connection = ServiceConnectionFactory.CreateConnection(args[0], results.SessionId, false, results.PasswordExpired);
            try
            {
                byte[] sent = File.ReadAllBytes(args[4]);
                Guid guid = Guid.NewGuid();
                // Each transfer gets its own 65536-byte array. The process object returned by
                // EndClientProcess is disposed immediately.
                connection.EndClientProcess(connection.BeginClientProcess(new FileUploadProcess(guid, new MemoryStream(sent), new byte[65536]), null, null)).Dispose();
                Console.WriteLine("Uploaded " + sent.Length + " bytes as " + guid);

                var received = new MemoryStream();
                connection.EndClientProcess(connection.BeginClientProcess(new FileDownloadProcess(guid, received, new byte[65536], false), null, null)).Dispose();
                Console.WriteLine("Downloaded " + received.Length + " bytes: " + (received.ToArray().SequenceEqual(sent) ? "the same file" : "DIFFERENT"));
                // The byte comparison is made again to choose the exit code, and the finally block
                // runs before that value is returned.
                return received.ToArray().SequenceEqual(sent) ? 0 : 1;
            }
            finally
            {
                // Runs whether the transfer succeeded or threw, so the session is ended on failure
                // too.
                new DisconnectionProcess(connection).Disconnect();
                Console.WriteLine("Disconnected.");
            }
        }
    }
}
