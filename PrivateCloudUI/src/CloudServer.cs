/*
 * Runs a TCP server on port 11000 that answers login requests with the user's home folder path.
 * StartListening blocks in an accept loop, and each connection then passes through a chain of
 * callbacks. ClientRequestCallback reads a header made of a five-character command and a bracketed
 * size, and RespondToClient parses it and sends cmdOKAY. ReceiveDataCallback reads that many bytes
 * of "name~password", checks them with BLLUser, sends a reply header, waits for cmdOKAY and sends
 * the body ending in cmdEND. Per-connection data travels in a StateObject passed as the async
 * state, while the listener, allDone and State are static and shared.
 */
using System;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Data;
using Private.Cloud.Globals;
using System.Reflection;
using Private.Cloud.BLL;

namespace Private.Cloud.UI
{
    public class CloudServer
    {
        /// <summary>
        /// Paces the accept loop. StartListening resets it, posts one BeginAccept and waits, and
        /// AcceptCallback sets it so the next accept is posted while the current client is still
        /// being handled.
        /// </summary>
        public static ManualResetEvent allDone = new ManualResetEvent(false);

        /// <summary>
        /// The listening socket. StartListening creates it, and Stop disposes it and sets it to
        /// null.
        /// </summary>
        private static Socket ServerSocket;
        /// <summary>
        /// Lifecycle of the listener: Listening once bound, NotAvailable when the accept loop
        /// throws, Closed after Stop.
        /// </summary>
        public static ServerState State = ServerState.None;
                
        public CloudServer()
        {}

        /// <summary>
        /// Binds to the host's first resolved address and never returns while accepting, so the
        /// calling thread stays blocked until an exception leaves the loop.
        /// </summary>
        public static void StartListening()
        {
            IPHostEntry ipHostInfo = Dns.Resolve(Dns.GetHostName());
            IPAddress ipAddress = ipHostInfo.AddressList[0];
            // The socket below is IPv4, so if the first resolved address is not IPv4, Bind throws
            // and the catch marks the server NotAvailable.
            IPEndPoint localEndPoint = new IPEndPoint(ipAddress, 11000);

            ServerSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            
            try
            {
                ServerSocket.Bind(localEndPoint);
                ServerSocket.Listen(100);
                State = ServerState.Listening;
                
                while (true)
                {
                    // Only one accept is pending at a time. The event must be reset before
                    // BeginAccept, or a Set from the previous callback would let WaitOne return at
                    // once.
                    allDone.Reset();
                    ServerSocket.BeginAccept( new AsyncCallback(AcceptCallback), ServerSocket);
                    allDone.WaitOne();
                }

            }
            catch (Exception ex)
            {
                // Ends the loop on any failure in Bind, Listen or BeginAccept, including
                // BeginAccept on a socket that Stop has disposed.
                State = ServerState.NotAvailable;
            }



        }

        /// <summary>
        /// Completes an accept on a pool thread and starts reading the client's header.
        /// </summary>
        public static void AcceptCallback(IAsyncResult ar)
        {
            // Released first so the accept loop can take the next connection without waiting for
            // this one.
            allDone.Set();
            Socket listener = (Socket)ar.AsyncState;
            try
            {
                Socket handler = listener.EndAccept(ar);
                HandleClient(handler);
            }
            catch (Exception ex)
            {
                // Closing the listener completes the pending accept with a disposed-object error.
                // That error is ignored by matching its message text, and any other error is
                // rethrown.
                if (!ex.Message.ToLower().Contains("cannot access a disposed object"))
                    throw ex;
            }


        }

        /// <summary>
        /// Starts the first receive into a fresh StateObject, which carries the socket, buffer and
        /// accumulated text through every later callback.
        /// </summary>
        private static void HandleClient(Socket handler)
        {
            try
            {
                StateObject state = new StateObject();
                state.workSocket = handler;
                handler.BeginReceive(state.buffer, 0, StateObject.BufferSize, 0, ClientRequestCallback, state);

            }
            catch (Exception ex)
            {
                if (!ex.Message.ToLower().Contains("cannot access a disposed object"))
                    throw ex;
            }
        }

        /// <summary>
        /// Accumulates header text until a ']' appears. A zero-byte read, meaning the client
        /// closed, or any error closes the socket.
        /// </summary>
        public static void ClientRequestCallback(IAsyncResult ar)
        {
            String content = String.Empty;

            // Retrieve the state object and the handler socket
            // from the asynchronous state object.
            StateObject state = (StateObject)ar.AsyncState;
            Socket handler = state.workSocket;

            try
            {
                // Read data from the client socket. 
                int bytesRead = handler.EndReceive(ar);

                if (bytesRead > 0)
                {
                    // There  might be more data, so store the data received so far.
                    state.request.Append(Encoding.ASCII.GetString(state.buffer, 0, bytesRead));

                    // Check for the closing bracket of the header. If it is not there, read 
                    // more data.
                    content = state.request.ToString();
                    // The header is a five-character command followed by a bracketed size, so ']'
                    // marks its end.
                    if (content.IndexOf("]") > -1)
                    {
                        RespondToClient(handler,state);
                    }
                    else
                    {
                        // Not all data received. Get more.
                        handler.BeginReceive(state.buffer, 0, StateObject.BufferSize, 0, ClientRequestCallback, state);
                    }
                }
                else
                    handler.Close();
            }
            catch (Exception)
            {
                handler.Close();
            }

        }

        /// <summary>
        /// Parses the header, stores the command and payload size in the state, and acknowledges
        /// it. For "LOGIN[12]", Cmd is "LOGIN", Size becomes "12" once the command and brackets are
        /// removed, and 12 bytes of credentials are expected next.
        /// </summary>
        private static void RespondToClient(Socket handler, StateObject state)
        {
            StringBuilder sb = state.request;
            byte[] buffer = state.buffer;
         
            // Too short to hold the five-character command.
            if (sb.Length < 5)
            {
                handler.Close();
                return;
            }

            string Cmd = sb.ToString().Substring(0, 5);
            // Every occurrence of the command text is removed. Bytes after ']' that arrived in the
            // same read stay in Size, so they make the parse below fail and the socket is closed.
            string Size = sb.ToString().Replace(Cmd, "").Replace("[", "").Replace("]", "");

            int expectedSize;
            // The size must be a non-negative number that fits in state.buffer, because
            // ReceiveData reads the whole payload into that buffer from offset 0.
            if (!Int32.TryParse(Size, out expectedSize) || expectedSize < 0 || expectedSize > buffer.Length)
            {
                handler.Close();
                return;
            }

            state.Command = Cmd;
            state.ExpectedSize = expectedSize;
            // Cleared so the length check in ReceiveDataCallback counts payload characters only.
            state.request.Clear(); // the credentials follow the header

            SendOKAY(handler, state, AppGlobals.cmdOKAY);

        }

        /// <summary>
        /// Sends the acknowledgement asynchronously; its completion callback then starts the
        /// payload receive.
        /// </summary>
        private static void SendOKAY(Socket handler, StateObject state, String data)
        {

            byte[] byteData = Encoding.ASCII.GetBytes(data);

            handler.BeginSend(byteData, 0, byteData.Length, 0, new AsyncCallback(ProceedClientReceiveCallback), state);
        }

        /// <summary>
        /// Finishes a send and moves on to reading the payload; on error the connection is closed.
        /// </summary>
        private static void ProceedClientReceiveCallback(IAsyncResult ar)
        {
            try
            {
                //finished sending response
                StateObject state = (StateObject)ar.AsyncState;
                Socket handler = state.workSocket;

                int bytesSent = handler.EndSend(ar);

                ReceiveData(handler, state);

            }
            catch (Exception e)
            {
                ((StateObject)ar.AsyncState).workSocket.Close();
            }
        }
        /// <summary>
        /// Asks for at most ExpectedSize bytes, which RespondToClient has kept within the buffer
        /// length.
        /// </summary>
        private static void ReceiveData(Socket handler, StateObject state)
        {

            handler.BeginReceive(state.buffer, 0, state.ExpectedSize, 0, ReceiveDataCallback, state);

        }
        /// <summary>
        /// Accumulates the payload until ExpectedSize characters have arrived, then authenticates
        /// and replies synchronously before closing the socket. ASCII decoding gives one character
        /// per byte, so comparing the text length with ExpectedSize compares byte counts.
        /// </summary>
        public static void ReceiveDataCallback(IAsyncResult ar)
        {
            String content = String.Empty;
            StateObject state = (StateObject)ar.AsyncState;
            Socket handler = state.workSocket;

            try
            {
                int bytesRead = handler.EndReceive(ar);

                if (bytesRead > 0)
                {
                    state.request.Append(Encoding.ASCII.GetString(state.buffer, 0, bytesRead));
                    content = state.request.ToString();

                    if (content.Length >= state.ExpectedSize)
                    {
                        //we received the full packet        
                        BLLUser objUser = new BLLUser();
                        DataTable dt;
                        bool bSendMessage = true;
                        string response = "";

                        // Credentials are split at the first '~'. "user1~a~b" gives user name
                        // "user1" and password "a~b"; without a '~' both are empty.
                        int separator = content.IndexOf("~");
                        string userName = separator < 0 ? "" : content.Substring(0, separator);
                        string password = separator < 0 ? "" : content.Substring(separator + 1);


                        // Only LOGIN is handled. Any other command leaves response empty and
                        // echoes the received command and size in the reply header.
                        switch (state.Command)
                        {
                            case "LOGIN":
                                dt = objUser.GetUserDetail(userName);
                                // Login succeeds only when a '~' was present, the user row exists
                                // and the stored PASSWORD text matches exactly.
                                if (separator >= 0 && dt.Rows.Count > 0 && password == dt.Rows[0]["PASSWORD"].ToString())
                                {
                                    string homefolder = dt.Rows[0]["FOLDERPATH"].ToString();
                                    state.Command = AppGlobals.cmdFOLDER;
                                    response = homefolder;
                                    // From here ExpectedSize describes the reply body rather than
                                    // the received payload.
                                    state.ExpectedSize = homefolder.Length;
                                }
                                else
                                    state.Command = AppGlobals.cmdINCORRECTPWD;
                                break;
                        }


                        if (bSendMessage)
                        {
                            // Replies in three steps: send a header "Command[size]", block until
                            // the client answers, and send the body followed by cmdEND only if
                            // that answer is exactly cmdOKAY.
                            byte[] outBytes = Encoding.ASCII.GetBytes(state.Command + "[" + state.ExpectedSize.ToString() + "]");
                            handler.Send(outBytes);
                            // The answer is read into the header's byte array, so no more bytes
                            // than the header had are read and compared.
                            bytesRead = handler.Receive(outBytes, SocketFlags.None);
                            string strControl = Encoding.ASCII.GetString(outBytes, 0, bytesRead);
                            if (strControl == AppGlobals.cmdOKAY)
                            {
                                outBytes = Encoding.ASCII.GetBytes(response + AppGlobals.cmdEND);
                                handler.Send(outBytes);

                            }
                        }
                        // The connection is closed after one request, whether or not the body was
                        // sent.
                        handler.Close();
                    }
                    else
                    {
                        // Not all data received. Get more.
                        handler.BeginReceive(state.buffer, 0, state.ExpectedSize - content.Length, 0, ReceiveDataCallback, state);
                    }

                }
                else
                    handler.Close();
            }
            catch (Exception)
            {
                handler.Close();
            }

        }






        /// <summary>
        /// Sends the accumulated request text back, then through ProceedClientReceiveCallback
        /// continues with a payload receive of ExpectedSize bytes.
        /// </summary>
        private static void SendServerData(Socket handler, StateObject state)
        {
            // Convert the string data to byte data using ASCII encoding.
            byte[] byteData = Encoding.ASCII.GetBytes(state.request.ToString());

            // Begin sending the data to the remote device.
            handler.BeginSend(byteData, 0, byteData.Length, 0, new AsyncCallback(ProceedClientReceiveCallback), state);
        }




        /// <summary>
        /// Accumulates text until an "&lt;EOF&gt;" marker appears, then hands the raw buffer to the
        /// SocketMessage handler.
        /// </summary>
        public static void ReadCallback(IAsyncResult ar)
        {
            String content = String.Empty;

            // Retrieve the state object and the handler socket
            // from the asynchronous state object.
            StateObject state = (StateObject)ar.AsyncState;
            Socket handler = state.workSocket;

            // Read data from the client socket.
            int bytesRead = handler.EndReceive(ar);

            if (bytesRead > 0)
            {
                // There  might be more data, so store the data received so far.
                state.request.Append(Encoding.ASCII.GetString(state.buffer, 0, bytesRead));

                // Check for end-of-file tag. If it is not there, read 
                // more data.
                content = state.request.ToString();
                if (content.IndexOf("<EOF>") > -1)
                {
                    // All the data has been read from the client.
                    RespondToClient(handler, state.buffer);
                }
                else
                {
                    // Not all data received. Get more.
                    handler.BeginReceive(state.buffer, 0, StateObject.BufferSize, 0, ReadCallback, state);
                }

            }
        }

        /// <summary>
        /// Deserializes a SocketMessage from the buffer. For a Login message it fills send with
        /// Authenticated and the user's FOLDERPATH, or with IncorrectLogin and an error text.
        /// </summary>
        private static void RespondToClient(Socket handler, byte[] buffer)
        {


            SocketMessage send = new SocketMessage();
            // Is null when the bytes can't be deserialized; the dereference below then throws
            // inside the try and is caught there.
            SocketMessage received = DeserializeMessage(buffer);
            BLLUser objUser = new BLLUser();
            DataTable dt;

            try
            {

                switch (received.MessageType)
                {
                    case MessageType.Login:
                        dt = objUser.GetUserDetail(received.UserInfo.UserName);
                        if (dt.Rows.Count > 0 && received.UserInfo.Password == dt.Rows[0]["PASSWORD"].ToString())
                        {
                            send.UserInfo = received.UserInfo;
                            send.MessageType = MessageType.Authenticated;

                            send.UserInfo.FolderPath = dt.Rows[0]["FOLDERPATH"].ToString();
                          
                        }
                        else
                        {
                            send.MessageType = MessageType.IncorrectLogin;
                            send.Message = "Invalid username / password!";

                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                string s = ex.Message;
            }

        }

        /// <summary>
        /// Sends without waiting, passing the socket itself as the async state for SendCallback.
        /// </summary>
        private static void Send(Socket handler, String data)
        {
            // Convert the string data to byte data using ASCII encoding.
            byte[] byteData = Encoding.ASCII.GetBytes(data);

            // Begin sending the data to the remote device.
            handler.BeginSend(byteData, 0, byteData.Length, 0, new AsyncCallback(SendCallback), handler);
        }

        /// <summary>
        /// Completes the send; failures are ignored.
        /// </summary>
        private static void SendCallback(IAsyncResult ar)
        {
            try
            {
                // Retrieve the socket from the state object.
                Socket handler = (Socket)ar.AsyncState;

                // Complete sending the data to the remote device.
                int bytesSent = handler.EndSend(ar);

            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Requires a prior StartListening, since it dereferences ServerSocket and leaves it null.
        /// Closing the listener ends any pending accept with a disposed-object error, which
        /// AcceptCallback ignores.
        /// </summary>
        public static void Stop()
        {
            if (ServerSocket.Connected)
                ServerSocket.Shutdown(SocketShutdown.Both);

            ServerSocket.Dispose();
            ServerSocket.Close();
            ServerSocket = null;
            State = ServerState.Closed;
        }

        /// <summary>
        /// Turns a message into BinaryFormatter bytes, the format DeserializeMessage reads.
        /// </summary>
        public static byte[] SerializeMessage(SocketMessage msg)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, msg);
                byte[] bits = stream.ToArray();
                return bits;
            }
        }

        /// <summary>
        /// Reads a SocketMessage from the whole buffer. Returns null on any failure, including a
        /// type the binder rejects.
        /// </summary>
        public static SocketMessage DeserializeMessage(byte[] buffer)
        {
            try
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    stream.Write(buffer, 0, buffer.Length);
                    stream.Position = 0;

                    BinaryFormatter formatter = new BinaryFormatter();
                    // Limits which types the formatter may create while reading.
                    formatter.Binder = new SocketMessageBinder();
                    return (SocketMessage)formatter.Deserialize(stream);
                }
            }
            catch (Exception e)
            {

            }

            return null;
        }

        /// <summary>
        /// Resolves each serialized type name. Accepts only types from SocketMessage's assembly,
        /// primitive types, string, DateTime and decimal; any other type, or a name that doesn't
        /// resolve, throws SerializationException.
        /// </summary>
        private sealed class SocketMessageBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type != null &&
                    (type.Assembly == typeof(SocketMessage).Assembly ||
                     type.IsPrimitive ||
                     type == typeof(string) ||
                     type == typeof(DateTime) ||
                     type == typeof(decimal)))
                    return type;

                throw new SerializationException("Unexpected type in message: " + typeName);
            }
        }
    }
}
