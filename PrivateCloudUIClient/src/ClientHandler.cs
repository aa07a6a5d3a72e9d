/*
 * Runs the client side of a folder-sync protocol over one TCP connection per request.
 * StartCommunication connects, asks whether the user is active, then hands the socket to one
 * Handle* method. Each Handle* method sends a "COMMAND[length]" header, waits for the OK token,
 * sends the payload and reads a typed reply. CheckFolderChanges compares the server's stored XML
 * tree of DirectoryEntry nodes with a fresh scan of the local folder. It fills the static upload
 * table, the delete dictionaries and the download list, which HandleUpload then turns into a zip
 * transfer and a FolderChanges message. Because all of this is static and StartCommunication
 * clears the change lists in its finally block, an upload sends only what the most recent
 * CheckFolderChanges left behind. Outcomes reach callers through State, ErrorText and status text
 * posted to the parent form.
 */
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using System.Collections;
using System.Collections.Specialized;
using System.Security.AccessControl;
using System.Collections.Generic;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;

using Private.Cloud.BLL;
using Private.Cloud.Globals;
using FileSync;

namespace Private.Cloud.UI.Client
{
    /// <summary>
    /// All members are static except GetStreams and SendResponse, and those two also write the
    /// static m_writer and m_reader. One StartCommunication call at a time therefore owns every
    /// shared field.
    /// </summary>
    public class ClientHandler
    {
        /// <summary>
        /// Result of the most recent exchange. StartCommunication resets it to None,
        /// ConnectCallback sets Connected or Unavailable, and the handlers set ActionSuccess,
        /// Authenticated, Unavailable or Disconnected. Callers read it after StartCommunication
        /// returns.
        /// </summary>
        public static ClientState State = ClientState.None;
        /// <summary>
        /// Set only by GetStreams from a TcpClient. SendResponse and the TcpClient overload of Send
        /// write here, while all Socket-based exchanges in this class bypass it.
        /// </summary>
        public static NetworkStream m_writer = null;
        public static StreamReader m_reader = null;
        /// <summary>
        /// Fallback receive size used by ReceiveData when the announced payload length is zero.
        /// </summary>
        public const int BufferSize = 256;
        /// <summary>
        /// StartCommunication resets and waits on this event. ConnectCallback sets it in its
        /// finally block, so the wait ends whether the connect succeeds or fails.
        /// </summary>
        private static ManualResetEvent connectDone = new ManualResetEvent(false);
        private static ManualResetEvent sendDone = new ManualResetEvent(false);
        private static ManualResetEvent receiveDone = new ManualResetEvent(false);

        /// <summary>
        /// Upload work list with the columns type, label, bytesSize, filepath and permissions. It
        /// is filled by AddFilesToUpload or AddChangeFile and set to null in StartCommunication's
        /// finally block. HandleUpload treats null as nothing to upload, and the Add methods
        /// recreate the table when needed.
        /// </summary>
        private static DataTable dtUploadChanges = new DataTable();
        private static DataTable dtDownloadChanges = new DataTable();

        /// <summary>
        /// Keyed by EntryId, with the server's DirectoryEntry XML as value. CompareForUpload starts
        /// from a copy of every server entry and removes each one found locally, so the entries
        /// left over are sent as deletions by GetFilesToDelete.
        /// </summary>
        private static ListDictionary FilesToDeleteOnServer = new ListDictionary();
        /// <summary>
        /// Counterpart to FilesToDeleteOnServer that CompareForDownload fills. In this class it
        /// only feeds the change test in CheckFolderChanges.
        /// </summary>
        private static ListDictionary FilesToDeleteOnClient = new ListDictionary();
        /// <summary>
        /// Download records joined by separator1, each holding separator2-separated fields.
        /// DownloadFiles sends the whole string to the server, and it is reset to empty after every
        /// StartCommunication call.
        /// </summary>
        private static string filesToDownloadOnClient = "";

        public static UserInfo ClientInfo;
        public static string status = "";
        public static string ErrorText = "";
        public static string SyncChangesSummary = "";

        public static int TotalSize = 0;
        public static int TotalSizeSentOrReceived = 0;
        /// <summary>
        /// Percentage from 0 to 100 that SendFileToServer recomputes after each chunk it sends.
        /// </summary>
        public static int Progress = 0;
        /// <summary>
        /// ServerIP must be an IPv4 literal and Port an integer string. StartCommunication parses
        /// both on every call, and a parse failure lands in its catch block as State Disconnected.
        /// </summary>
        public static string ServerIP = "";
        public static string Port = "";

        public static FileStream m_client_log;

        /// <summary>
        /// Target for status and progress updates. UpdateStatus skips the update when this is null,
        /// but HandleSync and SendFileToServer call it directly.
        /// </summary>
        public static frmPrivateCloudClientUI ParentForm;
        public static FolderSync folderSync;

        // Update progress bar in Status Strip with given message 
        public static void UpdateStatus(string statusText, bool showTimeStamp, bool showProgressBar)
        {
            // Control.Invoke runs UpdateParentStatus on the form's UI thread and blocks the caller
            // until it returns. With no ParentForm, the message is dropped.
            if(ParentForm != null)
            ParentForm.Invoke(new UpdateUIControl(ParentForm.UpdateParentStatus), new object[] { statusText, showTimeStamp, showProgressBar });
        }

        public void GetStreams(TcpClient client)
        {
            // Although this is an instance method, it assigns the static fields, so every
            // ClientHandler instance shares one stream.
            m_writer = client.GetStream();
            m_reader = new StreamReader(m_writer);
            
        }

        public void SendResponse(string response)
        {
            // ASCII encoding turns each non-ASCII character into a single '?' byte.
            Byte[] sendBytes = Encoding.ASCII.GetBytes(response);
            m_writer.Write(sendBytes, 0, sendBytes.Length);
        }

        /// <summary>
        /// Performs exactly one request per connection. The connection is started with
        /// BeginConnect, but the method blocks until it completes, so the whole call is
        /// synchronous. The finally block closes the socket and empties every change list. A second
        /// upload therefore needs a new CheckFolderChanges first.
        /// </summary>
        public static void StartCommunication(MessageType message, UserInfo clientInfo, string extraData)
        {
            // Create a TCP/IP socket.
            IPAddress ipAddress;
            IPEndPoint ipLocalEndPoint;

            // InterNetwork limits the connection to IPv4, which matches the IPAddress.Parse of
            // ServerIP below.
            Socket client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                UpdateStatus("Connecting to server...", true, false);
                // Clearing State here keeps a result from the previous call from being mistaken
                // for this call's outcome.
                State = ClientState.None;
                // The event must be reset before BeginConnect so that WaitOne waits for this
                // connection attempt and not for a signal left over from the last one.
                connectDone.Reset();

                ClientInfo = clientInfo;

                ipAddress = IPAddress.Parse(ServerIP);
                ipLocalEndPoint = new IPEndPoint(ipAddress, Int32.Parse(Port));
                // The socket is passed as the async state so that ConnectCallback can call
                // EndConnect on it.
                client.BeginConnect(ipLocalEndPoint, new AsyncCallback(ConnectCallback), client);

                // Blocks until ConnectCallback signals, whether it succeeded or failed.
                connectDone.WaitOne();
                // This message is posted before State is checked. The test that follows alone
                // decides whether any request is sent.
                UpdateStatus("Connected to server...", true, false);

                if (State == ClientState.Connected)
                {
                    // The inquiry runs first on the same socket. The requested action is
                    // dispatched only when the server's ACTIVESTATERESPONSE sets
                    // ClientInfo.IsActive to true.
                    if (isUserActive(client, clientInfo.UserName))
                    {
                        string requestData;

                        switch (message)
                        {
                            case MessageType.Login:
                                // Login payload: user name, password and machine name joined by
                                // separator1.
                                requestData = clientInfo.UserName + AppGlobals.separator1 + clientInfo.Password + AppGlobals.separator1 + clientInfo.MachineName;
                                
                                HandleLogin(client, message, requestData);
                                break;

                            case MessageType.Logout:
                                HandleLogout(client, message, clientInfo.UserName);
                                break;

                            case MessageType.UploadFile:
                                HandleUpload(client, message, clientInfo);
                                break;

                            case MessageType.UploadAllAndReset:
                                HandleUpload(client, message, clientInfo);
                                break;

                            case MessageType.SaveSettings:
                                // When no local scan has been stored, the last structure received
                                // from the server is saved instead.
                                string serverStruct = clientInfo.UserFolderStructure;
                                if(serverStruct == null || serverStruct == "")
                                    serverStruct = clientInfo.ServerFolderStructure;
                                
                                // Field order is user, folder path, machine, auto-sync flag, sync
                                // time, structure, sharing flag and notifier flag. The bools are
                                // concatenated through ToString, so they travel as "True" or
                                // "False", which is what bool.Parse in GetServerData also accepts.
                                requestData = clientInfo.UserName + AppGlobals.separator1 + clientInfo.FolderPath + AppGlobals.separator1
                                                            + System.Environment.MachineName + AppGlobals.separator1
                                                            + clientInfo.IsAutoSynchronize + AppGlobals.separator1 + clientInfo.AutoSynchTime
                                                            + AppGlobals.separator1 + serverStruct + AppGlobals.separator1 + clientInfo.IsAllowSharing
                                                            + AppGlobals.separator1 + clientInfo.IsShowSyncNotifier;
                                HandleSaveSettings(client, message, requestData);
                                break;
                                
                            case MessageType.RemoveSharing:
                                requestData = clientInfo.UserName + AppGlobals.separator1 + extraData;
                                HandleRemoveSharing(client, message, requestData);
                                break;
                                
                            case MessageType.Sync:
                                // A sync request carries only the numeric user id.
                                requestData = clientInfo.UserId.ToString();
                                HandleSync(client, message, requestData);
                                break;

                            case MessageType.SaveSharing:
                                requestData = clientInfo.UserId.ToString();
                                HandleSaveSharing(client, message, extraData);
                                break;

                            case MessageType.LoadSharing:
                                requestData = clientInfo.UserId.ToString();
                                HandleLoadSharingSettings(client, message, requestData);
                                break;
                                
                            case MessageType.RenameFile:
                                // The rename payload is the user id followed by the caller's
                                // extraData.
                                requestData = clientInfo.UserId.ToString() + AppGlobals.separator1 + extraData;
                                HandleRenameFile(client, message, requestData);
                                break;
                                
                            case MessageType.ChangePwd:
                                // Only the new password is passed here. HandleChangePwd builds the
                                // full payload itself.
                                HandleChangePwd(client, message, extraData);
                                break;
                        }
                    }
                    else
                    {
                        // isUserActive may already have set Unavailable when the OK token failed.
                        // This line replaces that value, so callers see InActive in both cases.
                        State = ClientState.InActive;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception escaping the handlers ends as Disconnected, with its log text
                // appended to ErrorText.
                State = ClientState.Disconnected;
                ErrorText += AppGlobals.GetLogText(ex, "Server", "");
            }
            finally
            {
                // Runs on every path, including the ones where a handler already closed the
                // socket. The following resets ensure that the next call starts with no pending
                // uploads, deletions or downloads.
                Close(client);
                dtUploadChanges = null;
                FilesToDeleteOnServer.Clear();

                dtDownloadChanges = null;
                FilesToDeleteOnClient.Clear();

                filesToDownloadOnClient = "";
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread once the connect attempt finishes. It only records the
        /// outcome in State and ErrorText and then releases the waiting StartCommunication.
        /// </summary>
        private static void ConnectCallback(IAsyncResult ar)
        {
            try
            {
                // Retrieve the socket from the state object.
                Socket client = (Socket)ar.AsyncState;
                // Complete the connection.
                client.EndConnect(ar);
                State = ClientState.Connected;
            }
            catch (SocketException se)
            {
                State = ClientState.Unavailable;
                ErrorText += AppGlobals.GetLogText(se, "Server", "");
            }
            catch (Exception ex)
            {
                State = ClientState.Unavailable;
                ErrorText += AppGlobals.GetLogText(ex, "Server", "");
            }
            finally
            {
                // Signal that the connection has been made.
                connectDone.Set();
            }
        }

        /// <summary>
        /// Exchange: the ACTIVESTATEINQUIRY header, an OK token, the user name, then a typed reply
        /// read by GetServerData. If the reply is not ACTIVESTATERESPONSE, IsActive keeps whatever
        /// value ClientInfo already held.
        /// </summary>
        private static bool isUserActive(Socket client, string userName)
        {
            SendCommandToServer(client, MessageType.ActiveStateInquiry, userName);
            if (!GetServerOK(client))
            {
                State = ClientState.Unavailable;
                Close(client);
                return false;
            }
            Send(client, userName);
            GetServerData(client);
            return ClientInfo.IsActive;
        }

        /// <summary>
        /// The payload goes out only after the header is acknowledged. GetServerData then sets
        /// Authenticated for a FOLDER reply or Disconnected for INCORRECTPWD. Any other reply
        /// leaves State at Connected.
        /// </summary>
        private static void HandleLogin(Socket client, MessageType message, string data)
        {
            SendCommandToServer(client, message, data);
            if (!GetServerOK(client))
            {
                State = ClientState.Unavailable;
                Close(client);
            }
            else
            {
                Send(client, data);
                GetServerData(client);
            }
        }

        /// <summary>
        /// Order of the session: start header and user id, renames pushed by the server, the
        /// FolderSync exchange, then shared-file permissions. Each step reads from the same socket
        /// in turn, so the steps cannot be reordered without matching changes on the server side.
        /// </summary>
        private static void HandleSync(Socket client, MessageType message, string data)
        {
            State = ClientState.Synchronizing;
            UpdateStatus("Folder synchronizing is starting...", false, false);
            SendCommandToServer(client, message, data);
            if (!GetServerOK(client))
            {
                State = ClientState.Unavailable;
                Close(client);
            }
            else
            {
                
                Send(client, data);

                // Server-side renames are applied to local files before FolderSync scans the
                // folder, so the scan already sees the server's names.
                HandleServerFileRenaming(client);

                folderSync = new FolderSync(client, ClientInfo.FolderPath);
                // ParentForm is used here without a null check, so a sync without a parent form
                // throws and ends as Disconnected.
                folderSync.ProgressUpdateEvent = new SyncProgressUpdateEvent(ClientHandler.ParentForm.UpdateProgress);
                // Files with these extensions are left out of the FolderSync comparison.
                folderSync.AddFileExtensiontoExclude(".metadata");
                folderSync.AddFileExtensiontoExclude(".getvmetadata");
                folderSync.Sync();
                // SyncSummary is a static value that is read after each FolderSync phase to show
                // that phase's result.
                UpdateStatus(FileSync.FolderSync.SyncSummary, true, true);
                folderSync.HandleSync();
                
                UpdateStatus(FileSync.FolderSync.SyncSummary, true, true);

                // After the sync, the server sends one permission list terminated by
                // AppGlobals.prefix, which is applied to local files and folders.
                string permissions = ReceiveWithPrefix(client);
                ApplySharedFilePermissions(permissions);

                State = ClientState.ActionSuccess;
            }
            
        }

        /// <summary>
        /// The server first sends either a RENAMEFILE list or NORENAMEDFILES, terminated by the
        /// prefix. Each is answered with OK plus prefix. The rename list is acknowledged once after
        /// all moves and again after the RENAMEFILEEND marker. Any other text gets no answer.
        /// </summary>
        private static void HandleServerFileRenaming(Socket client)
        {
            string response;
            response = ReceiveWithPrefix(client);

            if (response.StartsWith(AppGlobals.cmdRENAMEFILE))
            {
                response = response.Replace(AppGlobals.cmdRENAMEFILE + " ", "").Trim();

                string msg = response;
                // Records are separated by separator2. Each record is type, old path and new path
                // separated by separator3, for example "file", "C:\Sync\a.txt", "C:\Sync\b.txt". A
                // record with fewer than three fields throws IndexOutOfRangeException, which ends
                // the call as Disconnected.
                string[] msgs = msg.Split(Convert.ToChar(AppGlobals.separator2));
                foreach (string msgValue in msgs)
                {
                    if (msgValue.Trim() != "")
                    {
                        string[] msgDetails = msgValue.Split(Convert.ToChar(AppGlobals.separator3));
                        string type = msgDetails[0];
                        string oldFilePath = msgDetails[1];
                        string newFilePath = msgDetails[2];

                        if (type.ToLower() == "file")
                        {
                            // A missing source is skipped silently. If the target already exists,
                            // File.Move or Directory.Move throws, and that also ends the call as
                            // Disconnected.
                            if (File.Exists(oldFilePath)) File.Move(oldFilePath, newFilePath);
                        }
                        else if (type.ToLower() == "folder")
                        {
                            if (Directory.Exists(oldFilePath)) Directory.Move(oldFilePath, newFilePath);
                        }
                    }
                }
                Send(client, AppGlobals.cmdOKAY + AppGlobals.prefix);

                response = ReceiveWithPrefix(client);
                if (response.Equals(AppGlobals.cmdRENAMEFILEEND))
                {
                    Send(client, AppGlobals.cmdOKAY + AppGlobals.prefix);
                }
            }
            else
            {
                if (response.Equals(AppGlobals.cmdNORENAMEDFILES))
                {
                    Send(client, AppGlobals.cmdOKAY + AppGlobals.prefix);
                }
            }
        }

        /// <summary>
        /// After the header and payload are both acknowledged, the locally cached folder settings
        /// are wiped. The next login then has to reload them from the server's FOLDER reply.
        /// </summary>
        private static void HandleLogout(Socket client, MessageType message, string data)
        {
            SendCommandToServer(client, message, data);
            if (!GetServerOK(client))
            {
                State = ClientState.Unavailable;
                Close(client);
            }
            else
            {
                Send(client, data);
                // The first OK only acknowledges the header. This second OK confirms that the
                // server performed the logout, and a failure here is reported as Disconnected
                // instead of Unavailable.
                if (!GetServerOK(client))
                {
                    State = ClientState.Disconnected;
                    Close(client);
                }
                else
                {
                    ClientInfo.IsAutoSynchronize = false;
                    ClientInfo.IsDownloadDone = false;
                    ClientInfo.FolderPath = "";

                    ClientInfo.ServerFolderStructure = "";
                    ClientInfo.UserFolderStructure = "";
                    ClientInfo.MachineName = "";

                    State = ClientState.ActionSuccess;
                }
            }

        }
        /// <summary>
        /// Uses the same two-acknowledgement pattern as logout: OK for the header, then OK for the
        /// completed action.
        /// </summary>
        private static void HandleRemoveSharing(Socket client, MessageType message, string data)
        {
            SendCommandToServer(client, message, data);
            if (!GetServerOK(client))
            {
                State = ClientState.Unavailable;
                Close(client);
            }
            else
            {
                Send(client, data);
                if (!GetServerOK(client))
                {
                    State = ClientState.Disconnected;
                    Close(client);
                }
                else
                {
                	State = ClientState.ActionSuccess;	
                }
            }
        }
        /// <summary>
        /// Takes three acknowledgements: one for the header, one for the sharing data, and one
        /// after the user id is sent with the prefix terminator.
        /// </summary>
        private static void HandleSaveSharing(Socket client, MessageType message, string data)
        {
            SendCommandToServer(client, message, data);
            if (!GetServerOK(client))
            {
                State = ClientState.Unavailable;
                Close(client);
            }
            else
            {
                Send(client, data);
                if (!GetServerOK(client))
                {
                    State = ClientState.Disconnected;
                    Close(client);
                }
                else
                {
                    Send(client, ClientInfo.UserId.ToString() + AppGlobals.prefix);
                    if (!GetServerOK(client))
                    {
                        State = ClientState.Disconnected;
                        Close(client);
                    }
                    else
                    {
                        State = ClientState.ActionSuccess;	
                    }
                }
            }
        }
        
        /// <summary>
        /// Reads one typed reply. For SHARINGSETTINGS, GetServerData stores the settings, using an
        /// empty string when the server answers "NOTHING SHARED". ActionSuccess is set regardless
        /// of which reply type arrived.
        /// </summary>
        private static void HandleLoadSharingSettings(Socket client, MessageType message, string data)
        {
            SendCommandToServer(client, message, data);
            if (!GetServerOK(client))
            {
                State = ClientState.Unavailable;
                Close(client);
            }
            else
            {
                Send(client, data);
                GetServerData(client);
                State = ClientState.ActionSuccess;	
            }
        }
        /// <summary>
        /// After the server confirms, the local scan becomes the server baseline, so the next
        /// CheckFolderChanges compares against what was just saved.
        /// </summary>
        private static void HandleSaveSettings(Socket client, MessageType message, string data)
        {
            SendCommandToServer(client, message, data);
            if (!GetServerOK(client))
            {
                State = ClientState.Unavailable;
                Close(client);
            }
            else
            {
                Send(client, data);
                if (!GetServerOK(client))
                {
                    State = ClientState.Disconnected;
                    Close(client);
                }
                else
                {
                    if (ClientInfo.UserFolderStructure != null && ClientInfo.UserFolderStructure != "")
                        ClientInfo.ServerFolderStructure = ClientInfo.UserFolderStructure;

                    State = ClientState.ActionSuccess;
                }
            }
        }

        /// <summary>
        /// Steps: download anything missing, zip the rows in dtUploadChanges, announce the count,
        /// stream the zip, then send the folder structure and delete list as a FolderChanges
        /// message. Every failed OK closes the socket and returns early, leaving State as
        /// Unavailable. Exceptions end as Disconnected.
        /// </summary>
        private static void HandleUpload(Socket client, MessageType message, UserInfo clientInfo)
        {
            string filesToUpload = "";
            string files = "";
            string fileExtractPaths = "";

            try
            {
                State = ClientState.Synchronizing;
                UpdateStatus("Folder synchronizing is starting...", false, false);
                // The flag is set to true after DownloadFiles returns, whether or not it
                // downloaded anything. DownloadFiles logs its own errors and does not rethrow
                // them.
                if (!clientInfo.IsDownloadDone)
                {
                    UpdateStatus("Checking if files are missing in local folder...", false, false);
                    DownloadFiles(client);
                    clientInfo.IsDownloadDone = true;
                }

                UpdateStatus("Checking for files for upload...", false, false);
                if (dtUploadChanges != null)
                {
                    // The zip is built in the process's current directory. CurrentFilePath is the
                    // absolute path of that archive, which TransferFile later splits into folder
                    // and name.
                    filesToUpload = PrepareFilesForUpload(out fileExtractPaths);
                    ClientInfo.CurrentFilePath = System.Environment.CurrentDirectory + "\\" + filesToUpload;
                    ClientInfo.CurrentFileName = filesToUpload;
                    // Announces the row count in brackets, for example "[3]", or "[0]" when there
                    // is nothing to upload.
                    files = "[" + dtUploadChanges.Rows.Count + "]";

                    UpdateStatus(dtUploadChanges.Rows.Count.ToString() + " file(s) or folder(s) to upload...", false, false);
                }
                else
                {
                    files = "[0]";
                    UpdateStatus("No files to upload...", false, false);
                }

                UpdateStatus("Sending necessary information to server...", false, false);
                // The header's length is taken from this exact string, so the payload sent after
                // the OK must be built identically.
                SendCommandToServer(client, message, clientInfo.UserName + AppGlobals.separator1
                                + files + AppGlobals.separator1 + fileExtractPaths);

                if (!GetServerOK(client))
                {
                    State = ClientState.Unavailable;
                    Close(client);
                    return;
                }

                Send(client, clientInfo.UserName + AppGlobals.separator1 + files + AppGlobals.separator1 + fileExtractPaths);
                UpdateStatus("Waiting for server response...", false, false);
                if (!GetServerOK(client))
                {
                    State = ClientState.Unavailable;
                    Close(client);
                    return;
                }
                else
                {
                    UpdateStatus("Server replied...", false, false);
                }

                //Process Files in dtUploadChanges - Uploading goes here --------------------------------
                if (dtUploadChanges != null)
                {
                    UpdateStatus("Initiating upload session with server ...", true, true);
                    // Sends the framed zip archive. The server's OK afterwards confirms receipt
                    // before the folder-change message starts.
                    TransferFile(client);

                    UpdateStatus("Waiting for server response...", false, true);
                    if (!GetServerOK(client))
                    {
                        State = ClientState.Unavailable;
                        Close(client);
                        return;
                    }
                }

                // Payload: the local structure XML, the machine name, and either the
                // GetFilesToDelete list or "0" when nothing is to be deleted on the server.
                string data = clientInfo.UserFolderStructure + AppGlobals.separator1 + System.Environment.MachineName
                                + AppGlobals.separator1 + GetFilesToDelete();
                UpdateStatus("Sending necessary information to server...", false, true);
                SendCommandToServer(client, MessageType.FolderChanges, data);  //Send the client folder structure
                if (!GetServerOK(client))
                {
                    State = ClientState.Unavailable;
                    Close(client);
                    return;
                }
                Send(client, data); 

                UpdateStatus("Waiting for server response...", false, true);
                // Whatever typed reply comes back is applied to ClientInfo by GetServerData.
                GetServerData(client);

                // The structure just sent becomes the baseline for the next comparison.
                clientInfo.ServerFolderStructure = clientInfo.UserFolderStructure;

                if (dtUploadChanges != null)
                {
                    // Removes the zip from the working directory. SendFileToServer deletes only
                    // its own hidden copy.
                    if (File.Exists(filesToUpload)) File.Delete(filesToUpload);
                }
                UpdateStatus("Uploading complete...", true, false);
                State = ClientState.ActionSuccess;
            }
            catch (Exception ex)
            {
                ErrorText += AppGlobals.GetLogText(ex, "Server", "");
                State = ClientState.Disconnected;
            }
        }

        private static void HandleRenameFile(Socket client, MessageType message, string data)
        {
            SendCommandToServer(client, message, data);
            if (!GetServerOK(client))
            {
                State = ClientState.Unavailable;
                Close(client);
            }
            else
            {
                Send(client, data);
                if (!GetServerOK(client))
                {
                    State = ClientState.Disconnected;
                    Close(client);
                }
                else
                {
                    State = ClientState.ActionSuccess;
                }
            }
        }
        
        /// <summary>
        /// Payload: user id, new password, current password. ClientInfo.Password changes only after
        /// the second OK, so a rejected change keeps the old password for later logins.
        /// </summary>
        private static void HandleChangePwd(Socket client, MessageType message, string data)
        {
            string newPw = data;
            data = ClientInfo.UserId.ToString() + AppGlobals.separator1 + newPw + AppGlobals.separator1 + ClientInfo.Password;

            SendCommandToServer(client, message, data);
            if (!GetServerOK(client))
            {
                State = ClientState.Unavailable;
                Close(client);
            }
            else
            {
                Send(client, data);
                if (!GetServerOK(client))
                {
                    State = ClientState.Disconnected;
                    Close(client);
                }
                else
                {
                    ClientInfo.Password = newPw;
                    State = ClientState.ActionSuccess;
                }
            }
        }

        /// <summary>
        /// Sends nothing when the download list is empty. Otherwise it sends the list, receives the
        /// server's archive into the working directory and extracts it into the sync folder. Errors
        /// are logged and posted as status, then swallowed, so HandleUpload continues with the
        /// upload.
        /// </summary>
        private static void DownloadFiles(Socket client)
        {
            try
            {
                if (filesToDownloadOnClient == "")
                {
                    return;
                }

                // Every record ends with separator1, so the split leaves one empty element at the
                // end. Two records "a<s1>b<s1>" give three elements, and the count shown is 2.
                string[] files = filesToDownloadOnClient.Split(Convert.ToChar(AppGlobals.separator1));
                // Format: user name, separator2, machine name, then the whole download list in
                // square brackets.
                string data = ClientInfo.UserName + AppGlobals.separator2 + System.Environment.MachineName + "[" + filesToDownloadOnClient + "]";

                UpdateStatus((files.Length - 1).ToString() + " file(s) or folder(s) missing...", false, false);
                UpdateStatus("Initiating download session with server...", true, true);
                SendCommandToServer(client, MessageType.DownloadFiles, data);

                UpdateStatus("Waiting for server response...", false, true);
                if (!GetServerOK(client))
                {
                    State = ClientState.Unavailable;
                    Close(client);
                    return;
                }
                else
                {
                    UpdateStatus("Server replied...", false, true);
                }

                UpdateStatus("Sending necessary information...", false, true);
                Send(client, data);

                UpdateStatus("Waiting for server response...", false, true);
                if (!GetServerOK(client))
                {
                    State = ClientState.Unavailable;
                    Close(client);
                    return;
                }
                else
                {
                    UpdateStatus("Server replied...", false, true);
                }

                UpdateStatus("Downloading files from server...", false, true);
                // The archive is saved under the name carried in the frame header.
                // CopyFoldersToGivenPath opens "<UserName>_upload.zip", so extraction finds the
                // download only when the header used that name.
                ReadDataFromServer(client, ClientInfo.FolderPath);
                CopyFoldersToGivenPath(ClientInfo.FolderPath, ClientInfo.UserName, "");

                ClientInfo.IsDownloadDone = true;

                UpdateStatus("Downloading complete...", true, false);
            }
            catch (Exception ex)
            {
                UpdateStatus(ex.Message, false, false);
                ErrorText += AppGlobals.GetLogText(ex, "Server", "");
            }
        }

        /// <summary>
        /// Each record is the entry's type text followed directly by its EntryId key and
        /// separator2. For example, type "file" and key "12" give "file12&lt;s2&gt;". "0" stands
        /// for an empty list.
        /// </summary>
        private static string GetFilesToDelete()
        {
            string files = "";
            XmlDocument xmlDoc;

            foreach (DictionaryEntry value in FilesToDeleteOnServer)
            {
                // Each stored value is a single DirectoryEntry element, so ChildNodes[0] is that
                // element and ["type"] is its type child.
                xmlDoc = new XmlDocument { XmlResolver = null };
                xmlDoc.LoadXml(value.Value.ToString());
                files += xmlDoc.ChildNodes[0]["type"].InnerText + value.Key.ToString() + AppGlobals.separator2;
            }
            if (files == "") files = "0";
            return files;
        }

        /// <summary>
        /// The input may begin with the SHAREFOLDERRIGHTS command and a space. After that come
        /// records separated by separator2, each "Folder=" or "File=" followed by path, read, write
        /// and delete flags separated by separator3. An empty string or a bare command applies
        /// nothing.
        /// </summary>
        private static void ApplySharedFilePermissions(string permissions)
        {
            string type = "";
            if (permissions.Length > 0)
            {
                permissions = permissions.Replace(AppGlobals.cmdSHAREFOLDERRIGHTS + " ", "");
                if (permissions.Length == 0) return;

                // A record with fewer than four fields, including an empty one left by a trailing
                // separator2, throws IndexOutOfRangeException. That exception ends the sync as
                // Disconnected before ActionSuccess is set.
                string[] shares = permissions.Split(Convert.ToChar(AppGlobals.separator2));
                foreach (string share in shares)
                {
                    // Anything that does not start with "Folder=" is treated as a file record.
                    if (share.StartsWith("Folder=")) type = "Folder";
                    else type = "File";

                    string value = share.Replace(type + "=", "").Trim();
                    string[] values = value.Split(Convert.ToChar(AppGlobals.separator3));
                    string path = values[0];
                    string read = values[1];
                    string write = values[2];
                    string delete = values[3];

                    if (type.Equals("Folder"))
                    {
                        // The flags are rejoined with the one-character separator2, for example
                        // "1<s2>0<s2>1". This gives the 0, 2 and 4 positions that
                        // GetPermissionValue reads.
                        AssignDirectoryPermissions(path, (read + AppGlobals.separator2 + write + AppGlobals.separator2 + delete));
                    }
                    else if (type.Equals("File"))
                    {
                        AssignFilePermissions(path, (read + AppGlobals.separator2 + write + AppGlobals.separator2 + delete));
                    }
                }
            }
        }
        /// <summary>
        /// Walks the server's structure XML alongside the local folder tree and applies the
        /// permissions stored for each matching entry. An empty structure does nothing.
        /// </summary>
        private static void SetFolderPermissions()
        {
            string _serverFolderStructure = ClientInfo.ServerFolderStructure;
            if (_serverFolderStructure == "") return;

            XmlDocument xmlDoc = new XmlDocument { XmlResolver = null };
            xmlDoc.LoadXml(_serverFolderStructure);
            SetPermissions(xmlDoc.ChildNodes[0], ClientInfo.FolderPath);
        }

        /// <summary>
        /// Matches each local directory and file by name against the direct DirectoryEntry children
        /// of oParent, then recurses into matched directories only. Empty permissions and "1|1|1"
        /// mean full rights, so nothing is denied for them. Errors are logged and end this level's
        /// walk.
        /// </summary>
        private static void SetPermissions(XmlNode oParent, string strPath)
        {
            try
            {
                DirectoryInfo root = new DirectoryInfo(strPath + "\\");
                DirectoryInfo[] dirArr = root.GetDirectories();

                for (int j = 0; j < dirArr.Length; j++)
                {
                    DirectoryInfo dir = dirArr[j];
                    string _expression = "DirectoryEntry[label='" + dir.Name + "']";
                    // An XPath string literal cannot contain its own quote character, so names
                    // with an apostrophe are turned into a concat() expression.
                    if (dir.Name.Contains("'")) _expression = "DirectoryEntry[label=" + ParseXpathString(dir.Name) + "]";

                    XmlNode _oSelectedNode = oParent.SelectSingleNode(_expression);
                    if (_oSelectedNode != null)
                    {
                        if (_oSelectedNode["permissions"].InnerText != ""
                            && _oSelectedNode["permissions"].InnerText != "1|1|1")
                            AssignDirectoryPermissions(dir.FullName, _oSelectedNode["permissions"].InnerText);
                        SetPermissions(_oSelectedNode, strPath + "\\" + dir.Name);
                    }
                }

                FileInfo[] fileArr = root.GetFiles();
                for (int i = 0; i < fileArr.Length; i++)
                {
                    FileInfo file = fileArr[i];
                    string _expression = "DirectoryEntry[label='" + file.Name + "']";
                    if (file.Name.Contains("'")) _expression = "DirectoryEntry[label=" + ParseXpathString(file.Name) + "]";

                    XmlNode _oSelectedNode = oParent.SelectSingleNode(_expression);
                    if (_oSelectedNode != null)
                    {
                        if (_oSelectedNode["permissions"].InnerText != ""
                            && _oSelectedNode["permissions"].InnerText != "1|1|1")
                            AssignFilePermissions(file.FullName, _oSelectedNode["permissions"].InnerText);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorText += AppGlobals.GetLogText(ex, "Server", "");
            }
        }

        /// <summary>
        /// Example: "it's" first becomes it',"'",'s and is then wrapped to concat('','it',"'",'s'),
        /// which XPath evaluates back to "it's". The leading '' argument keeps concat valid even
        /// when the name has only one part.
        /// </summary>
        private static string ParseXpathString(string input)
        {
            if (!input.Contains("'"))
                return input;
            else
            {
                input = input.Replace("'", "',\"'\",'");
                input = "concat('','" + input + "')";

                return input;
            }
        }

        private static void AssignDirectoryPermissions(string strPath, string permission)
        {
            string path = strPath;
            string account = System.Environment.UserDomainName + "\\" + System.Environment.UserName;

            DirectoryInfo dInfo = new DirectoryInfo(path);
            DirectorySecurity dSecurity = dInfo.GetAccessControl();
            string user = "";
            user = System.Environment.UserName;
            
            if (!GetPermissionValue(Permission.Read, permission))
                dSecurity.ResetAccessRule(new FileSystemAccessRule(account,
                                                        FileSystemRights.ReadAndExecute,
                                                        AccessControlType.Deny));
            if (!GetPermissionValue(Permission.Write, permission))
                dSecurity.ResetAccessRule(new FileSystemAccessRule(account,
                                                        FileSystemRights.Write,
                                                        AccessControlType.Deny));
            if (!GetPermissionValue(Permission.Delete, permission))
                dSecurity.ResetAccessRule(new FileSystemAccessRule(account,
                                                        FileSystemRights.DeleteSubdirectoriesAndFiles,
                                                        AccessControlType.Deny));

            dInfo.SetAccessControl(dSecurity);
        }

        /// <summary>
        /// Same rule as AssignDirectoryPermissions, applied to a single file's security descriptor.
        /// </summary>
        private static void AssignFilePermissions(string strPath, string permission)
        {
            string path = strPath;
            string account = System.Environment.UserDomainName + "\\" + System.Environment.UserName;

            FileInfo fInfo = new FileInfo(path);
            FileSecurity fSecurity = fInfo.GetAccessControl();

            if (!GetPermissionValue(Permission.Read, permission))
                fSecurity.ResetAccessRule(new FileSystemAccessRule(account,
                                                        FileSystemRights.ReadAndExecute,
                                                        AccessControlType.Deny));
            if (!GetPermissionValue(Permission.Write, permission))
                fSecurity.ResetAccessRule(new FileSystemAccessRule(account,
                                                        FileSystemRights.Write,
                                                        AccessControlType.Deny));
            if (!GetPermissionValue(Permission.Delete, permission))
                fSecurity.ResetAccessRule(new FileSystemAccessRule(account,
                                                        FileSystemRights.DeleteSubdirectoriesAndFiles,
                                                        AccessControlType.Deny));

            fInfo.SetAccessControl(fSecurity);
        }

        /// <summary>
        /// Reads single characters at positions 0, 2 and 4. For "1|0|1": read is true, write is
        /// false because position 2 holds '0', and delete is true. An empty string grants
        /// everything. Non-empty strings shorter than five characters make Substring throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static bool GetPermissionValue(Permission permission, string data)
        {
            if (data == "") return true;
            else if (permission == Permission.Read) return (data.Substring(0, 1) == "1");
            else if (permission == Permission.Write) return (data.Substring(2, 1) == "1");
            else if (permission == Permission.Delete) return (data.Substring(4) == "1");
            else return true;
        }

        /// <summary>
        /// Values are stored as strings. A key that already exists in copy makes ListDictionary.Add
        /// throw ArgumentException.
        /// </summary>
        private static void CopyDictionary(ListDictionary source, ListDictionary copy)
        {
            foreach (DictionaryEntry entry in source)
                copy.Add(entry.Key.ToString(), entry.Value.ToString());
        }

        /// <summary>
        /// source holds the server's entries and updated holds the local ones, both keyed by
        /// EntryId. Every server entry starts as a deletion and is removed when a local entry has
        /// the same key, label, depth, type and path. Local entries with no match are added to
        /// filesToUpload, except those in the shared area. The work is a nested loop that parses
        /// both XML fragments on every pair.
        /// </summary>
        private static void CompareForUpload(ListDictionary source, ListDictionary updated, ref string filesToUpload)
        {
            bool fileFound;
            string split = AppGlobals.separator2;
            ListDictionary foldersColl = new ListDictionary();
            int count = 0;

            XmlDocument xmlDoc1;
            XmlDocument xmlDoc2;
            XmlNodeList xmlNodes1;
            XmlNodeList xmlNodes2;

            try
            {
                // Server entries that are never matched below remain here and are sent to the
                // server as deletions.
                CopyDictionary(source, FilesToDeleteOnServer);
                foreach (DictionaryEntry value2 in updated)
                {
                    fileFound = false;

                    foreach (DictionaryEntry value1 in source)
                    {
                        xmlDoc1 = new XmlDocument { XmlResolver = null };
                        xmlDoc2 = new XmlDocument { XmlResolver = null };

                        // Each value is a lone DirectoryEntry fragment, so wrapping it in a
                        // Directory element gives LoadXml a single root to parse.
                        xmlDoc1.LoadXml("<Directory>" + value1.Value.ToString() + "</Directory>");
                        xmlDoc2.LoadXml("<Directory>" + value2.Value.ToString() + "</Directory>");

                        xmlNodes1 = xmlDoc1.GetElementsByTagName("DirectoryEntry");
                        xmlNodes2 = xmlDoc2.GetElementsByTagName("DirectoryEntry");

                        if(value2.Key.ToString() == value1.Key.ToString())
                        {
                            // The Depth attribute must match as well, so an item with the same
                            // name at another nesting level is not treated as the same entry.
                            if (xmlNodes2.Count > 0 && xmlNodes2[0]["label"].InnerText == xmlNodes1[0]["label"].InnerText
                                && xmlNodes2[0].Attributes["Depth"].Value == xmlNodes1[0].Attributes["Depth"].Value)
                            {
                                if (xmlNodes2[0]["type"].InnerText == xmlNodes1[0]["type"].InnerText
                                    && xmlNodes2[0]["filepath"].InnerText == xmlNodes1[0]["filepath"].InnerText)
                                {
                                    if (xmlNodes2[0]["type"].InnerText == "file")
                                    {
                                        if (xmlNodes2[0]["bytesSize"].InnerText == xmlNodes2[0]["bytesSize"].InnerText) { }
                                        else
                                        {
                                            // Upload record format: type, label, filepath and
                                            // bytesSize separated by separator2, ending in
                                            // separator1. AddFilesToUpload reads the fields in
                                            // this order.
                                            filesToUpload += xmlNodes1[0]["type"].InnerText + split + xmlNodes1[0]["label"].InnerText
                                                            + split + xmlNodes1[0]["filepath"].InnerText +
                                                           split + xmlNodes1[0]["bytesSize"].InnerText + AppGlobals.separator1;
                                        }
                                        FilesToDeleteOnServer.Remove(value1.Key);
                                        fileFound = true; break;
                                    }
                                    else
                                    {
                                        FilesToDeleteOnServer.Remove(value1.Key);
                                        fileFound = true; break;
                                    }
                                }
                            }
                        }
                        else if (xmlNodes2.Count > 0
                            && (xmlNodes2[0]["label"].InnerText.ToLower() == "shared"
                                || xmlNodes2[0]["filepath"].InnerText.ToLower().Contains("\\shared")))
                        {
                            if (FilesToDeleteOnServer.Contains(value1.Key)) FilesToDeleteOnServer.Remove(value1.Key);
                        }
                    }

                    if (!fileFound)
                    {
                        xmlDoc2 = new XmlDocument { XmlResolver = null };
                        xmlDoc2.LoadXml("<Directory>" + value2.Value.ToString() + "</Directory>");
                        xmlNodes2 = xmlDoc2.GetElementsByTagName("DirectoryEntry");

                        if (xmlNodes2[0]["label"].InnerText.ToLower() != "shared"
                            && !xmlNodes2[0]["filepath"].InnerText.ToLower().Contains("\\shared"))
                        {
                            if (xmlNodes2[0]["type"].InnerText == "folder")
                            {
                                // An entry is skipped when it already exists on disk inside a
                                // folder queued earlier, because zipping that folder already
                                // includes it.
                                if (!CheckFileExistInFolders(foldersColl
                                    , xmlNodes2[0]["filepath"].InnerText, xmlNodes2[0]["label"].InnerText, xmlNodes2[0]["type"].InnerText))
                                {
                                    filesToUpload += xmlNodes2[0]["type"].InnerText + split + xmlNodes2[0]["label"].InnerText
                                                        + split + xmlNodes2[0]["filepath"].InnerText + AppGlobals.separator1;
                                    // Queued folders are remembered by path under an increasing
                                    // integer key, so later entries can be checked against them.
                                    foldersColl.Add(count++, xmlNodes2[0]["filepath"].InnerText);
                                }
                            }
                            else
                            {
                                if (!CheckFileExistInFolders(foldersColl
                                    , xmlNodes2[0]["filepath"].InnerText, xmlNodes2[0]["label"].InnerText, xmlNodes2[0]["type"].InnerText))
                                {
                                    filesToUpload += xmlNodes2[0]["type"].InnerText + split + xmlNodes2[0]["label"].InnerText
                                                    + split + xmlNodes2[0]["filepath"].InnerText + split + xmlNodes2[0]["bytesSize"].InnerText +
                                                    AppGlobals.separator1;
                                }
                            }
                        }
                        else
                        {
                            // Unmatched entries in the shared area are neither uploaded nor
                            // deleted on the server.
                            FilesToDeleteOnServer.Remove(value2.Key);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorText += AppGlobals.GetLogText(ex, "Server", "");
                // Once the comparison fails partway, the delete list cannot be trusted, so it is
                // emptied.
                FilesToDeleteOnServer.Clear(); //Don't delete any files
            }
        }

        /// <summary>
        /// Checks, for each folder queued for upload, whether the entry already exists on disk
        /// under that folder. For a file with filePath "C:\Sync\A", label "x.txt" and queued folder
        /// "C:\Sync\A", the path tested is "C:\Sync\A\x.txt". If that file exists, the method
        /// returns true. An empty queue always returns false.
        /// </summary>
        private static bool CheckFileExistInFolders(ListDictionary foldersColl, string filePath, string entryName, string entryType)
        {
            string pathNow = "";
            string subpath;
            foreach (DictionaryEntry value in foldersColl)
            {
                subpath = value.Value.ToString();

                if (entryType == "folder")
                {
                    subpath = subpath.Replace(filePath + "\\", "");
                    pathNow = Path.Combine(filePath, subpath);

                    if (Directory.Exists(pathNow)) return true;

                }
                else
                {
                    if (subpath == filePath)
                    {
                        pathNow = Path.Combine(subpath, entryName);
                    }
                    else
                    {
                        subpath = subpath.Replace(filePath + "\\", "");
                        pathNow = Path.Combine(filePath + "\\" + subpath, entryName);
                    }

                    if (File.Exists(pathNow)) return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Mirrors CompareForUpload in the other direction. Each server entry with no matching
        /// local key, label, depth, type and path is queued for download, unless a folder above it
        /// is already queued. FilesToDeleteOnClient starts as a copy of the server entries and
        /// loses each matched key.
        /// </summary>
        private static void CompareForDownload(ListDictionary source, ListDictionary updated, ref string filesToDownload)
        {
            bool fileFound;
            string split = AppGlobals.separator2;

            try
            {
                CopyDictionary(source, FilesToDeleteOnClient);

                XmlDocument xmlDoc1;
                XmlDocument xmlDoc2;
                XmlNodeList xmlNodes1;
                XmlNodeList xmlNodes2;

                foreach (DictionaryEntry value1 in source)
                {
                    fileFound = false;

                    foreach (DictionaryEntry value2 in updated)
                    {
                        if(value1.Key.ToString() == value2.Key.ToString())
                        {
                            xmlDoc1 = new XmlDocument { XmlResolver = null };
                            xmlDoc2 = new XmlDocument { XmlResolver = null };

                            // In this method xmlDoc1 holds the local entry and xmlDoc2 holds the
                            // server entry, the reverse of the variable order in CompareForUpload.
                            xmlDoc1.LoadXml("<Directory>" + value2.Value.ToString() + "</Directory>");
                            xmlDoc2.LoadXml("<Directory>" + value1.Value.ToString() + "</Directory>");

                            xmlNodes1 = xmlDoc1.GetElementsByTagName("DirectoryEntry");
                            xmlNodes2 = xmlDoc2.GetElementsByTagName("DirectoryEntry");

                            if (xmlNodes2.Count > 0 && xmlNodes2[0]["label"].InnerText == xmlNodes1[0]["label"].InnerText
                                && xmlNodes2[0].Attributes["Depth"].Value == xmlNodes1[0].Attributes["Depth"].Value)
                            {
                                if (xmlNodes2[0]["type"].InnerText == xmlNodes1[0]["type"].InnerText
                                    && xmlNodes2[0]["filepath"].InnerText == xmlNodes1[0]["filepath"].InnerText)
                                {

                                    if (xmlNodes2[0]["type"].InnerText == "file")
                                    {
                                        if (xmlNodes2[0]["bytesSize"].InnerText == xmlNodes2[0]["bytesSize"].InnerText) { }
                                        else
                                        {
                                            // File records for download order the fields as type,
                                            // filepath, label and bytesSize, unlike upload
                                            // records, which put label before filepath.
                                            filesToDownload += xmlNodes1[0]["type"].InnerText + split + xmlNodes1[0]["filepath"].InnerText
                                                            + split + xmlNodes1[0]["label"].InnerText + split + xmlNodes1[0]["bytesSize"].InnerText +
                                                           AppGlobals.separator1;
                                        }
                                        FilesToDeleteOnClient.Remove(value2.Key);
                                        fileFound = true; break;
                                    }
                                    else
                                    {
                                        FilesToDeleteOnClient.Remove(value2.Key);
                                        fileFound = true; break;
                                    }
                                }
                            }
                        }
                    }
                    if (!fileFound)
                    {
                        xmlDoc2 = new XmlDocument { XmlResolver = null };
                        xmlDoc2.LoadXml("<Directory>" + value1.Value.ToString() + "</Directory>");
                        xmlNodes2 = xmlDoc2.GetElementsByTagName("DirectoryEntry");

                        //Add to download - can be folder or file
                        if (xmlNodes2[0]["type"].InnerText == "folder")
                        {
                            string fileToMove = xmlNodes2[0]["filepath"].InnerText;
                            if (!CheckIfParentFolderIsInDownloadList(filesToDownload, fileToMove))
                            {
                                // Folder records for download are type, label and filepath.
                                // CheckIfParentFolderIsInDownloadList reads field 2, which here is
                                // the folder's own path.
                                filesToDownload += xmlNodes2[0]["type"].InnerText + split + xmlNodes2[0]["label"].InnerText
                                        + split + xmlNodes2[0]["filepath"].InnerText + AppGlobals.separator1;
                            }
                        }
                        else
                        {
                            string fileToMove = xmlNodes2[0]["filepath"].InnerText;
                            // A file that changed its size locally gets a new entry but is not missing: it is uploaded, not overwritten.
                            if (File.Exists(fileToMove + "\\" + xmlNodes2[0]["label"].InnerText))
                                continue;
                            // Subfolders and files under a folder that is already queued are left
                            // out, since downloading the folder brings them along.
                            if (!CheckIfParentFolderIsInDownloadList(filesToDownload, fileToMove))
                            {
                                filesToDownload += xmlNodes2[0]["type"].InnerText + split + xmlNodes2[0]["filepath"].InnerText
                                        + split + xmlNodes2[0]["label"].InnerText + split + xmlNodes2[0]["bytesSize"].InnerText +
                                        AppGlobals.separator1;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorText += AppGlobals.GetLogText(ex, "Server", "");
                FilesToDeleteOnClient.Clear(); //Don't delete any files
            }
        }

        /// <summary>
        /// Reads field 2 of each record and strips ClientInfo.FolderPath from both it and
        /// folderName. It returns true when folderName begins with that record's path. Example with
        /// FolderPath "C:\Sync" and a queued "C:\Sync\A": "C:\Sync\A\B" becomes "\A\B", and since
        /// "\A" + "\B" equals "\A\B", the result is true. "C:\Sync\C" gives "\C", which does not
        /// equal "\A\C", so the result is false.
        /// </summary>
        private static bool CheckIfParentFolderIsInDownloadList(string filesToDownload, string folderName)
        {
            if (filesToDownload == "") return false;

            string[] filesToDownloadList = filesToDownload.Split(Convert.ToChar(AppGlobals.separator1));
            foreach (string fileToDownload in filesToDownloadList)
            {
                if (fileToDownload == "") continue;

                string[] fileValues = fileToDownload.Split(Convert.ToChar(AppGlobals.separator2));
                string filePath = fileValues[2];

                filePath = filePath.Replace(ClientInfo.FolderPath, "");
                folderName = folderName.Replace(ClientInfo.FolderPath, "");
                // A record whose path is the sync root itself becomes empty and is skipped, so the
                // root does not count as a parent of everything.
                if (filePath == "") continue;

                string subFilePath = folderName.Replace(filePath, "");
                if ((filePath + subFilePath) == folderName) return true;
            }
            return false;
        }

        private static void ConvertXmlToArrays(XmlNode currentXML, ListDictionary current, ref string newEntryId)
        {
            try
            {
                XmlNodeList elemList = currentXML.SelectNodes("DirectoryEntry");

                foreach (XmlNode element in elemList)
                {
                    if (element.Attributes["EntryId"] == null)
                    {
                        newEntryId = newEntryId.Substring(0, 1) + (int.Parse(newEntryId.Substring(1)) + 1);
                        current.Add(newEntryId, element.OuterXml);
                    }
                    else
                        current.Add(element.Attributes["EntryId"].Value, element.OuterXml);

                    if (element.HasChildNodes)
                    {
                        ConvertXmlToArrays(element, current, ref newEntryId);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorText += AppGlobals.GetLogText(ex, "Server", "");
            }
        }

        /// <summary>
        /// Example: CurrentFilePath "D:\App\bob_upload.zip" becomes the folder "D:/App/" and the
        /// name "bob_upload.zip". The sent name is "bob_upload.zip#bob_upload.zip". A receiver such
        /// as ReadDataFromServer keeps only the part before the last "#".
        /// </summary>
        private static void TransferFile(Socket client)
        {

            string newFileName, fileName, filePath;
            string fileName2 = ClientInfo.CurrentFilePath;
            fileName2 = fileName2.Replace("\\", "/");
            fileName = fileName2;

            filePath = "";
            filePath = filePath + fileName.Substring(0, fileName.LastIndexOf("/")) + "/";

            fileName = ClientInfo.CurrentFileName;

            newFileName = ClientInfo.CurrentFileName + "#" + fileName;

            SendFileToServer(client, filePath, fileName, newFileName);
        }

        /// <summary>
        /// Receives one framed file and writes it to the working directory. The frame is a 4-byte
        /// total length and a 4-byte name length, in this machine's byte order as BitConverter
        /// reads them, followed by the ASCII name and the file bytes. Afterwards it sends
        /// "SUCCESS". On a socket error the partial file is deleted, the socket is closed and
        /// status is set, without rethrowing.
        /// </summary>
        private static void ReadDataFromServer(Socket client, string clientfolderpath)
        {
            UpdateStatus("Uploading started...", false, false);
            int recv;

            BinaryWriter Writer = null;
            string Name = "";

            string receiveStatus = "";
            // 16 × 1024 × 1024 = 16,777,216 bytes per receive.
            int bufferSize = (16 * 1024) * 1024;

            try
            {
                string str = "";
                bool boolPacket = true;
                int totalLength, fileLength, rFileNameLength, LeftData;
                Byte[] buffer = new Byte[bufferSize];

                receiveStatus = str = "Data Receiving";

                // The header is parsed from this first read alone, so at least 8 bytes plus the
                // name length must arrive in it.
                recv = client.Receive(buffer);
                // If socket has no data, client is probably disconnected, so let's break the connection
                if (recv == 0)
                {
                    client.Close();
                    return;
                }
                else if (recv == 3)
                {
                    string chk = System.Text.Encoding.ASCII.GetString(buffer);
                    if (chk.Substring(0, recv) == "END") return;
                }

                totalLength = BitConverter.ToInt32(buffer, 0);
                rFileNameLength = BitConverter.ToInt32(buffer, 4);

                string sentName = Encoding.ASCII.GetString(buffer, 8, rFileNameLength);

                fileLength = 8 + rFileNameLength;
                // Example: a 29-byte name and a first read of 1,000 bytes give a header of 37
                // bytes, leaving 963 file bytes already in the buffer.
                LeftData = recv - fileLength;
                // Everything from the last "#" onward is removed, and Path.GetFileName drops any
                // directory part, so the file is written by bare name into the working directory.
                Name = Path.GetFileName(sentName.Substring(0, sentName.LastIndexOf("#")));

                string fileNameToSave = Name;
                // The old file is deleted first because FileMode.Append would otherwise add to its
                // contents.
                if (File.Exists(fileNameToSave)) File.Delete(fileNameToSave);
                Writer = new BinaryWriter(File.Open(fileNameToSave, FileMode.Append));

                Writer.Write(buffer, fileLength, LeftData);

                while (true)
                {
                    // LeftData counts the file bytes written so far. The loop ends once it reaches
                    // the announced total.
                    if (LeftData < (totalLength))
                    {
                        recv = client.Receive(buffer);
                        // A zero-byte read means the peer closed early. It is raised as
                        // ConnectionReset so the catch below removes the partial file.
                        if (recv == 0)
                            throw new SocketException((int)SocketError.ConnectionReset);
                        Writer.Write(buffer, 0, recv);
                        LeftData += recv;
                    }
                    else
                    {
                        Writer.Close();
                        receiveStatus = str = "Data Receiving Completed";
                        Byte[] sendBytes = System.Text.Encoding.ASCII.GetBytes("SUCCESS");
                        int bytesSent = client.Send(sendBytes, sendBytes.Length, SocketFlags.None);
                        return;
                    }
                }
            }

            catch (SocketException ex)
            {
                // DownloadFiles then goes on to CopyFoldersToGivenPath, which logs its own failure
                // when the archive is missing.
                if (Writer != null) Writer.Close();
                if (File.Exists(Name)) File.Delete(Name);
                Console.WriteLine(ex.Message);
                if (client != null) client.Close();

                switch (ex.SocketErrorCode)
                {
                    case SocketError.AccessDenied:
                        status = "Access Denied by server end."; break;
                    case SocketError.Interrupted:
                        status = "Interrupted."; break;
                    case SocketError.InvalidArgument:
                        status = "Invalid Argument."; break;
                    case SocketError.OperationAborted:
                        status = "Operation Aborted."; break;
                    case SocketError.TooManyOpenSockets:
                        status = "Too Many Open Sockets."; break;

                    case SocketError.AddressAlreadyInUse:
                        status = "Address Already In Use."; break;
                    case SocketError.AddressNotAvailable:
                        status = "Address Not Available."; break;

                    case SocketError.ConnectionAborted:
                        status = "Connection aborted by server."; break;
                    case SocketError.ConnectionRefused:
                        status = "Connection refused by server."; break;
                    case SocketError.ConnectionReset:
                        status = "Connection Reset."; break;

                    case SocketError.DestinationAddressRequired:
                        status = "Destination Address Required."; break;

                    case SocketError.Disconnecting:
                        status = "Disconnecting."; break;

                    case SocketError.HostDown:
                        status = "Target Host is Down."; break;
                    case SocketError.HostNotFound:
                        status = "Target Host Not Found."; break;
                    case SocketError.HostUnreachable:
                        status = "Target Host Unreachable."; break;

                    case SocketError.InProgress:
                        status = "In Progress."; break;

                    case SocketError.NetworkDown:
                        status = "Network Down."; break;
                    case SocketError.NetworkReset:
                        status = "Network Reset."; break;
                    case SocketError.NetworkUnreachable:
                        status = "Network Unreachable."; break;
                    case SocketError.NoBufferSpaceAvailable:
                        status = "No Buffer Space Available."; break;
                    case SocketError.NoData:
                        status = "No Data."; break;
                    case SocketError.NotConnected:
                        status = "Not Connected."; break;
                    case SocketError.NotInitialized:
                        status = "Not Initialized."; break;
                    case SocketError.NotSocket:
                        status = "Not Socket."; break;

                    case SocketError.Shutdown:
                        status = "Socket already Shutdown."; break;

                    case SocketError.WouldBlock:
                        status = "Too Many Open Sockets."; break;
                    default:
                        status = "Have some unknown problem in Socket."; break;
                }
            }
            catch (Exception ex)
            {
                ErrorText += AppGlobals.GetLogText(ex, "Server", "");
                if (Writer != null) Writer.Close();
                if (File.Exists(Name)) File.Delete(Name);
            }
        }
        /// <summary>
        /// Extracts "&lt;username&gt;_upload.zip" from the working directory into the sync folder
        /// and then deletes the archive. A failed delete is logged separately, so it does not count
        /// as a failed extraction.
        /// </summary>
        private static void CopyFoldersToGivenPath(string clientfolderpath, string username, string serverfolderpath)
        {
            string filename;
            try
            {
                filename = username + "_upload.zip";
                ExtractZipFile(filename, clientfolderpath, serverfolderpath);
                try
                {
                    File.Delete(filename);
                }
                catch (Exception ex) {
                    ErrorText += AppGlobals.GetLogText(ex, "Server", "");
                }
            }
            catch (Exception ex1)
            {
                ErrorText += AppGlobals.GetLogText(ex1, "Server", "");
            }
        }

        //Extract Zip File
        private static void ExtractZipFile(string archiveFilenameIn, string outFolder, string serverfolderpath)
        {
            ZipFile zf = null;
            try
            {
                FileStream fs = File.OpenRead(archiveFilenameIn);

                zf = new ZipFile(fs);

                foreach (ZipEntry zipEntry in zf)
                {
                    if (!zipEntry.IsFile) {
                        if (zipEntry.Size == 0) {
                            string dirPath = outFolder + "\\" + zipEntry.Name;
                            if (AppGlobals.IsPathInsideFolder(dirPath, outFolder))
                                System.IO.Directory.CreateDirectory(dirPath);
                        }
                        continue; // Ignore directories
                    }
                    // Zip names use '/', so they are converted to Windows separators before being
                    // joined to the Comment path.
                    string entryFileName = zipEntry.Name.Replace("/", "\\");
                    string fname = entryFileName.Substring((entryFileName.LastIndexOf("\\") + 1));
                    
                    byte[] readBuffer = new byte[4096];

                    String fullZipToPath = "";
                    string folderName = "";

                    if (zipEntry.Comment != null)
                    {
                        // The Comment holds the folder the file was zipped from, as CompressFolder
                        // sets it. Entries whose resulting target falls outside outFolder are
                        // skipped.
                        fullZipToPath = zipEntry.Comment + "\\" + entryFileName;
                        if (!AppGlobals.IsPathInsideFolder(fullZipToPath, outFolder)) continue;
                    }
                    folderName = Path.GetDirectoryName(fullZipToPath);

                    if (folderName.Length > 0)
                    {
                        Directory.CreateDirectory(folderName);
                    }

                    // Unzip file in buffered chunks. This is just as fast as unpacking to a buffer the full size
                    // of the file, but does not waste memory.
                    // The "using" will close the stream even if an exception occurs.
                    using (Stream zipStream = zf.GetInputStream(zipEntry))
                    using (FileStream streamWriter = File.Create(fullZipToPath))
                    {
                        StreamUtils.Copy(zipStream, streamWriter, readBuffer);
                    }
                }

            }
            finally
            {
                if (zf != null)
                {
                    // With IsStreamOwner set, Close also disposes the FileStream opened at the
                    // start of the method.
                    zf.IsStreamOwner = true; // Makes close also shut the underlying stream
                    zf.Close(); // Ensure we release resources
                }
            }
        }
        /// <summary>
        /// Copies the file to a hidden temporary file named newFileName in the working directory
        /// and streams it. The first Send carries the 8-byte header, the name and the first chunk
        /// of up to 16 MiB, and later chunks follow without framing. Example for a 41,943,040-byte
        /// file: 16,777,216 bytes (40%), then 16,777,216 more (80%), then 8,388,608 (100%).
        /// </summary>
        private static void SendFileToServer(Socket client, string folderPath, string oldFileName, string newFileName)
        {
            int buff = (16 * 1024) * 1024;
            BinaryReader Reader = null;
            string FilePath = "";

            try
            {
                string CurrentDir = "";
                string filename = "";
                CurrentDir = folderPath;
                filename = oldFileName;
                
                // The copy overwrites any leftover temporary file, and marking it Hidden keeps it
                // out of normal directory listings while it is being sent.
                if (File.Exists(newFileName)) File.Delete(newFileName);
                File.Copy(folderPath + oldFileName, newFileName, true);
                File.SetAttributes(newFileName, FileAttributes.Hidden);

                FilePath = newFileName;

                if (FilePath.Length == 0) return;

                Reader = new BinaryReader(File.Open(FilePath, FileMode.Open));

                int currentPacketLength;
                byte[] filesize;

                if (Reader.BaseStream.Length <= buff)
                {
                    filesize = new byte[Reader.BaseStream.Length];

                    Reader.Read(filesize, 0, (int)Reader.BaseStream.Length);
                    currentPacketLength = (int)Reader.BaseStream.Length;
                }
                else
                {
                    filesize = new byte[buff];
                    Reader.Read(filesize, 0, buff);
                    currentPacketLength = buff;
                }

                // The length is cast to int, so the frame can describe files of up to int.MaxValue
                // bytes.
                var b = BitConverter.GetBytes((int)Reader.BaseStream.Length);                       //File Length
                // The name length is counted in characters. It equals the byte count because ASCII
                // encodes each character as one byte.
                var b1 = BitConverter.GetBytes(newFileName.Length);                                  //Path Length
                var f = Encoding.ASCII.GetBytes(newFileName);                                        //Relative File Path
                var f1 = new byte[8 + f.Length + filesize.Length];

                b.CopyTo(f1, 0);
                b1.CopyTo(f1, 4);
                f.CopyTo(f1, 8);
                filesize.CopyTo(f1, 8 + f.Length);
                // Header and first chunk go out in one Send, which matches the receiver's parsing
                // of its first read.
                client.Send(f1);

                int count = 1;
                int TotalLength = (int)Reader.BaseStream.Length;

                // The progress is computed in float before truncating to int. Integer division
                // would give 0 until the last chunk.
                Progress = (int)(((float)currentPacketLength / TotalLength) * 100);
                ClientHandler.ParentForm.UpdateProgress(Progress, newFileName);

                while (currentPacketLength < Reader.BaseStream.Length)
                {
                    if ((currentPacketLength + buff) <= Reader.BaseStream.Length)
                    {
                        Reader.Read(filesize, 0, buff);
                        currentPacketLength = currentPacketLength + buff;

                        // Update Progress
                        Progress = (int)(((float)currentPacketLength / TotalLength) * 100);
                        ClientHandler.ParentForm.UpdateProgress(Progress, newFileName);
                        client.Send(filesize);
                    }
                    else
                    {
                        byte[] remainBytes = new byte[(int)Reader.BaseStream.Length - currentPacketLength];
                        Reader.Read(remainBytes, 0, (int)Reader.BaseStream.Length - currentPacketLength);
                        currentPacketLength = (int)Reader.BaseStream.Length;

                        // Update Progress
                        Progress = (int)(((float)currentPacketLength / TotalLength) * 100);
                        ClientHandler.ParentForm.UpdateProgress(Progress, newFileName);
                        client.Send(remainBytes);
                    }
                    count++;
                }
                Reader.Close();
                File.Delete(newFileName);

                Byte[] sendBytes = Encoding.ASCII.GetBytes("SUCCESS");
                // Blocks until the server replies. The bytes are read into sendBytes and not
                // examined.
                int bytesSent = client.Receive(sendBytes, sendBytes.Length, SocketFlags.None);

                // The current-file fields are cleared once a transfer has finished.
                ClientInfo.CurrentFileName = "";
                ClientInfo.CurrentFilePath = "";
                ClientInfo.CurrentFolderName = "";
            }
            catch (SocketException ex)
            {
                // The exception is not rethrown. HandleUpload then waits for OK on the closed
                // socket, and the ObjectDisposedException that follows ends the upload as
                // Disconnected.
                Console.WriteLine(ex.Message);
                if (Reader != null) Reader.Close();
                if (client != null) client.Close();
                if (File.Exists(FilePath)) File.Delete(FilePath);
                if (File.Exists(newFileName)) File.Delete(newFileName);

                switch (ex.SocketErrorCode)
                {
                    case SocketError.AccessDenied:
                        status = "Access Denied by server end."; break;
                    case SocketError.Interrupted:
                        status = "Interrupted."; break;
                    case SocketError.InvalidArgument:
                        status = "Invalid Argument."; break;
                    case SocketError.OperationAborted:
                        status = "Operation Aborted."; break;
                    case SocketError.TooManyOpenSockets:
                        status = "Too Many Open Sockets."; break;

                    case SocketError.AddressAlreadyInUse:
                        status = "Address Already In Use."; break;
                    case SocketError.AddressNotAvailable:
                        status = "Address Not Available."; break;

                    case SocketError.ConnectionAborted:
                        status = "Connection aborted by server."; break;
                    case SocketError.ConnectionRefused:
                        status = "Connection refused by server."; break;
                    case SocketError.ConnectionReset:
                        status = "Connection Reset."; break;

                    case SocketError.DestinationAddressRequired:
                        status = "Destination Address Required."; break;

                    case SocketError.Disconnecting:
                        status = "Disconnecting."; break;

                    case SocketError.HostDown:
                        status = "Target Host is Down."; break;
                    case SocketError.HostNotFound:
                        status = "Target Host Not Found."; break;
                    case SocketError.HostUnreachable:
                        status = "Target Host Unreachable."; break;

                    case SocketError.InProgress:
                        status = "In Progress."; break;

                    case SocketError.NetworkDown:
                        status = "Network Down."; break;
                    case SocketError.NetworkReset:
                        status = "Network Reset."; break;
                    case SocketError.NetworkUnreachable:
                        status = "Network Unreachable."; break;
                    case SocketError.NoBufferSpaceAvailable:
                        status = "No Buffer Space Available."; break;
                    case SocketError.NoData:
                        status = "No Data."; break;
                    case SocketError.NotConnected:
                        status = "Not Connected."; break;
                    case SocketError.NotInitialized:
                        status = "Not Initialized."; break;
                    case SocketError.NotSocket:
                        status = "Not Socket."; break;

                    case SocketError.Shutdown:
                        status = "Socket already Shutdown."; break;

                    case SocketError.WouldBlock:
                        status = "Too Many Open Sockets."; break;
                    default:
                        status = "Have some unknown problem in Socket."; break;
                }
            }
            catch (IOException e)
            {
                // HandleUpload's catch turns this rethrow into State Disconnected and appends the
                // error to ErrorText.
                status = e.Message;
                if (Reader != null) Reader.Close();
                if (File.Exists(FilePath)) File.Delete(FilePath);
                if (File.Exists(newFileName)) File.Delete(newFileName);
                throw; // the upload stops: the server has not got the file
            }
        }

        /// <summary>
        /// Sends only the header "COMMAND[n]", where n is data.Length. For example, a 20-character
        /// login payload gives cmdLOGIN + "[20]". The payload itself goes out separately after the
        /// server's OK. Exceptions are logged and not rethrown, so the caller still goes on to wait
        /// for the OK.
        /// </summary>
        private static void SendCommandToServer(Socket client, MessageType message, string data)
        {
            try
            {
                int dataLength = data.Length;
                switch (message)
                {
                    case MessageType.ActiveStateInquiry:
                        Send(client, AppGlobals.cmdACTIVESTATEINQUIRY + "[" + dataLength.ToString() + "]");
                        break;

                    //The following commands must match with the ones in ServerHandler
                    case MessageType.Login:
                        Send(client, AppGlobals.cmdLOGIN + "[" + dataLength.ToString() + "]");
                        break;

                    case MessageType.Logout:
                        Send(client, AppGlobals.cmdLOGOUT + "[" + dataLength.ToString() + "]");
                        break;

                    case MessageType.UploadFile:
                        Send(client, AppGlobals.cmdUPLOAD + "[" + dataLength.ToString() + "]");
                        break;

                    case MessageType.UploadAllAndReset:
                        Send(client, AppGlobals.cmdUPLOADALL + "[" + dataLength.ToString() + "]");
                        break;

                    case MessageType.SaveSettings:
                        Send(client, AppGlobals.cmdSAVESETTINGS + "[" + dataLength.ToString() + "]");
                        break;

                    case MessageType.FolderChanges:
                        Send(client, AppGlobals.cmdFOLDERCHANGES + "[" + dataLength.ToString() + "]");
                        break;

                    case MessageType.DownloadFiles:
                        Send(client, AppGlobals.cmdDOWNLOADFILES + "[" + dataLength.ToString() + "]");
                        break;

                    case MessageType.SharedFolders:
                        Send(client, AppGlobals.cmdSHAREDFOLERS + "[" + dataLength.ToString() + "]");
                        break;

                    case MessageType.RemoveSharing:
                        Send(client, AppGlobals.cmdREMOVESHARING + "[" + dataLength.ToString() + "]");
                        break;

                    case MessageType.Sync:
                        Send(client, AppGlobals.cmdSYNCSESSIONSTART + "[" + dataLength.ToString() + "]");
                        break;
                        
                    case MessageType.SaveSharing:
                        Send(client, AppGlobals.cmdSAVESHARING + "[" + dataLength.ToString() + "]");
                        break;
                        
                    case MessageType.LoadSharing:
                        Send(client, AppGlobals.cmdLOADSHARING + "[" + dataLength.ToString() + "]");
                        break;
                        
                    case MessageType.RenameFile:
                        Send(client, AppGlobals.cmdRENAMEFILE + "[" + dataLength.ToString() + "]");
                        break;
                        
                    case MessageType.ChangePwd:
                        Send(client, AppGlobals.cmdCHANGEPWD + "[" + dataLength.ToString() + "]");
                        break;
                }
            }
            catch (Exception ex)
            {
                ErrorText += AppGlobals.GetLogText(ex, "Server", "");
            }
        }

        /// <summary>
        /// ASCII turns every non-ASCII character into one '?' byte, so the byte count always equals
        /// the data.Length announced in the header.
        /// </summary>
        private static void Send(Socket client, string data)
        {
            // Convert the string message to Byte[] message.
            byte[] bufferMessage = Encoding.ASCII.GetBytes(data);

            client.Send(bufferMessage, bufferMessage.Length, SocketFlags.None);
        }

        /// <summary>
        /// The client argument is not used; the bytes go to the static m_writer, so GetStreams must
        /// have run first.
        /// </summary>
        private static void Send(TcpClient client, string response)
        {
            Byte[] sendBytes = Encoding.ASCII.GetBytes(response);
            m_writer.Write(sendBytes, 0, sendBytes.Length);
        }

        /// <summary>
        /// Receives as many bytes as the OK token is long and compares them with it. Any other text
        /// of that length, or a shorter read, returns false.
        /// </summary>
        private static bool GetServerOK(Socket client)
        {
            string msg = AppGlobals.cmdOKAY;
            Byte[] sendBytes = Encoding.ASCII.GetBytes(msg);
            int numBytes = sendBytes.Length;
            Byte[] buffer = new Byte[numBytes];
            client.Receive(buffer, numBytes, SocketFlags.None);

            string str = Encoding.ASCII.GetString(buffer);
            if (str == msg)
            {
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Reads a "TYPE[n]" header, acknowledges it, reads n payload bytes for the types that
        /// carry one, applies them to ClientInfo or State, and acknowledges again. Example:
        /// "FOLDER[120]" gives msgType "FOLDER" and msgLength "120". Errors are logged and
        /// swallowed, so State keeps its previous value.
        /// </summary>
        private static void GetServerData(Socket client)
        {
            try
            {
                string response = ReceiveServerResponse(client);

                string msgType = response.Substring(0, response.IndexOf("["));
                string msgLength = response.Replace(msgType, "").Replace("[", "").Replace("]", "");

                // The server waits for this OK before sending the payload. ReceiveServerResponse
                // drops any bytes that follow ']' in the header read.
                Send(client, AppGlobals.cmdOKAY);

                switch (msgType)
                {
                    case "ACTIVESTATERESPONSE":
                        response = ReceiveData(client, int.Parse(msgLength));
                        ClientInfo.IsActive = bool.Parse(response);
                        break;

                    case "FOLDER":
                        response = ReceiveData(client, int.Parse(msgLength));
                        string[] fsData;
                        string fs = response;

                        // FOLDER payload fields in order: user id, folder path, server structure
                        // XML, shared user list, auto-sync flag, sync interval, sharing flag and
                        // notifier flag. int.Parse or bool.Parse failures end in the catch without
                        // setting Authenticated.
                        fsData = response.Split(Convert.ToChar(AppGlobals.separator1));
                        ClientInfo.UserId = int.Parse(fsData[0]);
                        ClientInfo.FolderPath = fsData[1];
                        
                        ClientInfo.ServerFolderStructure = fsData[2];
                        ClientInfo.SharedUserList = fsData[3];
                        ClientInfo.IsAutoSynchronize = bool.Parse(fsData[4]);
                        ClientInfo.AutoSynchTime = int.Parse(fsData[5]);
                        ClientInfo.IsAllowSharing = bool.Parse(fsData[6]);
                        ClientInfo.IsShowSyncNotifier = bool.Parse(fsData[7]);

                        UpdateStatus("Server replied...", false, true);
                        UpdateStatus("Setting folder permissions...", false, true);
                        State = ClientState.Authenticated;
                        break;

                    // INCORRECTPWD carries no payload, so no data read happens before the closing
                    // OK.
                    case "INCORRECTPWD":
                        State = ClientState.Disconnected;
                        break;

                    case "FOLDERSTRUCTURE":
                        response = ReceiveData(client, int.Parse(msgLength));
                        ClientInfo.UserFolderStructure = response;
                        break;

                    case "SHAREDFOLDERSTRUCTURE":
                        response = ReceiveData(client, int.Parse(msgLength));
                        if (response != AppGlobals.msgNoSharedFolders)
                            ClientInfo.SharedFolderStructure = response;
                        break;

                    case "SENDINGFILES":
                        response = ReceiveData(client, int.Parse(msgLength));
                        ClientInfo.UserFolderStructure = response;
                        break;

                    case "SHARINGSETTINGS":
                        response = ReceiveData(client, int.Parse(msgLength));
                        if(response.Equals("NOTHING SHARED"))
                        {
                            ClientInfo.SharingSettings = "";
                        }
                        else
                        {
                            ClientInfo.SharingSettings = response;
                        }
                        break;
                }
                Send(client, AppGlobals.cmdOKAY);
            }
            catch (Exception ex)
            {
                ErrorText += AppGlobals.GetLogText(ex, "Server", "");
            }
        }

        /// <summary>
        /// Accumulates 1,024-byte reads until a ']' appears, then returns the text up to and
        /// including it. A closed connection before that point raises ConnectionReset.
        /// </summary>
        private static string ReceiveServerResponse(Socket client)
        {
            Byte[] buffer = new Byte[1024];
            string reply = "";

            while (reply.IndexOf("]") < 0)
            {
                int bytes = client.Receive(buffer, SocketFlags.None);
                if (bytes == 0)
                    throw new SocketException((int)SocketError.ConnectionReset);
                reply += Encoding.ASCII.GetString(buffer, 0, bytes);
            }
            reply = reply.Substring(0, reply.IndexOf("]") + 1);

            return reply;
        }

        /// <summary>
        /// Loops until exactly length bytes have arrived. For a zero length it allocates BufferSize
        /// bytes and makes one Receive, and because expected is 0 the loop is skipped and whatever
        /// that single read returned is the result.
        /// </summary>
        private static string ReceiveData(Socket client, int length)
        {
            int expected = length;
            if (length == 0) length = BufferSize;

            Byte[] buffer = new Byte[length];
            int received = client.Receive(buffer, length, SocketFlags.None);

            while (received < expected)
            {
                int read = client.Receive(buffer, received, length - received, SocketFlags.None);
                if (read == 0)
                    throw new SocketException((int)SocketError.ConnectionReset);
                received += read;
            }
            return Encoding.ASCII.GetString(buffer, 0, received);
        }

        /// <summary>
        /// Reads until AppGlobals.prefix appears and returns the text before it. Bytes that arrived
        /// after the prefix in the same read are discarded.
        /// </summary>
        private static string ReceiveWithPrefix(Socket mySocket)
        {
            Byte[] buffer = new Byte[1024];
            string reply = "";

            while (reply.IndexOf(AppGlobals.prefix) < 0)
            {
                int read = mySocket.Receive(buffer, SocketFlags.None);
                if (read == 0)
                    throw new SocketException((int)SocketError.ConnectionReset);
                reply += Encoding.ASCII.GetString(buffer, 0, read);
            }
            reply = reply.Substring(0, reply.IndexOf(AppGlobals.prefix));

            return reply;
        }


        /// <summary>
        /// Copies FromStream to ToStream in BufferSize chunks until Read returns 0. It returns the
        /// number of bytes copied, or -1 when either stream has the wrong direction or any
        /// exception occurs.
        /// </summary>
        private static long TransferData(Stream FromStream, Stream ToStream, int BufferSize)
        {
            byte[] readBytes = new byte[BufferSize];
            int readLength = 0;
            bool endOfStream = false;
            long totalLength = 0;

            totalLength = 0;
            try
            {
                if (FromStream.CanRead && ToStream.CanWrite)
                {
                    endOfStream = false;
                    while (!endOfStream)
                    {
                        readLength = FromStream.Read(readBytes, 0, readBytes.Length);
                        totalLength += readLength;

                        if (readLength == 0)
                        {
                            // All data has been read. Get out of the loop now.
                            endOfStream = true;
                        }
                        else
                        {
                            ToStream.Write(readBytes, 0, readLength);
                            if (readLength < readBytes.Length) Thread.Sleep(0);
                        }
                    }
                }
                else
                {
                    totalLength = -1;
                }
            }
            catch (Exception)
            {
                totalLength = -1;
            }

            return totalLength;
        }
        private static void CompareFolderStructure(XmlDocument xmlDoc)
        {
            try
            {
                int depth = 0;
                int entryId = 0;

                string _serverFolderStructure = ClientInfo.ServerFolderStructure;
                string _clientPath = ClientInfo.FolderPath;
                xmlDoc.LoadXml(_serverFolderStructure);
                LoopFolders(xmlDoc.ChildNodes[0], _clientPath, ref entryId, ref depth);
            }
            catch (Exception ex)
            {
                ErrorText += AppGlobals.GetLogText(ex, "Server", "");
            }
        }

        private static void LoopFolders(XmlNode oParent, string strPath, ref int entryId, ref int depth)
        {
            try
            {
                DirectoryInfo root = new DirectoryInfo(strPath + "\\");
                DirectoryInfo[] dirArr = root.GetDirectories();

                for (int j = 0; j < dirArr.Length - 1; j++)
                {
                    DirectoryInfo dir = dirArr[j];

                    XmlNode _oSelectedNode = oParent.SelectSingleNode("DirectoryEntry[label='" + ParseXpathString(dir.Name) + "']");
                    if (_oSelectedNode != null)
                    {
                        LoopFolders(oParent, strPath + "\\", ref entryId, ref depth);
                    }
                }

                FileInfo[] fileArr = root.GetFiles();
                for (int i = 0; i < fileArr.Length; i++)
                {
                    FileInfo file = fileArr[i];
                }
            }
            catch (Exception ex)
            {
                ErrorText += AppGlobals.GetLogText(ex, "Server", "");
            }
        }

        /// <summary>
        /// Works out the changes since the last sync. It returns false when there is nothing to do
        /// or an error is logged, and true when uploads, downloads or deletions are pending. With
        /// no server structure, the whole local tree is queued for upload. Before the first
        /// download, an empty local folder queues the whole server tree for download. Otherwise the
        /// two flattened trees are compared entry by entry.
        /// </summary>
        public static bool CheckFolderChanges(MessageType command)
        {
            ListDictionary serverFolder = new ListDictionary();
            ListDictionary userFolder = new ListDictionary();
            XmlDocument serverXML = new XmlDocument { XmlResolver = null };
            XmlDocument folderXML = new XmlDocument { XmlResolver = null };
            string serverFolderStructure;
            string userFolderStructure;
            string filesToUpload = "";
            
            int fileUploadCount;
            int filesToDownloadCount;

            try
            {
                serverFolderStructure = ClientInfo.ServerFolderStructure;

                //This is needed when clicking Upload All or Upload while no download after login
                if(command == MessageType.UploadAllAndReset)
                {
                    // An empty server structure makes the rest of the method queue everything
                    // local for upload. Setting IsDownloadDone stops HandleUpload from downloading
                    // first.
                    serverFolderStructure = "";
                    ClientInfo.IsDownloadDone = true;
                }

                // With no server baseline there are no EntryIds to reuse, so the AppGlobals
                // scanner builds the tree. Otherwise the local scanner also fills userFolder with
                // the keyed entries CompareForUpload needs.
                if(serverFolderStructure == "")
                    userFolderStructure = AppGlobals.GetUserFolderStructure(ClientInfo.FolderPath, false);
                else
                    userFolderStructure = GetUserFolderStructure(false, userFolder);

                ClientInfo.UserFolderStructure = userFolderStructure; // Store the current folder structure to the client info object for later use


                // "<Directory />" is the XML of an empty scanned folder. With nothing on either
                // side, there is nothing to sync.
                if (serverFolderStructure == "" && userFolderStructure == "<Directory />")
                    return false;

                if (serverFolderStructure == "")
                {
                    folderXML.LoadXml(userFolderStructure);
                    // Only top-level entries become rows, so subfolders travel inside their zipped
                    // parent.
                    AddChangeFile(folderXML.DocumentElement); //Add files to DataTable
                    return true;
                }

                if (!ClientInfo.IsDownloadDone && userFolderStructure == "<Directory />")
                {
                    serverXML.LoadXml(serverFolderStructure);
                    AddFilesForDownload(serverXML.DocumentElement); //prepare files for download from server
                    return true;
                }
                
                serverXML.LoadXml(serverFolderStructure);
                folderXML.LoadXml(userFolderStructure);

                //Convert xmlDocs to arrays
                string newEntryId = "@1";
                // Server entries that have no EntryId get generated keys starting at "@2".
                ConvertXmlToArrays(serverXML.ChildNodes[0], serverFolder, ref newEntryId);

                CompareForUpload(serverFolder, userFolder, ref filesToUpload);

                // The delete list is emptied after the download comparison, so a pass that still
                // owes a download never asks the server to delete anything.
                if (!ClientInfo.IsDownloadDone)
                {
                    FilesToDeleteOnClient.Clear(); //reset
                    CompareForDownload(serverFolder, userFolder, ref filesToDownloadOnClient);
                    FilesToDeleteOnServer.Clear();
                }

                if (filesToUpload != "" || FilesToDeleteOnServer.Count > 0 || FilesToDeleteOnClient.Count > 0 || filesToDownloadOnClient != "")
                {
                    try
                    {
                        // Each record ends with separator1, so the split length minus one is the
                        // record count. For example, "a<s1>b<s1>" gives 2.
                        fileUploadCount = filesToUpload.Split(Convert.ToChar(AppGlobals.separator1)).Length - 1;
                        filesToDownloadCount = filesToDownloadOnClient.Split(Convert.ToChar(AppGlobals.separator1)).Length - 1;

                        SyncChangesSummary = "";
                        if (filesToDownloadCount > 0) SyncChangesSummary += "Downloading " + filesToDownloadCount.ToString() + " file(s)" + Environment.NewLine;
                        if (fileUploadCount > 0) SyncChangesSummary += "Uploading " + fileUploadCount.ToString() + Environment.NewLine + " file(s) ";
                        if (FilesToDeleteOnServer.Count > 0) SyncChangesSummary += "Deleting " + FilesToDeleteOnServer.Count.ToString() + " file(s)";
                    }
                    catch (Exception ex) { }

                    if(filesToUpload != "")
                        AddFilesToUpload(filesToUpload);

                    return true;
                }
            }
            catch (Exception ex) {
                ErrorText += AppGlobals.GetLogText(ex, "Server", "");
            }

            return false;
        }

        /// <summary>
        /// Returns "" when no folder is configured. Otherwise it returns the scanned local tree as
        /// XML. userFolderDict ends up holding every server entry still present on disk under its
        /// server key, plus new local entries under generated "@" keys.
        /// </summary>
        public static string GetUserFolderStructure(bool giveAllPermissions, ListDictionary userFolderDict)
        {
            XmlDocument xmlDoc = new XmlDocument();
            if (ClientInfo.FolderPath == AppGlobals.msgFolderNotSet) return "";
            createRootNode(xmlDoc, giveAllPermissions, userFolderDict);
            return xmlDoc.OuterXml;
        }

        private static void createRootNode(XmlDocument xmlDoc, bool giveAllPermissions, ListDictionary userFolderDict)
        {
            try
            {
                XmlElement elemRoot = xmlDoc.CreateElement("Directory");
                xmlDoc.AppendChild(elemRoot);

                string newEntryId = "@1";

                int depth = 0;
                string newdirEntryId = "0";

                ListDictionary filesNotExistsList = new ListDictionary();

                XmlDocument tempdoc = new XmlDocument { XmlResolver = null };
                // The server structure seeds the dictionary so local items can reuse the server's
                // EntryIds. If it fails to parse, the catch below empties the dictionary.
                tempdoc.LoadXml(ClientInfo.ServerFolderStructure);

                // newEntryId is shared with loopNodes through ref, so keys generated here and keys
                // generated during the scan never collide.
                ConvertXmlToArrays(tempdoc.ChildNodes[0], userFolderDict, ref newEntryId);

                CopyDictionary(userFolderDict, filesNotExistsList);
                loopNodes(xmlDoc, elemRoot, ClientInfo.FolderPath, giveAllPermissions, newdirEntryId
                            , userFolderDict, filesNotExistsList, ref depth, ref newEntryId);

                // Server entries not found on disk are removed, so CompareForUpload leaves them on
                // the server delete list.
                foreach (DictionaryEntry value in filesNotExistsList)
                {
                    userFolderDict.Remove(value.Key);
                }
            }
            catch (Exception ex)
            {
                userFolderDict.Clear(); //In case of error on scanning folder, 
                                        //we should clean up the dictionary so that no delete would occur
                ErrorText += AppGlobals.GetLogText(ex, "Server", "");
            }
        }

        private static string GetEntryId(ListDictionary sourceDict, string entryName, int depth
                        , ref string newEntryId, string type, string filepath, string size)
        {
            string dirEntryId = "";
            try
            {
                bool entryFound = false;
                XmlDocument xd;
                XmlNodeList xnl;

                foreach (DictionaryEntry value in sourceDict)
                {
                    xd = new XmlDocument { XmlResolver = null };
                    xd.LoadXml("<Directory>" + value.Value.ToString() + "</Directory>");
                    xnl = xd.GetElementsByTagName("DirectoryEntry");

                    if (xnl.Count > 0 && xnl[0]["label"].InnerText == entryName && xnl[0].Attributes["Depth"].Value == depth.ToString())
                    {
                        if (xnl[0]["type"].InnerText == "folder")
                        {
                            if (xnl[0]["type"].InnerText == type && xnl[0]["filepath"].InnerText == (filepath + "\\" + entryName))
                            {
                                dirEntryId = value.Key.ToString();
                                entryFound = true;
                                break;
                            }
                        }
                        else if (xnl[0]["type"].InnerText == "file")
                        {
                            if (xnl[0]["type"].InnerText == type && xnl[0]["filepath"].InnerText == filepath && xnl[0]["bytesSize"].InnerText == size)
                            {
                                dirEntryId = value.Key.ToString();
                                entryFound = true;
                                break;
                            }
                        }
                    }
                }

                if (!entryFound)
                {
                    newEntryId = "@" + (Int32.Parse(newEntryId.Substring(1)) + 1);
                    dirEntryId = newEntryId.ToString();
                }
            }
            catch (Exception ex)
            {
                ErrorText += AppGlobals.GetLogText(ex, "Server", "");
            }
            return dirEntryId;
        }
        
        /// <summary>
        /// Builds the XML tree and the dictionary in one pass: folders first, then files. depth is
        /// shared by reference, raised before each recursion and lowered after it, so the children
        /// of the root folder are at depth 0. Every visited directory has its ReadOnly attribute
        /// cleared.
        /// </summary>
        private static void loopNodes(XmlDocument xmlDoc, XmlElement oElmntParent, string strPath, bool giveAllPermissions
                                    , string dirEntryId, ListDictionary sourceDict, ListDictionary filesNotExistDict, ref int depth, ref string newEntryId)
        {
            DirectoryInfo root = new DirectoryInfo(strPath + "\\");

            //Get rid of DIRECTORY READ-ONLY attributes
            root.Attributes = root.Attributes & ~FileAttributes.ReadOnly;

            DirectoryInfo[] dirArr = root.GetDirectories();
            for (int j = 0; j < dirArr.Length; j++)
            {
                DirectoryInfo dir = dirArr[j];

                //Create Element
                XmlElement elemDir = xmlDoc.CreateElement("DirectoryEntry");
                oElmntParent.AppendChild(elemDir);
                //Read the attribute from Source Xml if entry exists


                dirEntryId = GetEntryId(sourceDict, dir.Name, depth, ref newEntryId, "folder", strPath, "");
                XmlAttribute attrib = xmlDoc.CreateAttribute("EntryId");
                attrib.Value = dirEntryId;
                elemDir.Attributes.Append(attrib);

                XmlAttribute depthAtrrib = xmlDoc.CreateAttribute("Depth");
                depthAtrrib.Value = depth.ToString();
                elemDir.Attributes.Append(depthAtrrib);

                XmlElement elemNameAttrib = xmlDoc.CreateElement("type");
                elemNameAttrib.InnerText = "folder";
                elemDir.AppendChild(elemNameAttrib);

                elemNameAttrib = xmlDoc.CreateElement("label");
                elemNameAttrib.InnerText = dir.Name;
                elemDir.AppendChild(elemNameAttrib);

                elemNameAttrib = xmlDoc.CreateElement("filepath");
                // A folder's filepath is its own full path, while a file's filepath at the file
                // loop below is its parent directory. The comparison and download code relies on
                // this difference.
                elemNameAttrib.InnerText = strPath + "\\" + dir.Name;
                elemDir.AppendChild(elemNameAttrib);

                elemNameAttrib = xmlDoc.CreateElement("permissions");
                // "1|1|1" means full rights. An empty string leaves permissions unset, and
                // SetPermissions skips both values.
                if (giveAllPermissions) elemNameAttrib.InnerText = "1|1|1";
                else elemNameAttrib.InnerText = "";

                elemDir.AppendChild(elemNameAttrib);

                // Keys starting with "@" are new items and are added to the dictionary, so later
                // lookups in this scan can match them. Existing keys are taken off the not-found
                // list instead.
                if (dirEntryId.StartsWith("@"))
                {
                    sourceDict.Add(dirEntryId, elemDir.OuterXml);
                }
                else
                {
                    filesNotExistDict.Remove(dirEntryId);
                }

                depth = depth + 1;

                loopNodes(xmlDoc, elemDir, strPath + "\\" + dir.Name, giveAllPermissions, dirEntryId
                                , sourceDict, filesNotExistDict, ref depth, ref newEntryId
                            );

                depth = depth - 1;
            }
            FileInfo[] fileArr = root.GetFiles();
            for (int i = 0; i < fileArr.Length; i++)
            {
                FileInfo file = fileArr[i];
                //Create Element
                XmlElement elemDir = xmlDoc.CreateElement("DirectoryEntry");
                oElmntParent.AppendChild(elemDir);
                //Read the attribute from Source Xml if entry exists
                dirEntryId = GetEntryId(sourceDict, file.Name, depth, ref newEntryId, "file", strPath, Convert.ToString(file.Length));
                XmlAttribute attrib = xmlDoc.CreateAttribute("EntryId");
                attrib.Value = dirEntryId;
                elemDir.Attributes.Append(attrib);

                XmlAttribute depthAtrrib = xmlDoc.CreateAttribute("Depth");
                depthAtrrib.Value = depth.ToString();
                elemDir.Attributes.Append(depthAtrrib);

                XmlElement elemNameAttrib = xmlDoc.CreateElement("type");
                elemNameAttrib.InnerText = "file";
                elemDir.AppendChild(elemNameAttrib);

                elemNameAttrib = xmlDoc.CreateElement("label");
                elemNameAttrib.InnerText = file.Name;
                elemDir.AppendChild(elemNameAttrib);

                elemNameAttrib = xmlDoc.CreateElement("filepath");
                elemNameAttrib.InnerText = strPath;
                elemDir.AppendChild(elemNameAttrib);

                elemNameAttrib = xmlDoc.CreateElement("bytesSize");
                elemNameAttrib.InnerText = Convert.ToString(file.Length);
                elemDir.AppendChild(elemNameAttrib);

                elemNameAttrib = xmlDoc.CreateElement("permissions");
                if (giveAllPermissions) elemNameAttrib.InnerText = "1|1|1";
                else elemNameAttrib.InnerText = "";

                elemDir.AppendChild(elemNameAttrib);

                if (dirEntryId.StartsWith("@"))
                {
                    sourceDict.Add(dirEntryId, elemDir.OuterXml);
                }
                else
                {
                    filesNotExistDict.Remove(dirEntryId);
                }
            }
        }

        /// <summary>
        /// Parses upload records of type, label, filepath and, for files, bytesSize into rows of
        /// dtUploadChanges. The columns are created only when the table is new or empty of columns.
        /// Empty records left by the trailing separator1 are skipped.
        /// </summary>
        private static void AddFilesToUpload(string filesToUpload)
        {
            if(dtUploadChanges == null) dtUploadChanges = new DataTable();
            if(dtUploadChanges.Columns.Count == 0)
            {
                dtUploadChanges.Columns.Add("type");
                dtUploadChanges.Columns.Add("label");
                dtUploadChanges.Columns.Add("bytesSize");
                dtUploadChanges.Columns.Add("filepath");
                dtUploadChanges.Columns.Add("permissions");
            }

            string fileToUploadList = filesToUpload;
            DataRow dataRow;
            string[] rows;
            string row;
            foreach (string value2 in fileToUploadList.Split(Convert.ToChar(AppGlobals.separator1)))
            {
                row = value2.ToString();
                if (row != "")
                {
                    rows = row.Split(Convert.ToChar(AppGlobals.separator2));
                    dataRow = dtUploadChanges.NewRow();
                    dataRow["type"] = rows[0];
                    dataRow["label"] = rows[1];
                    dataRow["filepath"] = rows[2];
                    if (dataRow["type"].ToString() == "file")
                        dataRow["bytesSize"] = rows[3];
                    dtUploadChanges.Rows.Add(dataRow);
                }
            }
        }
        /// <summary>
        /// Adds one row per direct child of the given folder node. The first child element supplies
        /// the type, and every other non-DirectoryEntry child element fills the column of the same
        /// name. A child element whose name is not one of the five columns makes the DataRow
        /// indexer throw.
        /// </summary>
        private static void AddChangeFile(XmlNode folder)
        {
            if (dtUploadChanges == null) dtUploadChanges = new DataTable();
            if (dtUploadChanges.Columns.Count == 0)
            {
                dtUploadChanges.Columns.Add("type");
                dtUploadChanges.Columns.Add("label");
                dtUploadChanges.Columns.Add("bytesSize");
                dtUploadChanges.Columns.Add("filepath");
                dtUploadChanges.Columns.Add("permissions");
            }

            DataRow dataRow;
            foreach (XmlNode chilNode in folder.ChildNodes)
            {
                dataRow = dtUploadChanges.NewRow();
                dataRow["type"] = chilNode.FirstChild.InnerText;
                for (int i = 1; i < chilNode.ChildNodes.Count; i++)
                {
                    if (chilNode.ChildNodes[i].Name != "DirectoryEntry")
                    {
                        dataRow[chilNode.ChildNodes[i].Name] = chilNode.ChildNodes[i].InnerText;
                    }
                }
                dtUploadChanges.Rows.Add(dataRow);
            }
        }
        /// <summary>
        /// Queues only leaf entries, meaning entries with no nested DirectoryEntry, by recursing
        /// through entries that have children. Empty folders are queued as folder records, and
        /// folders with content are reached only through their leaves. Records match
        /// CompareForDownload's formats, except that file records carry no size.
        /// </summary>
        private static void AddFilesForDownload(XmlNode folder)
        {
            XmlNodeList dList = folder.SelectNodes("DirectoryEntry");
            if (dList.Count > 0) {
                foreach (XmlNode xnode in dList) {
                    XmlNodeList dList2 = xnode.SelectNodes("DirectoryEntry");
                    if (dList2.Count > 0)
                    {
                        foreach (XmlNode xnode2 in dList2)
                        {
                            AddFilesForDownload(xnode2);
                        }
                    }
                    else
                    {
                        if (xnode["type"].InnerText == "folder")
                        {
                            filesToDownloadOnClient += xnode["type"].InnerText + AppGlobals.separator2 + xnode["label"].InnerText
                                                    + AppGlobals.separator2 + xnode["filepath"].InnerText
                                                    + AppGlobals.separator1;
                        }
                        else if (xnode["type"].InnerText == "file")
                        {
                            filesToDownloadOnClient += xnode["type"].InnerText
                                                    + AppGlobals.separator2 + xnode["filepath"].InnerText + AppGlobals.separator2 + xnode["label"].InnerText
                                                    + AppGlobals.separator1;
                        }
                    }
                }
            }
            else
            {
                if (folder["type"].InnerText == "folder")
                {
                    filesToDownloadOnClient += folder["type"].InnerText + AppGlobals.separator2 + folder["label"].InnerText
                                            + AppGlobals.separator2 + folder["filepath"].InnerText
                                            + AppGlobals.separator1;
                }
                else if(folder["type"].InnerText == "file")
                {
                    filesToDownloadOnClient += folder["type"].InnerText
                                            + AppGlobals.separator2 + folder["filepath"].InnerText + AppGlobals.separator2 + folder["label"].InnerText
                                            + AppGlobals.separator1;
                }
            }
        }

        /// <summary>
        /// Builds "&lt;UserName&gt;_upload.zip" in the working directory at compression level 9.
        /// Folder rows are zipped recursively, and file rows through a temporary copy. Each row's
        /// filepath is added to fileExtractPaths followed by separator2. Per-row errors are logged
        /// and that row is skipped, and the archive name is returned even if building it failed.
        /// </summary>
        private static string PrepareFilesForUpload(out string fileExtractPaths)
        {
            UpdateStatus("Compressing files for uploading...", false, true);
            string zipFilename = ClientInfo.UserName + "_upload.zip";
            string path = System.Environment.CurrentDirectory;
            fileExtractPaths = "";
            try
            {
                if(File.Exists(zipFilename))
                {
                    try
                    {
                        File.Delete(zipFilename);
                    }
                    catch (Exception ex)
                    {
                        ErrorText += AppGlobals.GetLogText(ex, "Server", "");
                    }
                }


                using (ZipOutputStream zipStream = new ZipOutputStream(File.Create(zipFilename)))
                {
                    zipStream.SetLevel(9);
                    byte[] buffer = new byte[(1024 * 1024) * 16];
                    // Offset that strips the working directory from a path. With path "D:\App" it
                    // is 7, so "D:\App\x.txt" becomes "x.txt".
                    int folderOffset = path.Length + (path.EndsWith("\\") ? 0 : 1);
                    string folderName = "";
                    fileExtractPaths = "";

                    foreach (DataRow row in dtUploadChanges.Rows)
                    {
                        try
                        {
                            // An empty filepath refers to the sync root itself.
                            if (row["filepath"].ToString() == "") row["filepath"] = ClientInfo.FolderPath;

                            fileExtractPaths += row["filepath"].ToString() + AppGlobals.separator2;

                            if (row["type"].ToString() == "folder")
                            {
                                folderName = row["filepath"].ToString();
                            }
                            else
                            {
                                folderName = row["filepath"].ToString() + "\\" + row["label"].ToString();
                            }

                            string fileName = path + "\\" + row["label"].ToString();
                            
                            //For folder upload only
                            if (row["type"].ToString() == "folder")
                            {
                                UpdateStatus("Compressing folder [" + row["label"].ToString() + "]...", false, true);
                                CompressFolder(folderName, folderName, zipStream, ClientInfo.FolderPath.Length + 1);
                            }
                            else
                            {
                                fileName = fileName.Substring(folderOffset);

                                // The entry name is the path relative to the sync folder. With
                                // FolderPath "C:\Sync", "C:\Sync\A\x.txt" becomes "A\x.txt".
                                ZipEntry newEntry = new ZipEntry(folderName.Substring(ClientInfo.FolderPath.Length + 1));

                                FileInfo file = new FileInfo(folderName);
                                // Clearing the attributes keeps the copy from being ReadOnly,
                                // since File.Copy carries attributes over and File.Delete fails on
                                // a ReadOnly file.
                                file.Attributes = FileAttributes.Normal;

                                File.Copy(folderName, fileName, true);

                                // The entry is stamped with the current time, not the file's last
                                // write time.
                                newEntry.DateTime = DateTime.Now;
                                zipStream.PutNextEntry(newEntry);

                                UpdateStatus("Compressing file [" + fileName + "]...", false, true);
                                using (FileStream streamReader = File.OpenRead(fileName))
                                {
                                    int sourceBytes;
                                    do
                                    {
                                        sourceBytes = streamReader.Read(buffer, 0, buffer.Length);
                                        zipStream.Write(buffer, 0, sourceBytes);
                                    } while (sourceBytes > 0);
                                }
                                try
                                {
                                    if (File.Exists(fileName))
                                    {
                                        File.Delete(fileName);
                                    }
                                }
                                catch (Exception ex1)
                                {
                                    ErrorText += AppGlobals.GetLogText(ex1, "Server", "");
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ErrorText += AppGlobals.GetLogText(ex, "Server", "");
                        }
                    }

                    zipStream.Finish();
                    zipStream.Close();
                }
            }
            catch (Exception ex)
            {
                ErrorText += AppGlobals.GetLogText(ex, "Server", "");
            }

            return zipFilename;
        }

        /// <summary>
        /// Writes every file under path, recursing into subfolders. Entry names are relative to the
        /// offset, and each entry's Comment records the directory the file came from, which
        /// ExtractZipFile uses as its target folder. sourcePath grows by "\name" on each level, so
        /// it tracks path.
        /// </summary>
        private static void CompressFolder(string sourcePath, string path, ZipOutputStream zipStream, int folderOffset)
        {
            string[] files = Directory.GetFiles(path);

            foreach (string filename in files)
            {
                FileInfo fi = new FileInfo(filename);

                string entryName = filename.Substring(folderOffset); // Makes the name in zip based on the folder
                entryName = ZipEntry.CleanName(entryName); // Removes drive from name and fixes slash direction
                ZipEntry newEntry = new ZipEntry(entryName);
                newEntry.DateTime = fi.LastWriteTime; // Note the zip format stores 2 second granularity
                newEntry.Size = fi.Length;
                newEntry.Comment = sourcePath;
                zipStream.PutNextEntry(newEntry);

                // Zip file in buffered chunks
                // the "using" will close the stream even if an exception occurs
                byte[] buffer = new byte[(1024 * 1024) * 16];
                using (FileStream streamReader = File.OpenRead(filename))
                {
                    StreamUtils.Copy(streamReader, zipStream, buffer);
                }
                // CloseEntry finishes the current entry before PutNextEntry starts the next one.
                zipStream.CloseEntry();
            }
            string[] folders = Directory.GetDirectories(path);
            foreach (string folder in folders)
                CompressFolder(sourcePath + folder.Substring(folder.LastIndexOf("\\")), folder, zipStream, folderOffset);
        }

        /// <summary>
        /// Sets one access rule for the bare user name, without the domain. ResetAccessRule first
        /// removes any other rules for that account.
        /// </summary>
        private static void ChangeFolderPermissions(string folderPath, FileSystemRights rights, AccessControlType type)
        {
            DirectoryInfo Dinfo = new DirectoryInfo(folderPath);
            DirectorySecurity dSecurity = Dinfo.GetAccessControl();
            string user = "";
            user = System.Environment.UserName;
            dSecurity.ResetAccessRule(new FileSystemAccessRule(user,
                                                    rights,
                                                    type));
            Dinfo.SetAccessControl(dSecurity);
        }

        private static void ChangeFilePermissions(string filePath, FileSystemRights rights, AccessControlType type)
        {
            FileInfo Finfo = new FileInfo(filePath);
            FileSecurity fSecurity = Finfo.GetAccessControl();
            string user = "";
            user = System.Environment.UserName;

            fSecurity.ResetAccessRule(new FileSystemAccessRule(user,
                                                    rights,
                                                    type));
            Finfo.SetAccessControl(fSecurity);
        }

        public static void Close(Socket client)
        {
            // Socket.Close(5000) waits up to five seconds for queued outgoing data to be sent
            // before releasing the socket.
            client.Close(5000);
            client = null;
        }
    }
}
