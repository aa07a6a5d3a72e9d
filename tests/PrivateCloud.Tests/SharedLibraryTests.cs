/*
 * Exercises the shared libraries. FolderSync runs between two ends of a loopback socket, and
 * FileSyncHelper copies between two folders. MailServer.SendMail is tried against a minimal SMTP
 * responder, then against a closed port. Email checks and auto-start entries are also covered. The
 * sync tests use fresh temp folders with write times set explicitly, so every newer-copy-wins
 * decision depends on known timestamps.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using FileSync;
using Private.Cloud.Common;
using Xunit;

namespace PrivateCloud.Tests
{
    public class SharedLibraryTests
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so each call gets a distinct folder.
        /// </summary>
        private static string NewTempFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "pc-sync-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Parent folders are created first so nested paths such as sub/deep.txt can be written.
        /// The time is set after writing because writing would replace it.
        /// </summary>
        private static void Write(string path, string text, DateTime time)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            File.SetLastWriteTimeUtc(path, time);
        }

        [Fact]
        public void FolderSyncOverASocketGivesBothFoldersTheNewerCopies()
        {
            string client = NewTempFolder(), server = NewTempFolder();
            // The two times are an hour apart, so "recent" always wins over "old".
            DateTime old = DateTime.UtcNow.AddHours(-2), recent = DateTime.UtcNow.AddHours(-1);
            Write(Path.Combine(client, "fromclient.txt"), "c", old);
            Write(Path.Combine(client, "sub", "deep.txt"), "deep", old);
            // Both ends exclude .metadata, so this file must never reach the server.
            Write(Path.Combine(client, "skip.metadata"), "m", old);
            // changed.txt exists on both sides, and the client's copy is the newer one.
            Write(Path.Combine(client, "changed.txt"), "client new", recent);
            Write(Path.Combine(server, "changed.txt"), "server old", old);
            File.WriteAllText(Path.Combine(server, "fromserver.txt"), "s"); // the file system's own time, finer than .NET's

            // The expected 4 counts the three client files sent (fromclient, sub/deep, changed)
            // and fromserver received; skip.metadata is excluded.
            Assert.Equal(4, SyncOverSocket(client, server));

            Assert.Equal("c", File.ReadAllText(Path.Combine(server, "fromclient.txt")));
            Assert.Equal("deep", File.ReadAllText(Path.Combine(server, "sub", "deep.txt")));
            Assert.Equal("client new", File.ReadAllText(Path.Combine(server, "changed.txt")));
            Assert.Equal("client new", File.ReadAllText(Path.Combine(client, "changed.txt")));
            Assert.Equal("s", File.ReadAllText(Path.Combine(client, "fromserver.txt")));
            Assert.False(File.Exists(Path.Combine(server, "skip.metadata")));
            // Both folders now match, so a second run moves nothing.
            Assert.Equal(0, SyncOverSocket(client, server));
        }

        /// <summary>
        /// The client end calls Sync then HandleSync, the server end HandleSync then Sync. Returns the
        /// number of files the client end sent or received.
        /// </summary>
        private static int SyncOverSocket(string client, string server)
        {
            // Port 0 lets the system choose a free port, which is read back from LocalEndpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Socket clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            clientSocket.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
            // Connect completes into the listen backlog, so accepting afterwards on the same
            // thread does not block.
            Socket serverSocket = listener.AcceptSocket();

            // The server end runs on another thread because each end blocks waiting on the other.
            // Its HandleSync-then-Sync order mirrors the client's Sync-then-HandleSync, so every
            // Sync meets a HandleSync.
            Task serverSide = Task.Run(() =>
            {
                FolderSync serverSync = new FolderSync(serverSocket, server);
                serverSync.AddFileExtensiontoExclude(".metadata");
                // Only the server end turns off syncing of deletions; the client keeps its
                // default.
                serverSync.IsSyncDeletedFiles = false;
                serverSync.HandleSync();
                serverSync.Sync();
            });
            FolderSync clientSync = new FolderSync(clientSocket, client);
            clientSync.AddFileExtensiontoExclude(".metadata");
            int transferred = 0;
            // Each progress callback counts one file sent or received by the client.
            clientSync.ProgressUpdateEvent = (percent, item) => transferred++;
            clientSync.Sync();
            clientSync.HandleSync();
            // Waits up to ten seconds for the server end; a false result fails the test.
            Assert.True(serverSide.Wait(10000));
            listener.Stop();
            return transferred;
        }

        [Fact]
        public void SyncHelperCopiesMissingAndNewerFilesBothWays()
        {
            string a = NewTempFolder(), b = NewTempFolder();
            Write(Path.Combine(a, "x", "onlya.txt"), "a", DateTime.UtcNow.AddHours(-2));
            Write(Path.Combine(a, "both.txt"), "old", DateTime.UtcNow.AddHours(-2));
            Write(Path.Combine(b, "both.txt"), "new", DateTime.UtcNow.AddHours(-1));
            FileSyncHelper.SyncHelper.SyncFolder(a, b);
            Assert.Equal("a", File.ReadAllText(Path.Combine(b, "x", "onlya.txt")));
            Assert.Equal("new", File.ReadAllText(Path.Combine(a, "both.txt")));

            Write(Path.Combine(a, "both.txt"), "newest", DateTime.UtcNow);
            // The newer file is the second argument, yet its text lands in b, so SyncFile copies
            // by time rather than by argument order.
            FileSyncHelper.SyncHelper.SyncFile(Path.Combine(b, "both.txt"), Path.Combine(a, "both.txt"));
            Assert.Equal("newest", File.ReadAllText(Path.Combine(b, "both.txt")));
        }

        [Fact]
        public void SendMailReportsSentOnlyWhenTheServerTakesTheMail()
        {
            // A one-connection SMTP responder: it greets with 220, answers each command with 250,
            // answers DATA with 354, collects body lines until a lone dot, and ends on QUIT with
            // 221.
            TcpListener smtp = new TcpListener(IPAddress.Loopback, 0);
            smtp.Start();
            int port = ((IPEndPoint)smtp.LocalEndpoint).Port;
            string received = "";
            Task server = Task.Run(() =>
            {
                using (TcpClient connection = smtp.AcceptTcpClient())
                using (StreamReader input = new StreamReader(connection.GetStream()))
                using (StreamWriter output = new StreamWriter(connection.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                {
                    output.WriteLine("220 test");
                    bool inData = false;
                    string line;
                    while ((line = input.ReadLine()) != null)
                    {
                        if (inData)
                        {
                            if (line == ".") { inData = false; output.WriteLine("250 queued"); }
                            else received += line + "\n";
                        }
                        else if (line.StartsWith("DATA")) { inData = true; output.WriteLine("354 go on"); }
                        else if (line.StartsWith("QUIT")) { output.WriteLine("221 bye"); break; }
                        else output.WriteLine("250 ok");
                    }
                }
            });
            MailServerSettings settings = new MailServerSettings
            {
                SmtpHost = "127.0.0.1", SmtpPort = port.ToString(), FromEmail = "server@example.org", FromName = "Server",
                ToEmail = "admin@example.org", Subject = "Test", Body = "Hello"
            };
            // SendMail returns the string "sent" on success; the body "Hello" must then appear
            // among the received data lines.
            Assert.Equal("sent", MailServer.SendMail(settings));
            server.Wait(5000);
            smtp.Stop();
            Assert.Contains("Hello", received);

            // The listener is stopped by now, so the connection fails and the result differs from
            // "sent".
            Assert.NotEqual("sent", MailServer.SendMail(settings));
        }

        [Fact]
        public void EmailAddressesAreChecked()
        {
            Assert.True(CommonFunctions.IsValidEmail("someone@example.org"));
            Assert.False(CommonFunctions.IsValidEmail("someone at example"));
        }

        [Fact]
        public void AutoStartEntryIsSetReadAndRemoved()
        {
            // A GUID suffix keeps this entry apart from any other auto-start entry.
            string name = "PrivateCloudTest" + Guid.NewGuid().ToString("N");
            // Enabling, then disabling, with a status read after each, checks that both directions
            // take effect.
            CommonFunctions.AutoStartSoftware(name, true, "/opt/app.exe");
            Assert.True(CommonFunctions.GetAutoStartStatus(name));
            CommonFunctions.AutoStartSoftware(name, false, "/opt/app.exe");
            Assert.False(CommonFunctions.GetAutoStartStatus(name));
        }
    }
}
