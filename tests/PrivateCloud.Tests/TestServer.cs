/*
 * Prepares both server and client sides for tests; Start must run before the other helpers. Each
 * Start makes a fresh database folder and a master folder. It launches ServerHandler on loopback
 * only on the first call, keeping the port in a static field for later calls. It then creates the
 * admin in the new database and points ClientHandler at the same address and port. CreateUser,
 * SignIn and User then work against that database and server.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Cryptography;
using Private.Cloud.BLL;
using Private.Cloud.Globals;
using Private.Cloud.UI;
using Private.Cloud.UI.Client;

namespace PrivateCloud.Tests
{
    /// <summary>
    /// The server program's ServerHandler listening on loopback (started once), serving a fresh database
    /// with the admin and a master folder; ClientHandler is pointed at it.
    /// </summary>
    public static class TestServer
    {
        /// <summary>
        /// Null until the first Start; later Starts reuse it because the listener thread keeps
        /// running.
        /// </summary>
        private static string port;
        public static string MasterFolder;

        public static void Start()
        {
            TestDatabase.NewFolder();
            MasterFolder = Path.Combine(Environment.CurrentDirectory, "master");
            Directory.CreateDirectory(MasterFolder);
            if (port == null)
            {
                // A probe listener on port 0 finds a free port, then stops so that ServerHandler
                // can bind it.
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port.ToString();
                probe.Stop();
                ServerHandler.IP = "127.0.0.1";
                ServerHandler.Port = port;
                // A background thread does not keep the test process alive. The loop waits until
                // the server reports Listening, so no client connects early.
                new Thread(ServerHandler.StartListening) { IsBackground = true }.Start();
                while (ServerHandler.State != ServerState.Listening)
                    Thread.Sleep(50);
            }
            // Each Start has a new database, so the admin is created again with an encrypted
            // password and the master folder.
            new BLLUser().CreateAdminUser("admin", CryptographyHelper.GetCryptedText("adminpw", true), MasterFolder, "127.0.0.1", MasterFolder, port, "admin@example.org");
            ClientHandler.ParentForm = null;
            ClientHandler.ServerIP = "127.0.0.1";
            ClientHandler.Port = port;
        }

        public static string CreateUser(string userName, string password)
        {
            string folder = MasterFolder + "\\" + userName; // as the server window builds it
            Directory.CreateDirectory(folder);
            new BLLUser().CreateUser(userName, CryptographyHelper.GetCryptedText(password, true), folder);
            // Reads the new user back and returns the USERID from the first row.
            return new BLLUser().GetUserDetail(userName).Rows[0]["USERID"].ToString();
        }

        public static UserInfo SignIn(string userName, string password)
        {
            UserInfo clientInfo = new UserInfo();
            clientInfo.UserName = userName;
            clientInfo.Password = CryptographyHelper.GetCryptedText(password, true);
            clientInfo.MachineName = Environment.MachineName;
            // Sends a Login message to the server set in Start; the returned info carries the
            // encrypted password.
            ClientHandler.StartCommunication(MessageType.Login, clientInfo, "");
            return clientInfo;
        }

        public static DataRow User(string userName)
        {
            // Rows[0] throws when no user has this name, so callers get a row only for existing
            // users.
            return new BLLUser().GetUserDetail(userName).Rows[0];
        }
    }
}
