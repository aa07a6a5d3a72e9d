/*
 * Runs a TCP server that accepts client connections and serves login, logout, upload, download,
 * sharing, rename, password and sync requests against BLLUser records and server-side user
 * folders. StartListening loops on BeginAccept, and allDone lets each AcceptCallback release the
 * loop for the next accept. Each socket is read until a ']' arrives, then RespondToClient
 * dispatches on the command and continues synchronously on that socket. Requests use a
 * 'NAME[length]' header, an OKAY reply, then exactly length bytes of payload. Files travel as zip
 * archives in a size-and-name framed stream, folder trees as DirectoryEntry XML. Errors are mostly
 * appended to the static ErrorText.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Data;
using System.IO;
using System.Collections.Generic;
using Private.Cloud.Globals;
using Private.Cloud.BLL;
using System.Xml;
using System.Windows.Forms;
using FileSync;
namespace Private.Cloud.UI
{
    /// <summary>
    /// Holds only static members, so one listener and one set of status fields are shared by every
    /// caller. The instance constructor does nothing, and every method can be called without an
    /// instance.
    /// </summary>
    class ServerHandler
    {
        /// <summary>
        /// Listening socket created by StartListening and closed by Stop. AcceptCallback gets it
        /// back through AsyncState rather than reading this field.
        /// </summary>
        private static Socket ServerSocket;
        /// <summary>
        /// Gate between the accept loop and AcceptCallback. The loop resets it, posts BeginAccept
        /// and waits, and the callback sets it as its first step. Only one accept is outstanding at
        /// a time, while earlier connections keep being handled on their callback threads.
        /// </summary>
        public static ManualResetEvent allDone = new ManualResetEvent(false);

        /// <summary>
        /// Set to Listening once the socket is bound and listening, to NotAvailable when
        /// StartListening fails while the socket field is set, and to Closed by Stop.
        /// </summary>
        public static ServerState State = ServerState.None;
        public static String status = "";
        /// <summary>
        /// Grows by one AppGlobals.GetLogText entry for each caught error from the accept loop, the
        /// socket callbacks and the request handlers; nothing in this class clears it.
        /// </summary>
        public static String ErrorText = "";
        public static String MsgText = "";

        public static string IP = "";
        public static string Port = "";
        /// <summary>
        /// Optional form that receives the bound endpoint text and status lines. When it is null,
        /// StartListening and UpdateStatus skip all UI updates.
        /// </summary>
        public static frmPrivateCloudUI ParentForm;

        #region Public Methods

        public ServerHandler()
        {
        }
        /// <summary>
        /// Binds, listens with a backlog of 100 pending connections, then blocks its calling thread
        /// in an endless accept loop. It returns only when an exception is thrown, such as for an
        /// unparsable IP or Port, an address already in use, or BeginAccept on a socket closed by
        /// Stop.
        /// </summary>
        public static void StartListening()
        {
            try
            {
                IPAddress serverAddress = IPAddress.Parse(IP);
                IPEndPoint localEndPoint = new IPEndPoint(serverAddress, int.Parse(Port));
                ServerSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                ServerSocket.Bind(localEndPoint);
                ServerSocket.Listen(100);
                if (ParentForm != null)
                    ParentForm.ServerIP = localEndPoint.ToString();
                // The state becomes Listening only after Bind and Listen have both succeeded.
                State = ServerState.Listening;
                UpdateStatus("Server started at ...", true, false);
                UpdateStatus("Listening at ..." + localEndPoint.ToString(), true, false);

                while (true)
                {
                    // Reset comes before BeginAccept. Doing it after could wipe the Set from a
                    // callback that had already fired, leaving WaitOne blocked with no accept
                    // pending.
                    allDone.Reset();
                    if (ServerSocket != null)
                    {
                        ServerSocket.BeginAccept(new AsyncCallback(AcceptCallback), ServerSocket);
                        // Blocks until AcceptCallback signals; the callback may run on a
                        // thread-pool thread while this thread waits.
                        allDone.WaitOne();
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure is only recorded. The loop has already ended, so no further
                // connections are accepted until StartListening is called again.
                ErrorText += AppGlobals.GetLogText(ex, "Server", "");
                if (ServerSocket != null)
                    State = ServerState.NotAvailable;
            }
        }
        /// <summary>
        /// Invoke runs the form's UpdateParentStatus on the UI thread and blocks the socket thread
        /// until it returns, so a status line is shown before the handler goes on. The three
        /// arguments must match the UpdateUIControl delegate's parameters in order.
        /// </summary>
        public static void UpdateStatus(string statusText, bool showTimeStamp, bool showProgressBar)
        {
            if (ParentForm != null)
            {
                ParentForm.Invoke(
                    new UpdateUIControl(ParentForm.UpdateParentStatus),
                    statusText, showTimeStamp, showProgressBar
                );
            }
        }
        public static void AcceptCallback(IAsyncResult ar)
        {
            // Signalled before EndAccept so the accept loop can post the next BeginAccept at once,
            // even when this connection's setup fails.
            allDone.Set();
            Socket listener = (Socket)ar.AsyncState;
            try
            {
                Socket handler = listener.EndAccept(ar);
                HandleClientRequest(handler);
            }
            catch (Exception ex)
            {
                // EndAccept on a listener closed by Stop fails with a disposed-object error.
                // Matching its message text keeps that expected shutdown case out of ErrorText,
                // while every other error is logged.
                if (!ex.Message.ToLower().Contains("cannot access a disposed object"))
                {
                    ErrorText += AppGlobals.GetLogText(ex, "Server", "");
                }
            }
        }
        /// <summary>
        /// Starts the first asynchronous read into a fresh StateObject, which carries the socket,
        /// the receive buffer and the text gathered so far from one callback to the next.
        /// </summary>
        private static void HandleClientRequest(Socket handler)
        {
            try
            {
                StateObject state = new StateObject();
                state.workSocket = handler;
                // The read goes into the state's buffer at offset 0. Each completion appends that
                // chunk to state.request, so the same buffer is reused for the next read.
                handler.BeginReceive(state.buffer, 0, StateObject.BufferSize, 0, new AsyncCallback(HandleClientRequestCallback), state);
            }
            catch (Exception ex)
            {
                if (!ex.Message.ToLower().Contains("cannot access a disposed object"))
                {
                    ErrorText += AppGlobals.GetLogText(ex, "Server", "");
                }
            }
        }
        /// <summary>
        /// Appends each chunk as ASCII to the state's request text and, once a ']' is present,
        /// hands the whole text to RespondToClient; until then it posts another BeginReceive with
        /// the same state. For example, chunks "LOG" and "IN[25]" give "LOGIN[25]", which is
        /// dispatched on the second callback.
        /// </summary>
        public static void HandleClientRequestCallback(IAsyncResult ar)
        {
            Socket handler = null;
            bool dispose = true;
            try
            {
                string request = string.Empty;
                StateObject state = (StateObject)ar.AsyncState;
                handler = state.workSocket;
                // EndReceive returns 0 when the client has closed its side. In that case nothing
                // is dispatched, and the finally block disposes the socket because dispose is
                // still true.
                int read = handler.EndReceive(ar);
                if (read > 0)
                {
                    state.request.Append(Encoding.ASCII.GetString(state.buffer, 0, read));
                    request = state.request.ToString();
                    if (request.IndexOf("]") > -1)
                    {
                        // RespondToClient always returns true, so the socket is disposed once the
                        // exchange it runs is over.
                        dispose = RespondToClient(handler, request);
                    }
                    else
                    {
                        handler.BeginReceive(state.buffer, 0, StateObject.BufferSize, 0, new AsyncCallback(HandleClientRequestCallback), state);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorText += AppGlobals.GetLogText(ex, "Server", "");
            }
            finally
            {
                // Runs after a handled request and after a logged error alike, so each dispatched
                // connection is released when its callback ends.
                if (handler != null && dispose)
                {
                    handler.Dispose();
                    handler.Close(5000);
                    handler = null;
                }
            }
        }
        /// <summary>
        /// Handles one command from an already-read header and runs the whole synchronous
        /// conversation for it. The server answers the header with cmdOKAY, and each case reads
        /// exactly the announced number of bytes with ReceiveData. Cases then do one of three
        /// things: answer inline, set sendOkay for a closing cmdOKAY, or set wasRequestIgnored
        /// together with strCommand, strResponse and responseLength for the shared header-body
        /// reply at the end.
        /// </summary>
        private static bool RespondToClient(Socket handler, string request)
        {
            bool dispose = true;
            try
            {
                // For example, "LOGIN[25]" gives strCommand "LOGIN" and strLength "25". A header
                // without '[' makes Substring throw, and the catch reports that to the client as a
                // server error.
                string strCommand = request.Substring(0, request.IndexOf("["));
                // Replace removes every copy of the command text and then the brackets, leaving
                // only the digits of the length.
                string strLength = request.Replace(strCommand, "").Replace("[", "").Replace("]", "");
                string strResponse = "";

                BLLUser userBLL = new BLLUser();
                DataTable udtUser;
                bool wasRequestIgnored = false;
                bool sendOkay = false;
                bool b_isCorrectPassword = false;
                string username = "";
                string password = "";
                string userfolderpath = "";
                string clientFolderPath = "";
                string serverFolderPath = null;
                string serverFolderStructure = null;
                string structToSave = "";
                string filesToDownload = "";
                string userId = "";
                int responseLength = 0;
                string[] params1;
                bool isautoSync = false;
                bool isallowsharing = false;
                bool isShowSyncEnabled = false;
                string autoSyncTime = "";
                string sharedUsersIDs;
                byte[] send = Encoding.ASCII.GetBytes(AppGlobals.cmdOKAY);

                // The client waits for this cmdOKAY before sending the payload whose length the
                // header announced.
                handler.Send(send, send.Length, 0);

                #region Receive data
                // The case labels are the literal command strings the client sends. An unknown
                // command matches no case, so nothing more is sent after the initial cmdOKAY.
                switch (strCommand)
                {
                    // The payload fields, split on separator1, are the user name, the password and
                    // the client folder path. A user unknown to GetUserDetail, or a failed
                    // password check, gets the cmdINCORRECTPWD reply.
                    case "LOGIN":
                        {
                            strResponse = ReceiveData(handler, int.Parse(strLength));
                            // separator1 must be a one-character string because Convert.ToChar
                            // throws otherwise. A payload with fewer than three fields throws on
                            // the index and is reported as a server error.
                            params1 = strResponse.Split(Convert.ToChar(AppGlobals.separator1));
                            username = params1[0];
                            password = params1[1];
                            userfolderpath = params1[2];
                            udtUser = userBLL.GetUserDetail(username);
                            if (udtUser.Rows.Count > 0)
                            {
                                bool isadUser = (bool)udtUser.Rows[0]["ISADUSER"];
                                if (isadUser)
                                {
                                    //Using User authentication for Network clients
                                    DataTable udtAdmin = userBLL.GetAdminDetail();
                                    // The domain comes from the DOMAIN column of the first admin
                                    // row; ADMethodsAccountManagement checks the name and password
                                    // against that domain.
                                    string domain = udtAdmin.Rows[0]["DOMAIN"].ToString();
                                    ADMethodsAccountManagement objADAM = new ADMethodsAccountManagement(domain);
                                    b_isCorrectPassword = objADAM.ValidateCredentials(username, password);
                                }
                                else
                                {
                                    //Normal authentication for normal cients
                                    if (password == udtUser.Rows[0]["PASSWORD"].ToString())
                                        b_isCorrectPassword = true;
                                }
                            }
                            if (b_isCorrectPassword)
                            {
                                serverFolderStructure = udtUser.Rows[0]["LASTUSERFOLDERSTRUCTURE"].ToString();
                                // Turns each doubled quote in the stored structure text back into
                                // a single one before the text is sent.
                                serverFolderStructure = serverFolderStructure.Replace("''", "'");
                                userId = udtUser.Rows[0]["USERID"].ToString();
                                // Looks up the settings row for this user and the client folder
                                // path sent at login; from here on, udtUser holds that row instead
                                // of the user row.
                                udtUser = userBLL.GetUserFolder(userId, userfolderpath);
                                if (udtUser.Rows.Count > 0 && udtUser.Rows[0]["USERFOLDERPATH"].ToString() != "")
                                {
                                    serverFolderPath = udtUser.Rows[0]["USERFOLDERPATH"].ToString();
                                    isautoSync = (bool)udtUser.Rows[0]["ISAUTOSYNC"];
                                    autoSyncTime = udtUser.Rows[0]["AUTOSYNCTIME"].ToString();
                                    isallowsharing = (bool)udtUser.Rows[0]["ISALLOWSHARING"];
                                    isShowSyncEnabled = (bool)udtUser.Rows[0]["ISSHOWSYNCNOTIFIER"];
                                    DataTable udtUserFolderDetails = userBLL.GetUserFolder(userId, userfolderpath);
                                    // The reply has eight separator1 fields: user id, server
                                    // folder path, folder structure, the shared-user list from
                                    // GetSharedUserList, the auto-sync flag, the auto-sync time,
                                    // the sharing flag and the sync-notifier flag. The bools are
                                    // written with ToString, so they appear as "True" or "False".
                                    strResponse = userId + AppGlobals.separator1 + serverFolderPath + AppGlobals.separator1 +
                                        serverFolderStructure + AppGlobals.separator1 + GetSharedUserList(userId) + AppGlobals.separator1 +
                                        isautoSync.ToString() + AppGlobals.separator1 + autoSyncTime + AppGlobals.separator1 +
                                        isallowsharing + AppGlobals.separator1 + isShowSyncEnabled;
                                }
                                else
                                {
                                    // Without a folder row, the path field carries msgFolderNotSet
                                    // and the shared-user field is left empty, which keeps the
                                    // field count at eight. The flags keep their false defaults,
                                    // and the auto-sync time is "5".
                                    serverFolderPath = AppGlobals.msgFolderNotSet;
                                    autoSyncTime = "5";
                                    strResponse = userId + AppGlobals.separator1 + serverFolderPath + AppGlobals.separator1 +
                                        serverFolderStructure + AppGlobals.separator1 + AppGlobals.separator1 +
                                        isautoSync.ToString() + AppGlobals.separator1 + autoSyncTime + AppGlobals.separator1 +
                                        isallowsharing + AppGlobals.separator1 + isShowSyncEnabled;
                                }
                                strCommand = AppGlobals.cmdFOLDER;
                                responseLength = strResponse.Length;
                                // The login is stored with stLOGIN and shown on the form before
                                // any reply goes out.
                                userBLL.UpdateUserStatus(username, AppGlobals.stLOGIN);
                                UpdateStatus("User [" + username + "] logged in.", true, false);

                                // The login reply uses the header-body exchange: cmdFOLDER with
                                // the reply length, the client's OKAY, then the body. One more
                                // OKAY is read only when a folder is set, so the client must send
                                // that second OKAY only in that case.
                                Send(handler, strCommand + "[" + responseLength.ToString() + "]");
                                if (GetClientOK(handler))
                                {
                                    Send(handler, strResponse);
                                    if (serverFolderPath != AppGlobals.msgFolderNotSet)
                                    {
                                        GetClientOK(handler);
                                    }
                                }
                            }
                            else
                            {
                                // responseLength is still 0 here, so the client gets
                                // cmdINCORRECTPWD followed by "[0]" and no body.
                                strCommand = AppGlobals.cmdINCORRECTPWD;
                                Send(handler, strCommand + "[" + responseLength.ToString() + "]");
                                wasRequestIgnored = false;
                            }
                            break;
                        }
                    // The whole payload is the user name; the logout status is stored and the
                    // exchange ends with a single cmdOKAY.
                    case "LOGOUT":
                        {
                            strResponse = ReceiveData(handler, int.Parse(strLength));
                            username = strResponse;
                            userBLL.UpdateUserStatus(username, AppGlobals.stLOGOUT);
                            UpdateStatus("User [" + username + "] logged out.", true, false);
                            sendOkay = true;
                            break;
                        }
                    // A two-stage exchange. Stage one's payload is the user name, file list and
                    // extract paths; unless the list is "[0]", a zip is then received into the
                    // working directory. Stage two is a second header whose payload is the
                    // client's folder XML, followed by separator1 fields for the client folder
                    // path and the delete list. The server then deletes, optionally resets,
                    // extracts, merges and renumbers, stores the result and returns it as
                    // cmdFOLDERSTRUCTURE.
                    case "UPLOAD":
                    case "UPLOADALLANDRESET":
                        {
                            // Kept because the second header below overwrites strCommand, while
                            // the reset check later needs the command that started the exchange.
                            string actualCommand = strCommand;

                            strResponse = ReceiveData(handler, int.Parse(strLength));
                            string[] params2 = strResponse.Split(Convert.ToChar(AppGlobals.separator1));
                            username = params2[0];
                            filesToDownload = params2[1];
                            string fileExtractPaths = params2[2];
                            serverFolderPath = userBLL.GetUserServerFolderPath(username);

                            Send(handler, AppGlobals.cmdOKAY);
                            if (!filesToDownload.Equals("[0]"))
                            {
                                // ReadDataFromClient keeps only the name before '#' and stores it
                                // in the working directory. CopyFoldersToGivenPath later opens
                                // username + "_upload.zip" there, so the client must send the
                                // archive under that name.
                                ReadDataFromClient(handler, serverFolderPath);
                                Send(handler, AppGlobals.cmdOKAY);
                            }
                            // The second header is read synchronously, and its length field sizes
                            // the structure payload read after the next cmdOKAY.
                            request = ReceiveClientRequest(handler);
                            strCommand = request.Substring(0, request.IndexOf("["));
                            strLength = request.Replace(strCommand, "").Replace("[", "").Replace("]", "");
                            Send(handler, AppGlobals.cmdOKAY);

                            strResponse = ReceiveData(handler, int.Parse(strLength));
                            // The XML ends at the last '>' and everything after it is the trailer.
                            // For example, a trailer of separator1, "D:\Sync", separator1, "file7"
                            // splits into "", "D:\Sync" and "file7". Without at least three parts
                            // and an empty first part, the folder path stays empty and the delete
                            // list stays "".
                            structToSave = strResponse.Substring(0, strResponse.LastIndexOf(">") + 1);
                            string filePathSeparator = strResponse.Substring(strResponse.LastIndexOf(">") + 1);
                            string[] strs = filePathSeparator.Split(Convert.ToChar(AppGlobals.separator1));
                            string filestodelete = "";
                            if (strs.Length > 2 && strs[0] == "")
                            {
                                userfolderpath = strs[1];
                                filestodelete = strs[2];
                            }
                            structToSave = structToSave.Replace("?", "'");
                            udtUser = userBLL.GetUserDetail(username);
                            userId = udtUser.Rows[0]["USERID"].ToString();
                            serverFolderStructure = udtUser.Rows[0]["LASTUSERFOLDERSTRUCTURE"].ToString();
                            serverFolderStructure = serverFolderStructure.Replace("''", "'");
                            udtUser = userBLL.GetUserFolder(userId, userfolderpath);
                            if (udtUser.Rows.Count > 0)
                                clientFolderPath = udtUser.Rows[0]["USERFOLDERPATH"].ToString();
                            // A delete list of "0" means there is nothing to delete. The ids refer
                            // to EntryId values in the stored structure, so deletion runs against
                            // serverFolderStructure before it is merged and renumbered.
                            if (filestodelete != "0")
                                DeleteFiles(filestodelete, serverFolderPath, clientFolderPath, serverFolderStructure);
                            // Only when the command equals AppGlobals.cmdUPLOADALL is the user's
                            // server folder deleted with all its contents and created again empty,
                            // before the new archive is extracted into it.
                            if (actualCommand == AppGlobals.cmdUPLOADALL)
                            {
                                Directory.Delete(serverFolderPath, true);
                                Directory.CreateDirectory(serverFolderPath);
                            }
                            if (!filesToDownload.Equals("[0]"))
                                CopyFoldersToGivenPath(username, serverFolderPath, clientFolderPath, fileExtractPaths);

                            // MergeStructures combines the client XML with the stored one.
                            // CheckForDirectoryEntrId then renumbers every entry so EntryId values
                            // are unique for the next delete list.
                            structToSave = AppGlobals.MergeStructures(structToSave, serverFolderStructure);
                            CheckForDirectoryEntrId(ref structToSave);
                            userBLL.UpdateCurrentUserFolderDate(userId, userfolderpath);
                            userBLL.UpdateServerFolderStructure(userId, clientFolderPath, structToSave, userfolderpath);
                            strCommand = AppGlobals.cmdFOLDERSTRUCTURE;
                            strResponse = structToSave;
                            responseLength = strResponse.Length;
                            // The merged structure goes out through the header-body reply at the
                            // end of this method.
                            wasRequestIgnored = true;
                            break;
                        }
                    // The payload has at least eight separator1 fields: 0 user name, 1 server
                    // folder path, 2 client folder path, 3 and 7 passed straight to
                    // SaveUserSettings, 4 auto-sync time, 5 folder structure XML, and 6 the
                    // sharing flag, which bool.Parse accepts only as true or false text. The
                    // closing cmdOKAY is sent only if the shared-folder settings were saved
                    // without error.
                    case "SAVESETTINGS":
                        {
                            strResponse = ReceiveData(handler, int.Parse(strLength));
                            params1 = strResponse.Split(Convert.ToChar(AppGlobals.separator1));
                            username = params1[0];
                            string folderPath = params1[1];
                            userfolderpath = params1[2];
                            string folderStructure = params1[5];
                            isallowsharing = bool.Parse(params1[6]);
                            autoSyncTime = params1[4];
                            udtUser = userBLL.GetUserDetail(username);
                            userId = udtUser.Rows[0]["USERID"].ToString();
                            userBLL.SaveUserSettings(userId, folderPath, userfolderpath, params1[3], autoSyncTime, params1[6], params1[7]);
                            userBLL.UpdateServerFolderStructure(userId, folderPath, folderStructure, userfolderpath);
                            sendOkay = UpdateSharedFolderSettings(userId, folderStructure);
                            break;
                        }
                    // The payload is the user name, separator2, the client folder path, then a
                    // bracketed file list. For example, "U1" + separator2 + "D:\Sync" + "[...]"
                    // gives username "U1", userfolderpath "D:\Sync", and the list without its
                    // brackets. The zip is built and streamed, the stored structure is re-pointed
                    // to the current folder path, and the next header is read and handled by a
                    // recursive RespondToClient call on the same socket.
                    case "DOWNLOADFILES":
                        {
                            strResponse = ReceiveData(handler, int.Parse(strLength));
                            string userandFolderpath = strResponse.Substring(strResponse.IndexOf("["));
                            if (userandFolderpath.StartsWith("["))
                                userandFolderpath = userandFolderpath.Substring(1);
                            if (userandFolderpath.EndsWith("]"))
                                userandFolderpath = userandFolderpath.Substring(0, userandFolderpath.Length - 1);
                            filesToDownload = strResponse.Substring(0, strResponse.IndexOf("["));
                            username = filesToDownload.Substring(0, filesToDownload.IndexOf(AppGlobals.separator2));
                            userfolderpath = filesToDownload.Substring(filesToDownload.IndexOf(AppGlobals.separator2) + 1);
                            
                            serverFolderPath = userBLL.GetUserServerFolderPath(username);
                            Send(handler, AppGlobals.cmdOKAY);
                            udtUser = userBLL.GetUserDetail(username);
                            userId = udtUser.Rows[0]["USERID"].ToString();
                            // clientFolderPath is the user's last folder path from the user row.
                            // strLastUserFolderPath is the folder path of the row
                            // GetLastUserFolder returns, or "" when there is none.
                            // PrepareFilesForDownload maps listed paths from the latter onto the
                            // server folder.
                            clientFolderPath = udtUser.Rows[0]["LASTUSERFOLDERPATH"].ToString();
                            serverFolderStructure = udtUser.Rows[0]["LASTUSERFOLDERSTRUCTURE"].ToString();
                            DataTable udtLastUserFolder = userBLL.GetLastUserFolder(userId);
                            string strLastUserFolderPath = "";
                            if (udtLastUserFolder.Rows.Count > 0)
                            {
                                strLastUserFolderPath = udtLastUserFolder.Rows[0]["USERFOLDERPATH"].ToString();
                            }
                            if (!userandFolderpath.Equals("[0]"))
                            {
                                string fileNameToTupload = PrepareFilesForDownload(username, userandFolderpath, clientFolderPath, strLastUserFolderPath, serverFolderPath);
                                TransferFile(handler, serverFolderPath, serverFolderStructure, fileNameToTupload);
                            }
                            userBLL.UpdateCurrentUserFolderDate(userId, userfolderpath);
                            // String Replace swaps every occurrence of the previous folder path
                            // for the current one; for example, "D:\Old\a" with previous "D:\Old"
                            // and current "E:\New" becomes "E:\New\a". An empty previous path
                            // makes Replace throw, and the catch reports that.
                            serverFolderStructure = serverFolderStructure.Replace(strLastUserFolderPath, clientFolderPath);
                            userBLL.UpdateServerFolderStructure(userId, clientFolderPath, serverFolderStructure, userfolderpath);

                            request = ReceiveClientRequest(handler);
                            // The follow-up command is handled inside this case, so its reply is
                            // sent before this call returns. This case sets neither flag, so
                            // nothing more is sent afterwards.
                            RespondToClient(handler, request);
                            break;
                        }
                    // The payload is passed unchanged to GetUserSharedFolders. Each row adds
                    // separator1, then the owner id, owner name and shared structure joined by
                    // separator2. With no rows, the reply is msgNoSharedFolders.
                    case "SHAREDFOLDERS":
                        {
                            strResponse = ReceiveData(handler, int.Parse(strLength));
                            udtUser = userBLL.GetUserSharedFolders(strResponse);
                            string sharedFolders = "";
                            foreach (DataRow row in udtUser.Rows)
                            {
                                sharedFolders = sharedFolders + AppGlobals.separator1 + row["SHAREDBYUSER"].ToString() + AppGlobals.separator2 +
                                    row["SHAREDBYUSERNAME"].ToString() + AppGlobals.separator2 + row["SHAREDFOLDERSTRUCTURE"].ToString();
                            }
                            // For example, two rows give separator1 + row A + separator1 + row B,
                            // and Substring(1) leaves row A + separator1 + row B. This relies on
                            // separator1 being one character, which the Convert.ToChar calls
                            // elsewhere also require.
                            if (sharedFolders != "")
                                sharedFolders = sharedFolders.Substring(1);
                            else sharedFolders = AppGlobals.msgNoSharedFolders;
                            strCommand = AppGlobals.cmdSHAREDFOLDERSTRUCTURE;
                            strResponse = sharedFolders;
                            responseLength = strResponse.Length;
                            wasRequestIgnored = true;
                            break;
                        }
                    // Replies "true" only for a known user whose ISACTIVE is set, and "false"
                    // otherwise. On "true" followed by a client OKAY, it reads the next header and
                    // handles it recursively, so an active-state check can lead straight into
                    // another command on the same connection.
                    case "ACTIVESTATEINQUIRY":
                        {
                            strResponse = ReceiveData(handler, int.Parse(strLength));
                            udtUser = userBLL.GetUserDetail(strResponse);
                            if (udtUser.Rows.Count > 0)
                            {
                                if ((bool)udtUser.Rows[0]["ISACTIVE"])
                                    strResponse = "true";
                                else strResponse = "false";
                            }
                            else strResponse = "false";
                            strCommand = AppGlobals.cmdACTIVESTATERESPONSE;
                            responseLength = strResponse.Length;
                            wasRequestIgnored = false;
                            Send(handler, strCommand + "[" + responseLength.ToString() + "]");
                            if (GetClientOK(handler))
                            {
                                Send(handler, strResponse);
                                if (strResponse == "true")
                                {
                                    if (GetClientOK(handler))
                                    {
                                        strResponse = ReceiveClientRequest(handler);
                                        RespondToClient(handler, strResponse);
                                    }
                                }
                            }
                            break;
                        }
                    // The payload fields are 0 the owner's user name, 1 the shared entry as
                    // DirectoryEntry XML, and 3 the comma-separated recipient names. Recipients'
                    // structures are edited first, then the copies under their Shared folders are
                    // deleted. An exception in the deletion step reaches the catch, which sends a
                    // server error instead of the cmdOKAY.
                    case "REMOVESHARING":
                        {
                            strResponse = ReceiveData(handler, int.Parse(strLength));
                            string[] data = strResponse.Split(Convert.ToChar(AppGlobals.separator1));
                            username = data[0];
                            string entrystruct = data[1];
                            string removeSharedNames = data[3];
                            UpdateSharedFolderStructure(username, entrystruct, removeSharedNames);
                            DeleteEntryFromUserFolder(username, entrystruct, removeSharedNames);
                            wasRequestIgnored = false;
                            sendOkay = true;
                            break;
                        }
                    // The payload is the user id. For a known user, the server runs these steps in
                    // order: the rename hand-off, a FolderSync pass on the user's server folder, a
                    // push of each item this user shares into recipients' Shared folders, a pull
                    // of items shared with this user, and a final cmdSHAREFOLDERRIGHTS message
                    // ended by AppGlobals.prefix. An unknown id gets no reply after the initial
                    // cmdOKAY.
                    case "SYNC SESSION START":
                        {
                            responseLength = 0;
                            strResponse = ReceiveData(handler, int.Parse(strLength));
                            userId = strResponse;
                            udtUser = userBLL.GetUserDetailById(userId);
                            if (udtUser.Rows.Count > 0)
                            {
                                serverFolderPath = udtUser.Rows[0]["SERVERFOLDERPATH"].ToString();
                                userfolderpath = udtUser.Rows[0]["LASTUSERFOLDERPATH"].ToString();
                                HandleServerFileRenaming(handler, userfolderpath, serverFolderPath);
                                // FolderSync runs over the same socket, rooted at the server
                                // folder. The two extension exclusions and IsSyncDeletedFiles are
                                // set before HandleSync and Sync are called, in that order.
                                FolderSync objRecSync = new FolderSync(handler, serverFolderPath);
                                objRecSync.AddFileExtensiontoExclude(".metadata");
                                objRecSync.AddFileExtensiontoExclude(".getvmetadata");
                                objRecSync.IsSyncDeletedFiles = false;
                                objRecSync.HandleSync();
                                objRecSync.Sync();
                                // These rows are the items this user shares. Each is copied again
                                // to its recipients, so their copies pick up changes just synced
                                // from the client.
                                DataTable udtSharing = userBLL.GetSharingSettingForUserId(userId);
                                foreach (DataRow row in udtSharing.Rows)
                                {
                                    SyncShareFilesWithUsers(row["SHARETYPE"].ToString(), row["SERVERPATH"].ToString(), row["SHARED_USER_LIST"].ToString(),row["SHARED_BY_USERNAME"].ToString());
                                }
                                udtSharing = userBLL.GetSharingSettingForSharedUser(userId);
                                string sharedFilesDetails = "";
                                foreach (DataRow row in udtSharing.Rows)
                                {
                                    try
                                    {
                                        string path = row["SERVERPATH"].ToString();
                                        // For example, SERVERPATH "C:\Srv\U1\Docs", owner "U1" and
                                        // this user's server folder "C:\Srv\U2" give
                                        // "C:\Srv\U2\Shared\U1\Docs". SyncFolder or SyncFile is
                                        // then called with this copy first and the owner's path
                                        // second.
                                        string serverPath = serverFolderPath + "\\Shared\\" + row["SHARED_BY_USERNAME"].ToString() + path.Substring(path.LastIndexOf(Path.DirectorySeparatorChar));
                                        if (row["SHARETYPE"].ToString().Equals("Folder"))
                                        {
                                            FileSyncHelper.SyncHelper.SyncFolder(serverPath, path);
                                        }
                                        else if (row["SHARETYPE"].ToString().Equals("File"))
                                        {
                                            FileSyncHelper.SyncHelper.SyncFile(serverPath, path);
                                        }
                                        // Rights are written as "1" or "0". bool.Parse throws on
                                        // any other text, which drops just this row through the
                                        // empty catch.
                                        string isRead = (bool.Parse(row["ISREADALLOWED"].ToString())) ? "1" : "0";
                                        string isWrite = (bool.Parse(row["ISWRITEALLOWED"].ToString())) ? "1" : "0";
                                        string isDelete = (bool.Parse(row["ISDELETEALLOWED"].ToString())) ? "1" : "0";
                                        // Rebuilds the client-side path from the "\Shared" part
                                        // onward. For example, userfolderpath "D:\Sync" and the
                                        // copy above give "D:\Sync\Shared\U1\Docs", and the row
                                        // becomes "Folder=" plus that path, followed by the three
                                        // flags joined by separator3.
                                        path = userfolderpath + serverPath.Substring(serverPath.IndexOf("\\Shared"));
                                        sharedFilesDetails = sharedFilesDetails + AppGlobals.separator2 + row["SHARETYPE"].ToString() + "=" + path
                                            + AppGlobals.separator3 + isRead + AppGlobals.separator3 + isWrite + AppGlobals.separator3 + isDelete;
                                    }
                                    catch
                                    {
                                    }
                                }
                                // Removes the separator2 that was prepended to the first row; with
                                // no rows, the message carries an empty list.
                                if (sharedFilesDetails.Length > 0)
                                    sharedFilesDetails = sharedFilesDetails.Substring(1);
                                // Sent even when every row was skipped. The message is the
                                // command, a space, the rights list and AppGlobals.prefix.
                                Send(handler, AppGlobals.cmdSHAREFOLDERRIGHTS + " " + sharedFilesDetails + AppGlobals.prefix);
                            }
                            wasRequestIgnored = false;
                            break;
                        }
                    // The payload starts with "File=" or "Folder=", followed by separator2 fields:
                    // client path, read flag, write flag, delete flag, and comma-separated
                    // recipient ids. After an OKAY, the owner's user id arrives ended by
                    // AppGlobals.prefix. The client path is then mapped to the server folder, a
                    // sharing record is created, and the item is copied to each recipient.
                    case "SAVESHARING":
                        {
                            strResponse = ReceiveData(handler, int.Parse(strLength));
                            string actualstruct;
                            string type = "";
                            if (strResponse.StartsWith("File="))
                            {
                                type = "File";
                            }
                            else if (strResponse.StartsWith("Folder="))
                                type = "Folder";

                            // If neither prefix matched, type stays empty, and this Replace
                            // removes every '=' in the payload instead of a prefix.
                            strResponse = strResponse.Replace(type + "=", "");
                            string[] user = strResponse.Split(Convert.ToChar(AppGlobals.separator2));
                            actualstruct = user[0];
                            string isRead = user[1];
                            string isWrite = user[2];
                            string isDelete = user[3];
                            sharedUsersIDs = user[4];
                            Send(handler, AppGlobals.cmdOKAY);
                            // This part has no length header; it ends with AppGlobals.prefix
                            // instead.
                            strResponse = ReceiveWithPrefix(handler);
                            userId = strResponse;
                            Send(handler, AppGlobals.cmdOKAY);
                            udtUser = userBLL.GetUserDetailById(userId);
                            userfolderpath = udtUser.Rows[0]["lastuserfolderpath"].ToString();
                            serverFolderPath = udtUser.Rows[0]["serverfolderpath"].ToString();
                            // For example, "D:\Sync\Docs" with last folder path "D:\Sync" and
                            // server folder "C:\Srv\U1" becomes "C:\Srv\U1\Docs".
                            string actualserverstruct = actualstruct.Replace(userfolderpath, serverFolderPath);
                            int result = userBLL.CreateSharingRecord(userId, type, actualstruct, actualserverstruct, isRead, isWrite, isDelete, sharedUsersIDs);
                            SyncShareFilesWithUsers(type, actualserverstruct,sharedUsersIDs,udtUser.Rows[0]["USERNAME"].ToString());
                            wasRequestIgnored = false;
                            sendOkay = true;
                            break;
                        }
                    // The payload is the user id. Each SHARING_DETAILS value is joined with
                    // separator2, or the reply is "NOTHING SHARED" when the user has no rows, and
                    // the result is sent as cmdSHARINGSETTINGS.
                    case "LOADSHARING":
                        {
                            strResponse = ReceiveData(handler, int.Parse(strLength));
                            userId = strResponse;
                            udtUser = userBLL.GetSharingSettingByUserId(userId);
                            string sharingDetails = "";
                            if (udtUser.Rows.Count > 0)
                            {
                                foreach (DataRow row in udtUser.Rows)
                                {
                                    sharingDetails = sharingDetails + AppGlobals.separator2 + row["SHARING_DETAILS"].ToString();
                                }
                                sharingDetails = sharingDetails.Substring(1);
                            }
                            else sharingDetails = "NOTHING SHARED";
                            strCommand = AppGlobals.cmdSHARINGSETTINGS;
                            strResponse = sharingDetails;
                            responseLength = strResponse.Length;
                            wasRequestIgnored = true;
                            break;
                        }
                    // The payload fields are the user id, "file" or "folder" in any letter case,
                    // the old path and the new path, both as client paths. Both paths are mapped
                    // onto the server folder; if either falls outside it, type is blanked so
                    // nothing moves. A missing source is skipped too, and the client gets cmdOKAY
                    // whenever nothing throws.
                    case "RENAMEFILE":
                        {
                            strResponse = ReceiveData(handler, int.Parse(strLength));
                            string[] user = strResponse.Split(Convert.ToChar(AppGlobals.separator1));
                            userId = user[0];
                            string type = user[1];
                            string oldpath = user[2];
                            string newpath = user[3];
                            udtUser = userBLL.GetUserDetailById(userId);
                            userfolderpath = udtUser.Rows[0]["lastuserfolderpath"].ToString();
                            serverFolderPath = udtUser.Rows[0]["serverfolderpath"].ToString();
                            oldpath = oldpath.Replace(userfolderpath, serverFolderPath);
                            newpath = newpath.Replace(userfolderpath, serverFolderPath);
                            if (!AppGlobals.IsPathInsideFolder(oldpath, serverFolderPath) || !AppGlobals.IsPathInsideFolder(newpath, serverFolderPath))
                                type = "";
                            if (type.ToLower() == "file")
                            {
                                if (File.Exists(oldpath))
                                    File.Move(oldpath, newpath);
                            }
                            else if (type.ToLower() == "folder")
                            {
                                if (Directory.Exists(oldpath))
                                    Directory.Move(oldpath, newpath);
                            }
                            sendOkay = true;
                            break;
                        }
                    // The payload fields are the user id, the new password and the current
                    // password. A wrong or missing current password ends the case with no reply.
                    // int.Parse on the id runs only after a match and throws for non-numeric text,
                    // which the catch turns into a server-error reply.
                    case "CHANGEPWD":
                        {
                            strResponse = ReceiveData(handler, int.Parse(strLength));
                            string[] user = strResponse.Split(Convert.ToChar(AppGlobals.separator1));
                            userId = user[0];
                            string newpassword = user[1];
                            udtUser = userBLL.GetUserDetailById(userId);
                            // the change is taken only with the user's current password
                            if (user.Length > 2 && udtUser.Rows.Count > 0 && user[2] == udtUser.Rows[0]["PASSWORD"].ToString())
                            {
                                int result = userBLL.ChangeUserPassword(int.Parse(userId), newpassword);
                                sendOkay = true;
                            }
                            break;
                        }
                }
                #endregion
                // The header-body reply shared by several cases: strCommand plus the body length
                // in brackets, the client's OKAY, the body, then a final OKAY that is read but
                // whose result is not used.
                if (wasRequestIgnored)
                {
                    Send(handler, strCommand + "[" + responseLength.ToString() + "]");
                    if (GetClientOK(handler))
                    {
                        Send(handler, strResponse);
                        GetClientOK(handler);
                    }
                    wasRequestIgnored = false;
                }
                else if (sendOkay)
                {
                    Send(handler, AppGlobals.cmdOKAY);
                    sendOkay = false;
                }
            }
            catch (Exception ex)
            {
                // The error text goes back to the client after msgServerError. If the socket
                // itself has failed, this Send throws again and the exception propagates to the
                // caller.
                Send(handler, AppGlobals.msgServerError + ": " + ex.Message);
                ErrorText += AppGlobals.GetLogText(ex, "Server", "");
            }
            return dispose;
        }
        /// <summary>
        /// Tells the client about renames recorded on the server under this user's folder, using
        /// the rename list file in the admin folder. Matching rows are sent as one cmdRENAMEFILE
        /// message, then cmdRENAMEFILEEND, and the client answers each. The sent rows are then
        /// removed from the list and the rest are written back. When nothing matches,
        /// cmdNORENAMEDFILES is sent and one reply is read. Every exception is discarded, so the
        /// sync session carries on.
        /// </summary>
        private static void HandleServerFileRenaming(Socket handler, string userLocalFolderPath, string userServerFolderPath)
        {
            DataSet ds;
            String response;
            try
            {
                ds = new DataSet();
                BLLUser userBLL = new BLLUser();
                string type = "";
                string oldfilepath = "";
                string newfilepath = "";
                string remoteFileEntriesPath = "";
                userServerFolderPath = Path.GetFullPath(userServerFolderPath); // the folder watcher reports full paths
                DataTable udtAdmin = userBLL.GetAdminDetail();
                string adminFolderPath = udtAdmin.Rows[0]["FOLDERPATH"].ToString();
                remoteFileEntriesPath = adminFolderPath + "\\" + AppGlobals.CONST_RENAMEFILESLISTNAME;
                if (File.Exists(remoteFileEntriesPath))   
                {
                    // Clears Hidden so that WriteXml below can overwrite the file, because
                    // creating a file over a hidden one fails.
                    File.SetAttributes(remoteFileEntriesPath,FileAttributes.Normal);
                    ds.ReadXml(remoteFileEntriesPath);
                }

                if (ds.Tables.Count > 0)
                {
                    int count = 0;
                    string pathToRename = "";
                    DataTable udtRenamed = ds.Tables[0];
                    for (int i = 0; i < udtRenamed.Rows.Count; i++)
                    {
                        if (udtRenamed.Rows[i]["FILETYPE"].ToString().Trim() != "")
                        {
                            type = udtRenamed.Rows[i]["FILETYPE"].ToString();
                            oldfilepath = udtRenamed.Rows[i]["OLDFILENAME"].ToString();
                            newfilepath = udtRenamed.Rows[i]["NEWFILENAME"].ToString();
                            // Adding the separator keeps sibling folders with longer names out.
                            // For server folder "C:\Srv\U1", a row under "C:\Srv\U10" does not
                            // match.
                            if (oldfilepath.StartsWith(userServerFolderPath + Path.DirectorySeparatorChar))
                            {
                                count++;
                                oldfilepath = oldfilepath.Replace(userServerFolderPath, userLocalFolderPath);
                                newfilepath = newfilepath.Replace(userServerFolderPath, userLocalFolderPath);
                                // For example, "C:\Srv\U1\a.txt" renamed to "C:\Srv\U1\b.txt",
                                // with local folder "D:\Sync", adds type, separator3,
                                // "D:\Sync\a.txt", separator3, "D:\Sync\b.txt", separator2. Every
                                // row ends with separator2, including the last.
                                pathToRename = pathToRename + type + AppGlobals.separator3 + oldfilepath + AppGlobals.separator3 + newfilepath + AppGlobals.separator2;

                            }
                        }
                    }
                    if (count > 0)
                    {
                        // The client must answer each of the two messages, because
                        // ReceiveWithPrefix blocks until the marker arrives; the replies are read
                        // but not checked.
                        Send(handler, AppGlobals.cmdRENAMEFILE + " " + pathToRename + AppGlobals.prefix);
                        response = ReceiveWithPrefix(handler);
                        Send(handler, AppGlobals.cmdRENAMEFILEEND + AppGlobals.prefix);
                        response = ReceiveWithPrefix(handler);

                        // Keeps only the rows that are not under this user's folder, which is the
                        // same set the loop skipped. Quotes in the path are doubled because the
                        // filter uses single-quoted literals, and '%' matches anything after the
                        // separator.
                        ds.Tables[0].DefaultView.RowFilter = "OLDFILENAME NOT LIKE '" + userServerFolderPath.Replace("'", "''") + Path.DirectorySeparatorChar + "%'";
                        DataTable tbl = ds.Tables[0].DefaultView.ToTable();
                        ds.Tables.RemoveAt(0);
                        ds.Tables.Add(tbl);
                        ds.WriteXml(remoteFileEntriesPath);
                        // The rewritten list is marked Hidden; the next call clears that attribute
                        // before reading.
                        File.SetAttributes(remoteFileEntriesPath, FileAttributes.Hidden);
                    }
                    else
                    {
                        Send(handler, AppGlobals.cmdNORENAMEDFILES + AppGlobals.prefix);
                        response = ReceiveWithPrefix(handler);
                    }
                }
                else
                {
                    Send(handler, AppGlobals.cmdNORENAMEDFILES + AppGlobals.prefix);
                    response = ReceiveWithPrefix(handler);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Copies one shared item from the owner's server path into each recipient's server folder
        /// under Shared\&lt;owner&gt;. For example, fileserverpath "C:\Srv\U1\Docs", owner "U1" and
        /// a recipient folder "C:\Srv\U2" give "C:\Srv\U2\Shared\U1\Docs". Folder creation errors
        /// are ignored, and an unknown recipient id makes Rows[0] throw out of this method.
        /// </summary>
        private static void SyncShareFilesWithUsers(string type, string fileserverpath,string sharedUsers,string sharedByUserName)
        {
            BLLUser userBLL = new BLLUser();
            // Empty parts from leading, trailing or doubled commas are skipped below; for example,
            // "3,5," yields "3", "5" and "".
            string[] users = sharedUsers.Split(',');
            DataTable udtUser;
            string userfilepath;
            string serversharefolder;
            foreach (string user in users)
            {
                if (user != "")
                {
                    udtUser = userBLL.GetUserDetailById(user);
                    userfilepath = udtUser.Rows[0]["serverfolderpath"].ToString();
                    if (!Directory.Exists(userfilepath + "\\Shared"))
                    {
                        try
                        {
                            Directory.CreateDirectory(userfilepath + "\\Shared");
                        }
                        catch
                        {
                        }
                    }
                    serversharefolder = userfilepath + "\\Shared\\" + sharedByUserName;
                    if (!Directory.Exists(serversharefolder))
                    {
                        try
                        {
                            Directory.CreateDirectory(serversharefolder);
                        }
                        catch
                        {
                        }
                    }
                    // Substring from the last separator keeps that separator, so only the item's
                    // own name, with its leading '\', is appended.
                    serversharefolder = serversharefolder + fileserverpath.Substring(fileserverpath.LastIndexOf(Path.DirectorySeparatorChar));
                    if (type.Equals("Folder"))
                    {
                        if (!Directory.Exists(serversharefolder))
                        {
                            try
                            {
                                Directory.CreateDirectory(serversharefolder);
                            }
                            catch
                            {
                            }
                        }
                        FileSyncHelper.SyncHelper.SyncFolder(fileserverpath, serversharefolder);
                    }
                    else if (type.Equals("File"))
                    {
                        FileSyncHelper.SyncHelper.SyncFile(fileserverpath, serversharefolder);
                    }
                }
            }
        }
        /// <summary>
        /// Deletes each named recipient's copy of the shared item at &lt;recipient server
        /// folder&gt;\Shared\&lt;owner&gt;\&lt;label&gt;. The entry's type element chooses between
        /// a recursive folder delete and a file delete. Names with no server folder path are
        /// skipped. There is no catch here, so a bad XML entry or an I/O failure reaches
        /// RespondToClient.
        /// </summary>
        private static void DeleteEntryFromUserFolder(string username, string entryStructure, string removeSharedNames)
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.LoadXml(entryStructure);
            XmlNode selectedXMLNode = xmldoc.ChildNodes[0];
            BLLUser userBLL = new BLLUser();
            string[] sharedNames = removeSharedNames.Split(',');
            foreach (string username1 in sharedNames)
            {
                // where SyncShareFilesWithUsers puts the shared copy
                string sharedUserFolder = userBLL.GetUserServerFolderPath(username1);
                if (sharedUserFolder == "")
                    continue;
                string deletepath = sharedUserFolder + "\\Shared\\" + username + "\\" + selectedXMLNode["label"].InnerText;
                if (selectedXMLNode["type"].InnerText == "folder")
                {
                    if (Directory.Exists(deletepath))
                        Directory.Delete(deletepath, true);
                }
                else
                {
                    if (File.Exists(deletepath))
                        File.Delete(deletepath);
                }
            }
        }
        /// <summary>
        /// Removes the shared entry from each recipient's stored folder XML and deletes the paths
        /// it points to. The entry is found by label among all DirectoryEntry elements; when
        /// several share the label, the one with the same filepath is removed. Any exception, such
        /// as no entry having that label, ends processing of the remaining names and is discarded.
        /// </summary>
        private static void UpdateSharedFolderStructure(string userNm, string entryStructure, string removeSharedNames)
        {
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.LoadXml(entryStructure);
                XmlNode selectedXMLNode = xmldoc.ChildNodes[0];
                BLLUser userBLL = new BLLUser();
                string userlastfolderStructure;
                string[] sharedNames = removeSharedNames.Split(',');
                DataTable udtUser;
                XmlDocument xmlFolderDoc;
                XmlNodeList xmlNodes;
                foreach (string username in sharedNames)
                {
                    if (username != "")
                    {
                        udtUser = userBLL.GetUserDetail(username);
                        userlastfolderStructure = udtUser.Rows[0]["LASTUSERFOLDERSTRUCTURE"].ToString();
                        xmlFolderDoc = new XmlDocument();
                        xmlFolderDoc.LoadXml(userlastfolderStructure);
                        xmlNodes = xmlFolderDoc.SelectNodes("//DirectoryEntry[label='" + selectedXMLNode["label"].InnerText + "']");
                        if (xmlNodes.Count > 1)
                        {
                            foreach (XmlNode childNode1 in xmlNodes)
                            {
                                // With several entries sharing a label, filepath decides which one
                                // belongs to this owner. If none matches, nothing is removed, but
                                // the structure is still saved.
                                if (selectedXMLNode["filepath"].InnerText == childNode1["filepath"].InnerText)
                                {
                                    childNode1.ParentNode.RemoveChild(childNode1);
                                    // The node is already detached from the document but keeps its
                                    // child elements, so its filepath and label can still be read
                                    // for the disk cleanup.
                                    DeleteSharedEntries(childNode1);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            xmlNodes[0].ParentNode.RemoveChild(xmlNodes[0]);
                            DeleteSharedEntries(xmlNodes[0]);
                        }

                        // Stored by user name through UpdateLastUserFolderStruct once the node has
                        // been removed.
                        userBLL.UpdateLastUserFolderStruct(username, xmlFolderDoc.OuterXml);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Removes from disk what a DirectoryEntry points to. For a folder, filepath is the folder
        /// itself and is deleted recursively. For a file, filepath is the containing folder, so the
        /// file is filepath\label, and that folder is removed once it is empty. Every error is
        /// discarded.
        /// </summary>
        private static void DeleteSharedEntries(XmlNode dirEntry)
        {
            try
            {
                string replaceNm;
                Exception ex1;
                if (dirEntry["type"].InnerText == "folder")
                {
                    try
                    {
                        Directory.Delete(dirEntry["filepath"].InnerText, true);
                        replaceNm = dirEntry["filepath"].InnerText;
                        replaceNm = replaceNm.Substring(replaceNm.LastIndexOf("\\") - 1);

                        if (Directory.GetDirectories(dirEntry["filepath"].InnerText).Length == 0 && Directory.GetFiles(dirEntry["filepath"].InnerText).Length == 0)
                        {
                            Directory.Delete(dirEntry["filepath"].InnerText);
                        }
                    }
                    catch (Exception ex2)
                    {
                        ex1 = ex2;
                    }
                }
                else if (dirEntry["type"].InnerText == "file")
                {
                    try
                    {
                        if (File.Exists(dirEntry["filepath"].InnerText + "\\" + dirEntry["label"].InnerText))
                            File.Delete(dirEntry["filepath"].InnerText + "\\" + dirEntry["label"].InnerText);

                        if (Directory.GetDirectories(dirEntry["filepath"].InnerText).Length == 0 && Directory.GetFiles(dirEntry["filepath"].InnerText).Length == 0)
                        {
                            Directory.Delete(dirEntry["filepath"].InnerText);
                        }
                    }
                    catch (Exception ex3)
                    {
                        ex1 = ex3;
                    }
                }
                if (Directory.GetDirectories(dirEntry["filepath"].InnerText).Length == 0 && Directory.GetFiles(dirEntry["filepath"].InnerText).Length == 0)
                {
                    Directory.Delete(dirEntry["filepath"].InnerText);
                }
            }
            catch (Exception ex1)
            {
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Makes one Receive of up to as many bytes as cmdOKAY has in ASCII, and returns true only
        /// if they spell it. Any other reply returns false, and the bytes read are consumed either
        /// way.
        /// </summary>
        private static bool GetClientOK(Socket handler)
        {
            string request = AppGlobals.cmdOKAY;
            byte[] bytes = Encoding.ASCII.GetBytes(request);
            int size = bytes.Length;
            byte[] recBytes = new byte[size];
            handler.Receive(recBytes, size, SocketFlags.None);
            string ansRequest = Encoding.ASCII.GetString(recBytes);
            if (ansRequest == request)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Lists every active non-admin user except the given id, writing "id,name" followed by
        /// separator2 for each, so the list ends with a separator. For example, users 4 "UA" and 7
        /// "UB" give "4,UA" + separator2 + "7,UB" + separator2; an empty table gives "".
        /// </summary>
        private static string GetSharedUserList(string skipUserId)
        {
            string userList = "";
            BLLUser userBll = new BLLUser();
            DataTable udtUser = userBll.GetUserList();
            // The id goes into the filter unquoted, so it must be numeric text for the USERID
            // comparison to parse.
            udtUser.DefaultView.RowFilter = "USERID <> " + skipUserId + " AND ISADMIN = 0 AND ISACTIVE = 1";
            udtUser = udtUser.DefaultView.ToTable();
            foreach (DataRow row in udtUser.Rows)
            {
                userList = userList + row["USERID"].ToString() + "," + row["USERNAME"].ToString() + AppGlobals.separator2;
            }
            return userList;

        }
        /// <summary>
        /// Entry point for SAVESETTINGS. An empty structure counts as saved; otherwise the XML is
        /// parsed and walked from its first child node. Parse and walk errors are logged and return
        /// false, which suppresses the client's cmdOKAY.
        /// </summary>
        private static bool UpdateSharedFolderSettings(string sharedByUserId, string folderXML)
        {
            try
            {
                if (folderXML == "") return true;
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.LoadXml(folderXML);
                return RecurseSharedFolderSettings(sharedByUserId, xmldoc.ChildNodes[0]);
            }
            catch (Exception ex)
            {
                ErrorText += AppGlobals.GetLogText(ex, "Server", "");
                return false;
            }
        }
        /// <summary>
        /// Depth-first walk for nodes that carry a SharedUsersIDs attribute. Such a node is shared
        /// as a whole, including its nested entries, and its children are not visited; other nodes
        /// have each DirectoryEntry child walked. The result is true only if every shared node was
        /// saved. A node with SharedUsersIDs but no SharedUsers throws to
        /// UpdateSharedFolderSettings.
        /// </summary>
        private static bool RecurseSharedFolderSettings(string sharedByUserId, XmlNode oParent)
        {
            bool saved = true;

            XmlNodeList oNodeList = oParent.SelectNodes("DirectoryEntry");
            if (oParent.Attributes["SharedUsersIDs"] != null)
            {
                string SharedUsersIDs = oParent.Attributes["SharedUsersIDs"].Value;
                string SharedUsers = oParent.Attributes["SharedUsers"].Value;
                // OuterXml passes the shared node together with all its nested entries.
                saved = AddSharedFolderStructure(sharedByUserId, SharedUsers, SharedUsersIDs, oParent.OuterXml);

            }
            else if (oParent.HasChildNodes)
            {
                foreach (XmlNode oNodeItem in oNodeList)
                {
                    saved &= RecurseSharedFolderSettings(sharedByUserId, oNodeItem);
                }
            }
            return saved;
        }
        /// <summary>
        /// Shares one entry with each recipient in two steps. First it copies the item from the
        /// owner's folder under the admin folder to &lt;admin
        /// folder&gt;\&lt;recipient&gt;\Shared\&lt;owner&gt;. Then it adds the entry to the
        /// recipient's stored structure under a Shared folder entry and an owner folder entry,
        /// creating either one when missing. Names and ids are matched by position. A failure for
        /// one recipient is logged and makes the result false, but the loop goes on.
        /// </summary>
        private static bool AddSharedFolderStructure(string sharedByUserId, string sharedToUserNames, string sharedToUserIds, string sharedFolderStructure)
        {
            bool saved = true;
            try
            {
                string lastfolderStructure = "";
                string lastuserpath = "";
                string[] usernames = sharedToUserNames.Split(',');
                string[] userIds = sharedToUserIds.Split(',');
                int i = 0;
                BLLUser userBLL = new BLLUser();
                DataTable udtAdmin = userBLL.GetAdminDetail();
                // The trailing '\' lets adminFolderPath + name form a path, so the owner's folder
                // under the admin folder is adminFolderPath + owner name.
                string adminFolderPath = udtAdmin.Rows[0]["FOLDERPATH"].ToString() + "\\";
                DataTable udtUsers = userBLL.GetUserDetailById(sharedByUserId);
                string userNm = udtUsers.Rows[0]["USERNAME"].ToString();
                string lastuserfolderpath = udtUsers.Rows[0]["LASTUSERFOLDERPATH"].ToString();
                string folderName;
                // i advances for every name, including empty ones, so each id stays paired with
                // the name at the same position. For example, names "UA,,UB" need an id list with
                // an empty middle part as well.
                foreach (string username in usernames)
                {
                    try
                    {
                        if (username != "")
                        {
                            DataTable user = userBLL.GetUserDetail(username);
                            // When several rows come back for the name, sorting by UPDATEDON
                            // descending makes Rows[0] the most recently updated one.
                            user.DefaultView.Sort = "UPDATEDON DESC";
                            user = user.DefaultView.ToTable();
                            string sharedUserFolder = adminFolderPath + username + "\\Shared";
                            lastuserpath = user.Rows[0]["LASTUSERFOLDERPATH"].ToString();
                            if (!Directory.Exists(sharedUserFolder))
                            {
                                Directory.CreateDirectory(sharedUserFolder);
                            }
                            XmlDocument xmlFolderDoc = new XmlDocument();
                            xmlFolderDoc.LoadXml(sharedFolderStructure);
                            if (!Directory.Exists(sharedUserFolder + "\\" + userNm))
                                Directory.CreateDirectory(sharedUserFolder + "\\" + userNm);
                            // Maps the owner's client path to the owner's folder under the admin
                            // folder. For example, filepath "D:\Sync\Docs", owner last path
                            // "D:\Sync", admin folder "C:\Srv\" and owner "U1" give
                            // "C:\Srv\U1\Docs". For a folder this is the folder itself; for a file
                            // it is the containing folder, and the file is this path plus '\' and
                            // the label.
                            string sharedItemPath = xmlFolderDoc.ChildNodes[0]["filepath"].InnerText.Replace(lastuserfolderpath, adminFolderPath + userNm);
                            if (xmlFolderDoc.ChildNodes[0]["type"].InnerText == "folder")
                            {
                                folderName = sharedUserFolder + "\\" + userNm + "\\" + xmlFolderDoc.ChildNodes[0]["label"].InnerText;
                                // An existing copy is left as it is; only a missing item is
                                // copied.
                                if (!Directory.Exists(folderName))
                                    CopyDirectory(sharedItemPath, folderName);
                            }
                            else
                            {
                                folderName = sharedUserFolder + "\\" + userNm + "\\" + xmlFolderDoc.ChildNodes[0]["label"].InnerText;
                                if (!File.Exists(folderName))
                                    File.Copy(sharedItemPath + "\\" + xmlFolderDoc.ChildNodes[0]["label"].InnerText, folderName, true);
                            }
                            // An empty stored structure starts as an empty Directory element.
                            lastfolderStructure = user.Rows[0]["LASTUSERFOLDERSTRUCTURE"].ToString();
                            if (lastfolderStructure == "")
                                lastfolderStructure = "<Directory></Directory>";
                            XmlDocument xmlUserFolderDoc = new XmlDocument();
                            xmlUserFolderDoc.LoadXml(lastfolderStructure);
                            XmlNodeList xmlNodes = xmlUserFolderDoc.ChildNodes[0].SelectNodes("DirectoryEntry");
                            string folderEntryXmlHeader = "";
                            string folderEntryXml = "";
                            string fileEntryXml = "";
                            string permission = "1|0|0";
                            // Turns the recipient's Shared folder into a client-side path. For
                            // example, with admin folder "C:\Srv\", recipient "U2" and last path
                            // "D:\Sync", sharedUserFolder "C:\Srv\U2\Shared" minus "C:\Srv\U2"
                            // leaves "\Shared", giving "D:\Sync\Shared".
                            string newfilepath = lastuserpath + sharedUserFolder.Replace(adminFolderPath + username, "");
                            bool updateStructure = true;
                            // Three cases follow. If a Shared entry and an owner entry both exist,
                            // the item is updated in place or left unchanged. If a Shared entry
                            // exists without an owner entry, the owner entry and item are
                            // appended. If there is no Shared entry, the whole Shared branch is
                            // appended.
                            XmlNode oldSharedEntryNode = xmlUserFolderDoc.ChildNodes[0].SelectSingleNode("//DirectoryEntry[label = 'Shared']");
                            if (oldSharedEntryNode != null)
                            {
                                XmlNode oldSharedUsername = oldSharedEntryNode.SelectSingleNode("//DirectoryEntry[label = '" + userNm + "']");
                                if (oldSharedUsername != null)
                                {
                                    XmlNode oldSharedEntryToReplace = oldSharedUsername.SelectSingleNode("//DirectoryEntry[label = '" + xmlFolderDoc.ChildNodes[0]["label"].InnerText + "']");
                                    if (oldSharedEntryToReplace != null)  //for overwriting
                                    {

                                        // A folder is appended again only when its stored filepath
                                        // differs from the expected <Shared>\<owner> path. A file
                                        // gets a new entry only when its full stored path differs.
                                        // Otherwise updateStructure is cleared and the stored XML
                                        // is kept as it is.
                                        if (xmlFolderDoc.ChildNodes[0]["type"].InnerText == "folder" && oldSharedEntryToReplace["filepath"].InnerText != newfilepath + "\\" + userNm)
                                        {
                                            UpdateShareFolderDetails(xmlFolderDoc, xmlFolderDoc.ChildNodes[0], newfilepath + "\\" + userNm, sharedByUserId, userNm);
                                            fileEntryXml = xmlFolderDoc.OuterXml;
                                            oldSharedUsername.InnerXml = oldSharedUsername.InnerXml + fileEntryXml;
                                        }
                                        else
                                        {
                                            bool updateXML;
                                            if (xmlFolderDoc.ChildNodes[0]["type"].InnerText == "file")
                                            {
                                                string path = oldSharedEntryToReplace["filepath"].InnerText + "\\" + oldSharedEntryToReplace["label"].InnerText;
                                                updateXML = path == newfilepath + "\\" + userNm + "\\" + oldSharedEntryToReplace["label"].InnerText;
                                            }
                                            else updateXML = true;
                                            if (!updateXML)
                                            {
                                                // The new file entry points at the recipient's
                                                // Shared\<owner> folder and carries the owner's
                                                // bytesSize and permissions values.
                                                fileEntryXml = "<DirectoryEntry EntryId='@1' Depth='2' SharedByUserId = '" + sharedByUserId + "' SharedByUserName = '" + userNm + "'><type>" + xmlFolderDoc.ChildNodes[0]["type"].InnerText + "</type>" +
                                            "<label>" + xmlFolderDoc.ChildNodes[0]["label"].InnerText + "</label><filepath>" + newfilepath + "\\" + userNm + "</filepath>"
                                             + "<bytesSize>" + xmlFolderDoc.ChildNodes[0]["bytesSize"].InnerText + "</bytesSize><permissions>" + xmlFolderDoc.ChildNodes[0]["permissions"].InnerText + "</permissions></DirectoryEntry>";
                                                oldSharedUsername.InnerXml = oldSharedUsername.InnerXml + fileEntryXml;
                                            }
                                            else updateStructure = false;
                                        }
                                    }
                                    else
                                    {
                                        // An owner entry that has no entry with this label leaves
                                        // the recipient's structure unchanged.
                                        updateStructure = false;
                                    }
                                }
                                else
                                {
                                    // The owner folder entry gets Depth 1 and permissions "1|0|0".
                                    // Its '@' EntryId is replaced when CheckForDirectoryEntrId
                                    // renumbers the document.
                                    folderEntryXmlHeader = "<DirectoryEntry EntryId='@2' Depth='1' SharedByUserId = '" + sharedByUserId + "' SharedByUserName = '" + userNm + "' ><type>folder</type><label>" + userNm + "</label>"
                                       + "<filepath>" + newfilepath + "\\" + userNm + "</filepath><permissions>" + permission + "</permissions>";
                                    if (xmlFolderDoc.ChildNodes[0]["type"].InnerText == "folder")
                                    {
                                        UpdateShareFolderDetails(xmlFolderDoc, xmlFolderDoc.ChildNodes[0], newfilepath + "\\" + userNm, sharedByUserId, userNm);
                                        fileEntryXml = xmlFolderDoc.OuterXml;
                                    }
                                    else
                                        fileEntryXml = "<DirectoryEntry EntryId='@1' Depth='2' SharedByUserId = '" + sharedByUserId + "' SharedByUserName = '" + userNm + "'><type>" + xmlFolderDoc.ChildNodes[0]["type"].InnerText + "</type>" +
                                       "<label>" + xmlFolderDoc.ChildNodes[0]["label"].InnerText + "</label><filepath>" + newfilepath + "\\" + userNm + "</filepath>"
                                        + "<bytesSize>" + xmlFolderDoc.ChildNodes[0]["bytesSize"].InnerText + "</bytesSize><permissions>" + xmlFolderDoc.ChildNodes[0]["permissions"].InnerText + "</permissions></DirectoryEntry>";

                                    // The header string opens the owner entry, and the closing tag
                                    // added here ends it after the item, so the appended text
                                    // parses only as one unit.
                                    oldSharedEntryNode.InnerXml = oldSharedEntryNode.InnerXml + folderEntryXmlHeader + fileEntryXml + "</DirectoryEntry>";
                                }
                            }
                            else
                            {
                                // Builds Shared at Depth 0, containing the owner folder at Depth
                                // 1, which contains the item; the two end tags added below close
                                // them.
                                folderEntryXml = "<DirectoryEntry EntryId='@1' Depth='0' ><type>folder</type><label>Shared</label>"
                                + "<filepath>" + newfilepath + "</filepath><permissions>" + permission + "</permissions>";
                                folderEntryXmlHeader = "<DirectoryEntry EntryId='@2' Depth='1' SharedByUserId = '" + sharedByUserId + "' SharedByUserName = '" + userNm + "' ><type>folder</type><label>" + userNm + "</label>"
                                   + "<filepath>" + newfilepath + "\\" + userNm + "</filepath><permissions>" + permission + "</permissions>";
                                if (xmlFolderDoc.ChildNodes[0]["type"].InnerText == "folder")
                                {
                                    UpdateShareFolderDetails(xmlFolderDoc, xmlFolderDoc.ChildNodes[0], newfilepath + "\\" + userNm, sharedByUserId, userNm);
                                    fileEntryXml = xmlFolderDoc.OuterXml;
                                }
                                else
                                    fileEntryXml = "<DirectoryEntry EntryId='@3' Depth='2' SharedByUserId = '" + sharedByUserId + "' SharedByUserName = '" + userNm + "'><type>" + xmlFolderDoc.ChildNodes[0]["type"].InnerText + "</type>" +
                                   "<label>" + xmlFolderDoc.ChildNodes[0]["label"].InnerText + "</label><filepath>" + newfilepath + "\\" + userNm + "</filepath>"
                                    + "<bytesSize>" + xmlFolderDoc.ChildNodes[0]["bytesSize"].InnerText + "</bytesSize><permissions>" + xmlFolderDoc.ChildNodes[0]["permissions"].InnerText + "</permissions></DirectoryEntry>";

                                folderEntryXml = folderEntryXml + folderEntryXmlHeader + fileEntryXml + "</DirectoryEntry></DirectoryEntry>";

                                // An ampersand with a space on each side is escaped as &amp; so
                                // that the InnerXml assignment can parse names containing it.
                                if (xmlUserFolderDoc.InnerXml == "")
                                    xmlUserFolderDoc.InnerXml = "<Directory>" + folderEntryXml.Replace(" & "," &amp; ") + "</Directory>";
                                else
                                    xmlUserFolderDoc.InnerXml = "<Directory>" + xmlUserFolderDoc.ChildNodes[0].InnerXml + folderEntryXml.Replace(" & " , " &amp; ") + "</Directory>";
                            }
                            if (updateStructure)
                            {
                                folderEntryXml = xmlUserFolderDoc.InnerXml;
                                // Renumbering gives the new '@' entries proper ids. The result is
                                // then stored for the recipient's id, not their name.
                                CheckForDirectoryEntrId(ref folderEntryXml);
                                xmlUserFolderDoc.InnerXml = folderEntryXml;
                                userBLL.UpdateLastUserFolderStructure(userIds[i], xmlUserFolderDoc.InnerXml);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // the other recipients still get the entry
                        ErrorText += AppGlobals.GetLogText(ex, "Server", "");
                        saved = false;
                    }
                    i++;
                }
            }
            catch (Exception ex)
            {
                ErrorText += AppGlobals.GetLogText(ex, "Server", "");
                saved = false;
            }
            return saved;
        }
        /// <summary>
        /// Rewrites a copied folder entry and its nested entries for a recipient. It adds
        /// SharedByUserId and SharedByUserName, drops SharedUsers and SharedUsersIDs, prefixes
        /// EntryId with '@' and sets filepath under the given base. For example, base
        /// "D:\Sync\Shared\U1" on folder "Docs" gives "D:\Sync\Shared\U1\Docs", and a file inside
        /// gets that same folder path, since file entries store their containing folder. Errors
        /// stop the rewrite of that node and are discarded.
        /// </summary>
        private static void UpdateShareFolderDetails(XmlDocument sharedFolderDoc, XmlNode sharedFolderNode, string sharedfolderPath, string sharedByUserId, string sharedByUserName)
        {
            try
            {
                XmlAttribute attr = sharedFolderDoc.CreateAttribute("SharedByUserId");
                attr.Value = sharedByUserId;
                sharedFolderNode.Attributes.Append(attr);
                attr = sharedFolderDoc.CreateAttribute("SharedByUserName");
                attr.Value = sharedByUserName;
                sharedFolderNode.Attributes.Append(attr);
                sharedFolderNode.Attributes.Remove(sharedFolderNode.Attributes["SharedUsers"]);
                sharedFolderNode.Attributes.Remove(sharedFolderNode.Attributes["SharedUsersIDs"]);
                attr = sharedFolderNode.Attributes["EntryId"];
                // The '@' check stops the prefix from doubling when an entry is processed again;
                // for example, "12" becomes "@12", while "@12" is left as it is.
                if (!attr.InnerText.Contains("@"))
                {
                    attr.InnerText = "@" + attr.InnerText;
                    sharedFolderNode.Attributes.Remove(sharedFolderNode.Attributes["EntryId"]);
                    sharedFolderNode.Attributes.Append(attr);
                }
                if (sharedFolderNode["type"].InnerText == "folder")
                {
                    sharedFolderNode["filepath"].InnerText = sharedfolderPath + "\\" + sharedFolderNode["label"].InnerText;
                }
                else sharedFolderNode["filepath"].InnerText = sharedfolderPath;
                XmlNodeList xmlnodes = sharedFolderNode.SelectNodes("DirectoryEntry");
                foreach (XmlNode xmlnode in xmlnodes)
                {
                    UpdateShareFolderDetails(sharedFolderDoc, xmlnode, sharedfolderPath + "\\" + sharedFolderNode["label"].InnerText, sharedByUserId, sharedByUserName);
                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Builds username_upload.zip in the working directory from the requested list and returns
        /// that relative name. Each item, split on separator1, has type, folder path and name
        /// joined by separator2. Paths are mapped from the last client folder to the server folder,
        /// and items outside it are skipped. Each item is copied to a temporary spot in the working
        /// directory, zipped under its own name, then removed. A failing item is logged and
        /// skipped, and the name is returned even if zipping failed.
        /// </summary>
        private static string PrepareFilesForDownload(string username, string filesToDownload, string currentUserFolderPath, string lastUserFolderPath, string serverFolderPath)
        {
            string path = username + "_upload.zip";
            string currentpath = System.Environment.CurrentDirectory;
            Exception ex1;

            try
            {
                // File.Create below truncates any existing file, so a failed delete of a leftover
                // archive is only logged.
                if (File.Exists(path))
                {
                    try
                    {
                        File.Delete(path);
                    }
                    catch (Exception ex)
                    {
                        ex1 = ex;
                        ErrorText += AppGlobals.GetLogText(ex1, "Server", "");
                    }
                }
                string[] ZipText = filesToDownload.Split(Convert.ToChar(AppGlobals.separator1));

                using (ICSharpCode.SharpZipLib.Zip.ZipOutputStream s = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(File.Create(path)))
                {
                    s.SetLevel(9); // 0 - store only to 9 - means best compression
                    byte[] buffer = new byte[16 * 1024 * 1024];
                    // The number of characters to strip so entry names are relative to the working
                    // directory. For example, "C:\App" gives 7, so "C:\App\a.txt" becomes "a.txt";
                    // a path already ending in '\' adds no extra character.
                    int folderOffset = currentpath.Length + (currentpath.EndsWith("\\") ? 0 : 1);
                    foreach (string ZipEntryToAdd in ZipText)
                    {
                        try
                        {
                            if (ZipEntryToAdd != "")
                            {
                                string[] attributes = ZipEntryToAdd.Split(Convert.ToChar(AppGlobals.separator2));
                                string type = attributes[0];
                                string fileName;
                                if (type == "folder")
                                    fileName = attributes[2];
                                else fileName = attributes[1] + "\\" + attributes[2];
                                fileName = fileName.Replace(lastUserFolderPath, serverFolderPath);
                                // Items that map outside the server folder are skipped without a
                                // log entry.
                                if (!AppGlobals.IsPathInsideFolder(fileName, serverFolderPath))
                                    continue;
                                string entryName = fileName.Substring(fileName.LastIndexOf("\\") + 1);
                                string destFolderPath = currentpath + "\\" + entryName;

                                if (type == "folder")
                                {
                                    string[] files = Directory.GetFiles(fileName);
                                    string[] folders = Directory.GetDirectories(fileName);

                                    if (files.Length == 0 && folders.Length == 0)
                                    {
                                        // An empty folder becomes a directory entry whose name
                                        // ends with '/', which marks it as a folder inside the
                                        // zip.
                                        ICSharpCode.SharpZipLib.Zip.ZipEntry entry = new ICSharpCode.SharpZipLib.Zip.ZipEntry(destFolderPath.Substring(folderOffset) + "/");
                                        s.PutNextEntry(entry);
                                        try
                                        {
                                            if (Directory.Exists(destFolderPath))
                                            {
                                                Directory.Delete(destFolderPath, true);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            ex1 = ex;
                                            ErrorText += AppGlobals.GetLogText(ex1, "Server", "");
                                        }
                                        continue;
                                    }
                                    // The folder is copied whole into the working directory first,
                                    // and CompressFolder reads that copy, so entry names come out
                                    // relative to the working directory.
                                    CopyDirectory(fileName, destFolderPath);
                                    // sourcePath is the folder's parent; CompressFolder maps it to
                                    // the client path for the comment on every entry in this tree.
                                    CompressFolder(fileName.Substring(0, fileName.LastIndexOf("\\")), destFolderPath, s, folderOffset, currentUserFolderPath, serverFolderPath);
                                    try
                                    {
                                        if (Directory.Exists(destFolderPath))
                                        {
                                            Directory.Delete(destFolderPath, true);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        ex1 = ex;
                                        ErrorText += AppGlobals.GetLogText(ex1, "Server", "");
                                    }
                                }
                                else
                                {
                                    // The entry name and the temporary copy both use the bare file
                                    // name, which resolves against the working directory.
                                    destFolderPath = destFolderPath.Substring(folderOffset);
                                    ICSharpCode.SharpZipLib.Zip.ZipEntry entry = new ICSharpCode.SharpZipLib.Zip.ZipEntry(destFolderPath);
                                    File.Copy(fileName, destFolderPath, true);
                                    entry.DateTime = DateTime.Now;
                                    // The comment carries the client folder the file belongs to:
                                    // the second list part, with the last folder path replaced by
                                    // the current one.
                                    entry.Comment = attributes[1].Replace(lastUserFolderPath, currentUserFolderPath);
                                    s.PutNextEntry(entry);
                                    using (FileStream fs = File.OpenRead(destFolderPath))
                                    {
                                        int sourceBytes;
                                        do
                                        {
                                            // Copies in chunks of up to 16 MiB until Read returns
                                            // 0, which writes a final zero-length chunk.
                                            sourceBytes = fs.Read(buffer, 0, buffer.Length);
                                            s.Write(buffer, 0, sourceBytes);
                                        } while (sourceBytes > 0);
                                    }
                                    try
                                    {
                                        if (File.Exists(destFolderPath))
                                        {
                                            File.Delete(destFolderPath);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        ex1 = ex;
                                        ErrorText += AppGlobals.GetLogText(ex1, "Server", "");
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ex1 = ex;
                            ErrorText += AppGlobals.GetLogText(ex1, "Server", "");
                        }
                    }
                    // Finish writes the zip's central directory before the stream is closed, and
                    // the using block then disposes it.
                    s.Finish();
                    s.Close();
                }
            }
            catch (Exception ex)
            {
                ex1 = ex;
                ErrorText += AppGlobals.GetLogText(ex1, "Server", "");
            }
            return path;
        }
        /// <summary>
        /// Adds every file under path, recursively, to the open zip stream. Entry names are the
        /// file paths minus folderOffset characters, cleaned as the existing note says, and each
        /// entry records its size and last write time. Every entry gets the same comment:
        /// sourcePath mapped from the server folder to the client folder. For example, sourcePath
        /// "C:\Srv\U1\Docs" with server "C:\Srv\U1" and client "D:\Sync" gives "D:\Sync\Docs".
        /// </summary>
        private static void CompressFolder(string sourcePath, string path, ICSharpCode.SharpZipLib.Zip.ZipOutputStream zipStream, int folderOffset, string userLocalFolderPath, string userServerFolderPath)
        {
            string[] files = Directory.GetFiles(path);
            foreach (var filename in files)
            {
                var fi = new FileInfo(filename);

                string entryName = filename.Substring(folderOffset); // Makes the name in zip based on the folder
                entryName = ICSharpCode.SharpZipLib.Zip.ZipEntry.CleanName(entryName); // Removes drive from name and fixes slash direction
                ICSharpCode.SharpZipLib.Zip.ZipEntry newEntry = new ICSharpCode.SharpZipLib.Zip.ZipEntry(entryName);
                newEntry.DateTime = fi.LastWriteTime; // Note the zip format stores 2 second granularity
                newEntry.Size = fi.Length;
                newEntry.Comment = sourcePath.Replace(userServerFolderPath, userLocalFolderPath);
                zipStream.PutNextEntry(newEntry);

                // Zip the file in buffered chunks
                // the "using" will close the stream even if an exception occurs
                byte[] buffer = new byte[4096 * 10];
                using (FileStream streamReader = File.OpenRead(filename))
                {
                    ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(streamReader, zipStream, buffer);
                }
                zipStream.CloseEntry();
            }
            string[] folders = Directory.GetDirectories(path);
            foreach (string Folder in folders)
            {
                CompressFolder(sourcePath, Folder, zipStream, folderOffset, userLocalFolderPath, userServerFolderPath);
            }
            return;
        }

        /// <summary>
        /// Recursively copies files and subfolders, overwriting files that already exist at the
        /// destination and leaving other destination content in place.
        /// </summary>
        private static void CopyDirectory(string sourcePath, string destPath)
        {
            if (!Directory.Exists(destPath))
            {
                Directory.CreateDirectory(destPath);
            }

            foreach (string file in Directory.GetFiles(sourcePath))
            {
                string dest = Path.Combine(destPath, Path.GetFileName(file));
                File.Copy(file, dest, true);
            }

            foreach (string folder in Directory.GetDirectories(sourcePath))
            {
                string dest = Path.Combine(destPath, Path.GetFileName(folder));
                CopyDirectory(folder, dest);
            }
        }

        /// <summary>
        /// Builds the arguments SendFileToClient needs for a file in the working directory. For
        /// example, working directory "C:\App" and "U1_upload.zip" give folder "C:/App/" and
        /// temporary name "U1_upload.zip#U1_upload.zip". The part before '#' is what
        /// ReadDataFromClient keeps as the file name.
        /// </summary>
        private static void TransferFile(Socket handler, string serverFolderPath, string serverFolderStructure, string fileNameToTupload)
        {
            string newFileName;
            string tempFileName;
            string folderName;
            string outFileName = System.Environment.CurrentDirectory + "\\" + fileNameToTupload;
            outFileName = outFileName.Replace("\\", "/");
            folderName = outFileName;
            newFileName = "";
            newFileName = newFileName + folderName.Substring(0, folderName.LastIndexOf("/")) + "/";
            folderName = fileNameToTupload;
            tempFileName = folderName + "#" + folderName;
            SendFileToClient(handler, newFileName, fileNameToTupload, tempFileName);
        }

        /// <summary>
        /// Copies the file to a hidden temporary file named newFileName and streams it. The first
        /// send holds a 4-byte length, a 4-byte name length, the ASCII name and up to 16 MiB of
        /// content; the rest follows in 16 MiB sends with a shorter last one. For example, a 40 MiB
        /// file goes as header plus 16 MiB, then 16 MiB, then 8 MiB. The temporary file is then
        /// deleted and one reply is read. Socket and I/O errors remove the files and are logged.
        /// </summary>
        private static void SendFileToClient(Socket client, string folderPath, string oldFileName, string newFileName)
        {
            int BufferSize = 16 * 1024 * 1024;
            BinaryReader reader = null;
            string path = "";
            string status = "";
            try
            {
                if (File.Exists(newFileName))
                    File.Delete(newFileName);
                // folderPath already ends with '/', so plain concatenation gives the full source
                // path.
                File.Copy(folderPath + oldFileName, newFileName, true);
                File.SetAttributes(newFileName,FileAttributes.Hidden);
                path = newFileName;
                if (path.Length == 0) return;
                reader = new BinaryReader(File.Open(path, FileMode.Open));

                int totalRead;
                byte[] file;
                // A file of up to 16 MiB is read whole into an exact-size array. A larger file
                // fills a 16 MiB buffer first, and that buffer is reused for each later full
                // chunk.
                if (reader.BaseStream.Length <= BufferSize)
                {
                    file = new byte[reader.BaseStream.Length];
                    reader.Read(file, 0, (int)reader.BaseStream.Length);
                    totalRead = (int)reader.BaseStream.Length;
                }
                else
                {
                    file = new byte[BufferSize];
                    reader.Read(file, 0, BufferSize);
                    totalRead = BufferSize;
                }

                // The lengths are written with BitConverter, so in the machine's byte order, and
                // the size is cast to int. ReadDataFromClient decodes both with
                // BitConverter.ToInt32 at offsets 0 and 4.
                byte[] fileSize = BitConverter.GetBytes((int)reader.BaseStream.Length);
                byte[] filePathLen = BitConverter.GetBytes(newFileName.Length);
                byte[] fileName = Encoding.ASCII.GetBytes(newFileName);
                byte[] data = new byte[8 + fileName.Length + file.Length];

                fileSize.CopyTo(data, 0);
                filePathLen.CopyTo(data, 4);
                fileName.CopyTo(data, 8);
                file.CopyTo(data, 8 + fileName.Length);

                client.Send(data);
                //send the files
                int packet = 1;
                int fileLength = (int)reader.BaseStream.Length;
                int percentComplete = (int)((float)totalRead / fileLength * 100f);
                while (totalRead < reader.BaseStream.Length)
                {
                    if (totalRead + BufferSize <= reader.BaseStream.Length)
                    {
                        reader.Read(file, 0, BufferSize);

                        totalRead = totalRead + BufferSize;
                        percentComplete = (int)((float)totalRead / fileLength * 100f);
                        client.Send(file);
                    }
                    else
                    {
                        byte[] lastfile = new byte[(int)reader.BaseStream.Length - totalRead];
                        reader.Read(lastfile, 0, (int)reader.BaseStream.Length - totalRead);
                        totalRead = (int)reader.BaseStream.Length;
                        percentComplete = (int)((float)totalRead / fileLength * 100f);

                        client.Send(lastfile);
                    }

                    packet = packet + 1;

                }


                //Clean up the file handle and delete the temp file.
                reader.Close();
                
                File.Delete(newFileName);

                byte[] responseBytes = Encoding.ASCII.GetBytes("SUCCESS");
                // Blocks until the client replies, reading up to seven bytes, the length of
                // "SUCCESS".
                int bytesReceived = client.Receive(responseBytes, responseBytes.Length, 0);

                string response = Encoding.ASCII.GetString(responseBytes, 0, bytesReceived);
            }
            catch (SocketException ex)
            {
                ErrorText += AppGlobals.GetLogText(ex, "Server", "");
                Console.WriteLine(ex.Message);
                if (reader != null)
                    reader.Close();
                if (client != null)
                    client.Close();
                if (File.Exists(path))
                    File.Delete(path);
                if (File.Exists(newFileName))
                    File.Delete(newFileName);
                // Turns each socket error code into message text in the local status variable.
                switch (ex.SocketErrorCode)
                {
                    case SocketError.AccessDenied:
                        status = "Access Denied by server end.";
                        break;
                    case SocketError.AddressAlreadyInUse:
                        status = "Address Already In Use.";
                        break;
                    case SocketError.AddressNotAvailable:
                        status = "Address Not Available.";
                        break;
                    case SocketError.ConnectionAborted:
                        status = "Connection aborted by server.";
                        break;
                    case SocketError.ConnectionRefused:
                        status = "Connection refused by server.";
                        break;
                    case SocketError.ConnectionReset:
                        status = "Connection Reset.";
                        break;
                    case SocketError.DestinationAddressRequired:
                        status = "Destination Address Required.";
                        break;
                    case SocketError.Disconnecting:
                        status = "Disconnecting.";
                        break;
                    case SocketError.HostDown:
                        status = "Target Host is Down.";
                        break;
                    case SocketError.HostNotFound:
                        status = "Target Host Not Found.";
                        break;
                    case SocketError.HostUnreachable:
                        status = "Target Host Unreachable.";
                        break;
                    case SocketError.InProgress:
                        status = "In Progress.";
                        break;
                    case SocketError.Interrupted:
                        status = "Interrupted.";
                        break;
                    case SocketError.InvalidArgument:
                        status = "Invalid Argument.";
                        break;
                    case SocketError.NetworkDown:
                        status = "Network Down.";
                        break;
                    case SocketError.NetworkReset:
                        status = "Network Reset.";
                        break;
                    case SocketError.NetworkUnreachable:
                        status = "Network Unreachable.";
                        break;
                    case SocketError.NoBufferSpaceAvailable:
                        status = "No Buffer Space Available.";
                        break;
                    case SocketError.NoData:
                        status = "No Data.";
                        break;
                    case SocketError.NotConnected:
                        status = "Not Connected.";
                        break;
                    case SocketError.NotInitialized:
                        status = "Not Initialized.";
                        break;
                    case SocketError.NotSocket:
                        status = "Not Socket.";
                        break;
                    case SocketError.OperationAborted:
                        status = "Operation Aborted.";
                        break;
                    case SocketError.Shutdown:
                        status = "Socket already Shutdown.";
                        break;
                    case SocketError.TooManyOpenSockets:
                        status = "Too Many Open Sockets.";
                        break;
                    case SocketError.WouldBlock:
                        status = "Too Many Open Sockets.";
                        break;
                    default:
                        status = "Have some unknown problem in Socket.";
                        break;
                }
            }
            catch (IOException ex)
            {
                ErrorText += AppGlobals.GetLogText(ex, "Server", "");
                status = ex.Message;
                if (reader != null)
                    reader.Close();
                if (File.Exists(path))
                    File.Delete(path);
                if (File.Exists(newFileName))
                    File.Delete(newFileName);
            }
        }

        /// <summary>
        /// Deletes the server copies of items named in a separator2 list of "folder&lt;id&gt;" or
        /// "file&lt;id&gt;" entries. Each id is looked up as an EntryId in the stored structure,
        /// and the path found is mapped from the client folder to the server folder. For example,
        /// "folder12" finds EntryId '12' with filepath "D:\Sync\Old", which is deleted as
        /// "C:\Srv\U1\Old". Ids that are not found are skipped, and each failed delete is logged
        /// separately.
        /// </summary>
        private static void DeleteFiles(string fileEntriesToDelete, string serverFolderPath, string userFolderPath, string folderStructure)
        {
            try
            {
                if (fileEntriesToDelete == "")
                    return;
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.LoadXml(folderStructure);
                string[] fileEntries = fileEntriesToDelete.Split(Convert.ToChar(AppGlobals.separator2));
                foreach (string fileEntry in fileEntries)
                {
                    if (fileEntry != "")
                    {
                        if (fileEntry.StartsWith("folder"))
                        {
                            string entryId = fileEntry.Replace("folder", "");
                            // Only entries whose EntryId matches the text exactly are found, and
                            // the first match is used.
                            XmlNodeList xmlNodes = xmldoc.SelectNodes("//DirectoryEntry[@EntryId='" + entryId + "']");
                            if (xmlNodes.Count > 0)
                            {
                                string serverDirectory = xmlNodes[0]["filepath"].InnerText;
                                serverDirectory = serverDirectory.Replace(userFolderPath, serverFolderPath);
                                if (Directory.Exists(serverDirectory))
                                {
                                    try
                                    {
                                        Directory.Delete(serverDirectory, true);
                                    }
                                    catch (Exception ex)
                                    {
                                        ErrorText += AppGlobals.GetLogText(ex, "Server", "");
                                    }
                                }
                            }
                        }
                        else if (fileEntry.StartsWith("file"))
                        {
                            string entryId = fileEntry.Replace("file", "");
                            XmlNodeList xmlNodes = xmldoc.SelectNodes("//DirectoryEntry[@EntryId='" + entryId + "']");
                            if (xmlNodes.Count > 0)
                            {
                                // File entries store their containing folder in filepath, so the
                                // file is filepath plus '\' and its label.
                                string serverFile = xmlNodes[0]["filepath"].InnerText + "\\" + xmlNodes[0]["label"].InnerText;
                                serverFile = serverFile.Replace(userFolderPath, serverFolderPath);
                                if (File.Exists(serverFile))
                                {
                                    try
                                    {
                                        File.Delete(serverFile);
                                    }
                                    catch (Exception ex)
                                    {
                                        ErrorText += AppGlobals.GetLogText(ex, "Server", "");
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex1)
            {
                ErrorText += AppGlobals.GetLogText(ex1, "Server", "");
            }
        }
        /// <summary>
        /// Renumbers every DirectoryEntry under the first Directory element: EntryId counts from 1
        /// in document order, and Depth is the nesting level from 0. XmlAttributeCollection.Append
        /// replaces an attribute of the same name, so both existing ids and '@' ids are
        /// overwritten. LoadXml throws on text that is not XML, and a missing Directory element is
        /// logged by SetEntryIds.
        /// </summary>
        private static void CheckForDirectoryEntrId(ref string outFolderStructure)
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.LoadXml(outFolderStructure);
            int iLastDirEntryId = 0;
            int iEntryLevel = 0;
            XmlNodeList xmlnodes = xmldoc.SelectNodes("//DirectoryEntry[@EntryId]");
            XmlNode xmlnode = xmldoc.GetElementsByTagName("Directory")[0];
            SetEntryIds(xmldoc, xmlnode, ref iLastDirEntryId, ref iEntryLevel);
            outFolderStructure = xmldoc.OuterXml;
        }
        /// <summary>
        /// EntryLevel rises before each recursion, and the recursive call brings it back down. An
        /// entry with child elements such as type or label has HasChildNodes true, so the call
        /// runs, finds no nested DirectoryEntry and decrements. After a non-empty list, the level
        /// drops once more. For example, A containing B and C, followed by D, gives ids 1 to 4 and
        /// depths 0, 1, 1, 0.
        /// </summary>
        private static void SetEntryIds(XmlDocument xmlDoc, XmlNode xmlnode, ref int dirEntryId, ref int EntryLevel)
        {
            try
            {
                XmlNodeList xmlNodes = xmlnode.SelectNodes("DirectoryEntry");
                XmlAttribute xmlAttribute;
                if (xmlNodes.Count > 0)
                {
                    foreach (XmlNode xmlNode in xmlNodes)
                    {
                        dirEntryId = dirEntryId + 1;
                        xmlAttribute = xmlDoc.CreateAttribute("EntryId");
                        xmlAttribute.Value = dirEntryId.ToString();
                        xmlNode.Attributes.Append(xmlAttribute);
                        xmlAttribute = xmlDoc.CreateAttribute("Depth");
                        xmlAttribute.Value = EntryLevel.ToString();
                        xmlNode.Attributes.Append(xmlAttribute);
                        if (xmlNode.HasChildNodes)
                        {
                            EntryLevel = EntryLevel + 1;
                            SetEntryIds(xmlDoc, xmlNode, ref dirEntryId, ref EntryLevel);
                        }
                        else
                            if (EntryLevel > 0)
                                EntryLevel = EntryLevel - 1;
                    }
                    EntryLevel = EntryLevel - 1;
                }
                else
                {
                    if (EntryLevel > 0)
                        EntryLevel = EntryLevel - 1;
                }
            }
            catch (Exception ex)
            {
                ErrorText += AppGlobals.GetLogText(ex, "Server", "");
            }
        }
        /// <summary>
        /// Extracts username_upload.zip from the working directory into the server folder, then
        /// deletes the archive. A failed delete is logged; ReadDataFromClient deletes an existing
        /// file of that name before the next upload is written.
        /// </summary>
        private static void CopyFoldersToGivenPath(string username, string serverFolderPath, string userfolderpath, string fileExtractPaths)
        {
            string archiveName;
            Exception ex;
            try
            {
                archiveName = username + "_upload.zip";
                ExtractZipFile(archiveName, serverFolderPath, userfolderpath, fileExtractPaths);
                try
                {
                    File.Delete(archiveName);
                }
                catch(Exception ex1)
                {
                    ex = ex1;
                    ErrorText += AppGlobals.GetLogText(ex, "Server", "");
                }
            }
            catch (Exception ex1)
            {
                ex = ex1;
                ErrorText += AppGlobals.GetLogText(ex, "Server", "");
            }
        }
        /// <summary>
        /// Unpacks each entry of the archive under outFolder. Directory entries of size 0 become
        /// folders. File entries have '/' turned into '\', are combined with outFolder and are
        /// skipped when the result falls outside it; parent folders are created and existing files
        /// overwritten. Any error stops the extraction and is logged, and an opened archive is
        /// closed in the finally block.
        /// </summary>
        private static void ExtractZipFile(String archiveFilenameIn, String outFolder, string userfolderpath, string fileExtractPaths)
        {
            ICSharpCode.SharpZipLib.Zip.ZipFile zf = null;
            try
            {

                FileStream fs = File.OpenRead(archiveFilenameIn);
                zf = new ICSharpCode.SharpZipLib.Zip.ZipFile(fs);
                string[] fileExtractsPathArray = fileExtractPaths.Split(Convert.ToChar(AppGlobals.separator2));
                int fileCount = 0;
                foreach (ICSharpCode.SharpZipLib.Zip.ZipEntry zipEntry in zf)
                {
                    if (!zipEntry.IsFile)
                    {
                        // Folder entries are created only when they resolve inside outFolder.
                        if (zipEntry.Size == 0 && AppGlobals.IsPathInsideFolder(outFolder + "\\" + zipEntry.Name, outFolder))
                            Directory.CreateDirectory(outFolder + "\\" + zipEntry.Name);
                        continue;
                    }
                    {
                        String entryFileName = zipEntry.Name.Replace("/", "\\");

                        byte[] buffer = new byte[4096];     // 4K is optimum
                        // the entry name is the path under the user's folder
                        String fullZipToPath = Path.Combine(outFolder, entryFileName);
                        if (!AppGlobals.IsPathInsideFolder(fullZipToPath, outFolder))
                            continue;
                        string directoryName = Path.GetDirectoryName(fullZipToPath);
                        if (directoryName.Length > 0)
                        {
                            Directory.CreateDirectory(directoryName);
                        }

                        using (Stream zipStream = zf.GetInputStream(zipEntry))
                        using (FileStream Streamwriter = File.Create(fullZipToPath))
                        {
                            ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(zipStream, Streamwriter, buffer);
                        }
                        fileCount++;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorText += AppGlobals.GetLogText(ex, "Server", "");
            }
            finally
            {
                if (zf != null)
                {
                    zf.IsStreamOwner = true; // Makes close also shut the underlying stream
                    zf.Close(); // Ensure we release resources
                }
            }
        }

        /// <summary>
        /// Encodes with ASCII, so any character outside that set is sent as '?', and hands the
        /// bytes to one blocking Send. No terminator is added, so callers append '[length]' or
        /// AppGlobals.prefix themselves.
        /// </summary>
        private static void Send(Socket client, String data)
        {
            byte[] byteData = Encoding.ASCII.GetBytes(data);
            client.Send(byteData, byteData.Length, 0);
        }

        /// <summary>
        /// Reads until at least length bytes have arrived and returns them as ASCII. A length of 0
        /// makes one Receive of up to 1024 bytes and returns whatever came. A connection closed
        /// before the count is reached raises ConnectionReset. For example, length 25 arriving as
        /// 10 and then 15 bytes takes two Receive calls.
        /// </summary>
        private static string ReceiveData(Socket client, int length)
        {
            int expected = length;
            if (length == 0) length = 1024;
            byte[] bytes = new byte[length];
            int received = client.Receive(bytes, length, 0);
            while (received < expected)
            {
                // Each later read fills the buffer from where the previous one stopped, so the
                // bytes keep their order.
                int read = client.Receive(bytes, received, length - received, 0);
                if (read == 0)
                    throw new SocketException((int)SocketError.ConnectionReset);
                received += read;
            }
            return Encoding.ASCII.GetString(bytes, 0, received);

        }
        /// <summary>
        /// Reads 1 KiB chunks until AppGlobals.prefix appears and returns the text before its first
        /// occurrence. Anything received after the marker in the same chunk is not kept.
        /// </summary>
        private static string ReceiveWithPrefix(Socket mySocket)
        {
            byte[] bytes = new byte[1024];
            string returnMsg = "";
            while (returnMsg.IndexOf(AppGlobals.prefix) < 0)
            {
                int read = mySocket.Receive(bytes, 0);
                if (read == 0)
                    throw new SocketException((int)SocketError.ConnectionReset);
                returnMsg = returnMsg + Encoding.ASCII.GetString(bytes, 0, read);
            }
            returnMsg = returnMsg.Substring(0, returnMsg.IndexOf(AppGlobals.prefix));
            return returnMsg;
        }
        /// <summary>
        /// Reads a command header the same way: it stops at the first ']' and returns the text up
        /// to and including it. For example, "UPLOAD[120]" followed by other bytes in the same
        /// chunk returns only "UPLOAD[120]".
        /// </summary>
        private static string ReceiveClientRequest(Socket client)
        {
            byte[] bytes = new byte[1024];
            string request = "";
            while (request.IndexOf("]") < 0)
            {
                int read = client.Receive(bytes, 0);
                if (read == 0)
                    throw new SocketException((int)SocketError.ConnectionReset);
                request = request + Encoding.ASCII.GetString(bytes, 0, read);
            }
            request = request.Substring(0, request.IndexOf("]") + 1);
            return request;
        }
        /// <summary>
        /// Receives one file framed the way SendFileToClient frames it, or a bare "END" meaning
        /// nothing follows. The name is the text before the last '#', reduced to its file name, and
        /// the file is written in the working directory after any old file of that name is deleted.
        /// Reading continues until the size from the header is reached, then "SUCCESS" is sent. A
        /// closed connection or socket error removes the partial file and closes the socket.
        /// </summary>
        private static void ReadDataFromClient(Socket client,string serverfolderpath)
        {
            BinaryWriter writer = null;
            string fileName = "";
            string status1 = "";
            int BufferSize = 16 * 1024 * 1024;
            try
            {
                string status = "";
                bool isFirstPacket = true;
                int fileSize;
                int bytesReceived;
                int fileLength;
                status1 = status = ("Data Receiving");

                //Receive file size, name and some of the data.
                byte[] fileData = new byte[BufferSize];
                bytesReceived = client.Receive(fileData);
                if (bytesReceived == 0)
                {
                    client.Close();
                    return;
                }
                // Exactly three bytes spelling "END" end the transfer with no file and no reply.
                if (bytesReceived == 3)
                {
                    string line = Encoding.ASCII.GetString(fileData);
                    if (line.Substring(0, bytesReceived) == "END") return;
                }
                // Assumes the first Receive holds at least the 8-byte header and the name, with
                // the rest of that chunk being the start of the content. For example, 1000 bytes
                // received with a 25-character name leave 967 content bytes.
                fileSize = BitConverter.ToInt32(fileData, 0);
                int filePathLen = BitConverter.ToInt32(fileData, 4);
                string sentName = Encoding.ASCII.GetString(fileData, 8, filePathLen);
                int readBytesTill = 8 + filePathLen;
                fileLength = bytesReceived - readBytesTill;
                // For example, "U1_upload.zip#U1_upload.zip" gives "U1_upload.zip". A name without
                // '#' makes Substring throw, which the general catch handles.
                string currentrunningPath = Path.GetFileName(sentName.Substring(0, sentName.LastIndexOf("#")));

                if (File.Exists(currentrunningPath))
                    File.Delete(currentrunningPath);
                fileName = currentrunningPath;

                if (isFirstPacket)
                {
                    // FileMode.Append on a file that was just deleted starts a new file, and the
                    // first content bytes are written straight from the receive buffer.
                    writer = new BinaryWriter(File.Open(fileName, FileMode.Append));
                    writer.Write(fileData, readBytesTill, fileLength);
                }

                bool isFileRead = true;
                while (isFileRead)
                {
                    // fileLength counts the content bytes written so far, and the loop ends once
                    // it reaches the size from the header.
                    if (fileLength < fileSize)
                    {
                        bytesReceived = client.Receive(fileData);
                        if (bytesReceived == 0)
                            throw new SocketException((int)SocketError.ConnectionReset);
                        writer.Write(fileData, 0, bytesReceived);
                        fileLength = fileLength + bytesReceived;
                    }
                    else
                    {
                        writer.Close();
                        status1 = status = ("Data Receiving Completed");
                        //Tell the client that the file was saved ok.
                        byte[] responseBytes = Encoding.ASCII.GetBytes("SUCCESS");
                        // The reply tells the sender the whole file has been stored; UPLOAD sends
                        // its own cmdOKAY after this method returns.
                        client.Send(responseBytes, responseBytes.Length, 0);
                        isFileRead = false;
                    }

                }

            }
            catch (SocketException ex)
            {
                ErrorText += AppGlobals.GetLogText(ex, "Server", "");
                if (writer != null)
                    writer.Close();
                if (File.Exists(fileName))
                    File.Delete(fileName);
                Console.WriteLine(ex.Message);
                if (client != null) client.Close();
                // Turns each socket error code into message text in the local status variable.
                switch (ex.SocketErrorCode)
                {
                    case SocketError.AccessDenied:
                        status = "Access Denied by server end.";
                        break;
                    case SocketError.AddressAlreadyInUse:
                        status = "Address Already In Use.";
                        break;
                    case SocketError.AddressNotAvailable:
                        status = "Address Not Available.";
                        break;
                    case SocketError.ConnectionAborted:
                        status = "Connection aborted by server.";
                        break;
                    case SocketError.ConnectionRefused:
                        status = "Connection refused by server.";
                        break;
                    case SocketError.ConnectionReset:
                        status = "Connection Reset.";
                        break;
                    case SocketError.DestinationAddressRequired:
                        status = "Destination Address Required.";
                        break;
                    case SocketError.Disconnecting:
                        status = "Disconnecting.";
                        break;
                    case SocketError.HostDown:
                        status = "Target Host is Down.";
                        break;
                    case SocketError.HostNotFound:
                        status = "Target Host Not Found.";
                        break;
                    case SocketError.HostUnreachable:
                        status = "Target Host Unreachable.";
                        break;
                    case SocketError.InProgress:
                        status = "In Progress.";
                        break;
                    case SocketError.Interrupted:
                        status = "Interrupted.";
                        break;
                    case SocketError.InvalidArgument:
                        status = "Invalid Argument.";
                        break;
                    case SocketError.NetworkDown:
                        status = "Network Down.";
                        break;
                    case SocketError.NetworkReset:
                        status = "Network Reset.";
                        break;
                    case SocketError.NetworkUnreachable:
                        status = "Network Unreachable.";
                        break;
                    case SocketError.NoBufferSpaceAvailable:
                        status = "No Buffer Space Available.";
                        break;
                    case SocketError.NoData:
                        status = "No Data.";
                        break;
                    case SocketError.NotConnected:
                        status = "Not Connected.";
                        break;
                    case SocketError.NotInitialized:
                        status = "Not Initialized.";
                        break;
                    case SocketError.NotSocket:
                        status = "Not Socket.";
                        break;
                    case SocketError.OperationAborted:
                        status = "Operation Aborted.";
                        break;
                    case SocketError.Shutdown:
                        status = "Socket already Shutdown.";
                        break;
                    case SocketError.TooManyOpenSockets:
                        status = "Too Many Open Sockets.";
                        break;
                    case SocketError.WouldBlock:
                        status = "Too Many Open Sockets.";
                        break;
                    default:
                        status = "Have some unknown problem in Socket.";
                        break;
                }
            }
            catch (Exception ex)
            {
                ErrorText += AppGlobals.GetLogText(ex, "Server", "");
                if (writer != null)
                    writer.Close();
                if (File.Exists(fileName))
                    File.Delete(fileName);
            }
        }
        #endregion

        /// <summary>
        /// Closes the listening socket and marks the state Closed. A pending BeginAccept then
        /// completes with a disposed-object error, which AcceptCallback keeps out of ErrorText.
        /// Connections that were already accepted keep their own sockets.
        /// </summary>
        public static void Stop()
        {
            if (ServerSocket != null)
            {
                if (ServerSocket.Connected)
                {
                    ServerSocket.Shutdown(SocketShutdown.Both);
                    ServerSocket.Disconnect(true);
                }
                ServerSocket.Close();
            }
            State = ServerState.Closed;
        }
    }
}
