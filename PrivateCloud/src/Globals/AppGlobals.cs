/*
 * Shared constants and static helpers. The string fields hold separators, user-facing messages,
 * status labels and the command words used in messages. GetLogText turns an exception into a
 * multi-line log entry. GetUserFolderStructure walks a folder on disk through createRootNode and
 * the recursive loopNodes to build an XML tree of Directory and DirectoryEntry elements.
 * MergeStructures combines a user's tree with the server's, taking empty permissions and the
 * Shared entry from the server. IsPathInsideFolder checks path containment and
 * SetFullFolderPermissions widens a folder's access rights.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Xml;
using System.Security.AccessControl;
namespace Private.Cloud.Globals
{
    public class AppGlobals
    {
        /// <summary>
        /// These are public static fields rather than constants, so any code can reassign them at
        /// run time and every later reader sees the new value.
        /// </summary>
        public static string separator1 = "~";
        public static string separator2 = "|";
        public static string separator3 = "*";
        public static string prefix = "Q@z7T";
        public static string CONST_RENAMEFILESLISTNAME = "f.getvmetadata2";
        public static string msgCreateDatabase = "Database created successfully!";
        public static string msgCreateAdminSaved = "Admin user created successfully!";
        public static string msgAdminPasswordChanged = "Admin password changed successfully!";
        public static string msgUserPasswordChanged = "User password changed successfully!";
        public static string msgCreateUserSaved = "User created successfully!";
        public static string msgUserDeleted = "User deleted successfully!";
        public static string msgOptionsChanged = "Settings saved successfully!";
        public static string msgUserLogin = "Logging you in! Hang on tight!";
        public static string msgUserLogout = "You are logged out!";
        public static string msgFilesUploaded = "File(s) uploaded!";
        public static string msgSettingsSaved = "Settings saved successfuly!";
        public static string msgSharingRemoved = "Sharing removed successfuly!";
        public static string msgActiveDirectorySynched = "Active Directory synchronized successfully!";

        public static string msgLoading = "Loading.......";
        public static string msgSynchFolders = "Synchronizing folders.......";

        /// <summary>
        /// msgFolderNotSet doubles as a sentinel: GetUserFolderStructure returns an empty string
        /// when its folder argument equals this text, so changing the wording changes which input
        /// counts as unset.
        /// </summary>
        public static string msgFolderNotSet = "Folder not set!";
        public static string msgNoSharedFolders = "No shared folders!";
        public static string msgServerNotAvailable = "Server unavailable!";
        public static string msgNewRetypedPasswordsNotMatch = "New and Retyped Passwords does not match!";
        public static string msgOldPasswordNotMatch = "Old Password does not match with the existing password!";
        public static string msgRecordNotSaved = "Record not saved!";
        public static string msgServerError = "Server error. User action aborted!";
        public static string msgInvalidUsernamePassword = "Invalid username / password!";
        public static string msgUserInActive = "User is In-Active!";

        public static string msgDeleteConfirmation = "Are you sure you want to delete this user?";

        public static string stLOGIN = "Online";
        public static string stLOGOUT = "Offline";

        public static string cmdOKAY = "[OKAY]";
        public static string cmdERROR = "[ERROR]";

        /// <summary>
        /// The field name and the text it carries can differ: cmdUPLOADALL holds UPLOADALLANDRESET
        /// and cmdSYNCSESSIONSTART contains spaces, so code comparing message text must use the
        /// value, not the name.
        /// </summary>
        public static string cmdLOGIN = "LOGIN";
        public static string cmdLOGOUT = "LOGOUT";
        public static string cmdINCORRECTPWD = "INCORRECTPWD";
        public static string cmdFOLDER = "FOLDER";
        public static string cmdFOLDERSTRUCTURE = "FOLDERSTRUCTURE";
        public static string cmdSHAREDFOLDERSTRUCTURE = "SHAREDFOLDERSTRUCTURE";
        public static string cmdUPLOAD = "UPLOAD";
        public static string cmdUPLOADALL = "UPLOADALLANDRESET";
        public static string cmdSHAREDFOLERS = "SHAREDFOLDERS";
        public static string cmdSAVESETTINGS = "SAVESETTINGS";
        public static string cmdFOLDERCHANGES = "FOLDERCHANGES";
        public static string cmdDOWNLOADFILES = "DOWNLOADFILES";
        public static string cmdACTIVESTATEINQUIRY = "ACTIVESTATEINQUIRY";
        public static string cmdACTIVESTATERESPONSE = "ACTIVESTATERESPONSE";
        public static string cmdREMOVESHARING = "REMOVESHARING";
        public static string cmdSHARINGREMOVED = "SHARINGREMOVED";
        public static string cmdSYNCSESSIONSTART = "SYNC SESSION START";
        public static string cmdSAVESHARING = "SAVESHARING";
        public static string cmdLOADSHARING = "LOADSHARING";
        public static string cmdSHARINGSETTINGS = "SHARINGSETTINGS";
        public static string cmdSHAREFOLDERRIGHTS = "SHAREFOLDERRIGHTS";
        public static string cmdRENAMEFILE = "RENAMEFILE";
        public static string cmdRENAMEFILEEND = "RENAMEFILEEND";
        public static string cmdNORENAMEDFILES = "NORENAMEDFILES";
        public static string cmdCHANGEPWD = "CHANGEPWD";
        public static string cmdEND = "[END]";

        /// <summary>
        /// Builds the entry as the exception message, a Sender line, one line per frame of the
        /// current call stack (the caller's, not where the exception was thrown), the exception's
        /// own stack trace, the inner exception and target method when an inner exception exists,
        /// and a closing rule line.
        /// </summary>
        public static string GetLogText(Exception ex, string sender, string errorText)
        {
            string logText = ex.Message + Environment.NewLine + " Sender: " + sender + Environment.NewLine;
            try
            {
                StackTrace st = new StackTrace(true);
                StackFrame[] sfs = st.GetFrames();
                string stack = "";

                foreach (StackFrame sf in sfs)
                {
                    stack += (sf.GetMethod().Name) + "[Line # " + (sf.GetFileLineNumber()) + "]" + Environment.NewLine;
                }
                stack = stack + ("StackTrace: " + ex.StackTrace) + Environment.NewLine;
                if (ex.InnerException != null)
                {
                    stack = stack + "Inner Exeption: " + ex.InnerException + Environment.NewLine;
                    stack = stack + "Target Method: " + ex.TargetSite.Name + Environment.NewLine;
                }

                stack = stack + "====================================================================";
                logText = logText + stack;
                return logText;

            }
            catch (Exception exx)
            {
                // If building the text throws, only this second exception's message comes back and
                // the original details are not included.
                return exx.Message;
            }
        }
        public static string GetUserFolderStructure(string DBfolderStructure, bool giveAllPermissions)
        {
            XmlDocument xmlDoc = new XmlDocument();
            if (DBfolderStructure == AppGlobals.msgFolderNotSet) //The Main folder not set.
                return "";

            createRootNode(xmlDoc, DBfolderStructure, giveAllPermissions);
            return xmlDoc.OuterXml;
        }
        /// <summary>
        /// The inner catch means a document that already has a root still gets walked, but entries
        /// go into the new unattached element and never reach the output. The outer catch keeps
        /// whatever entries were added before an error, so an unreadable folder yields just the
        /// empty Directory root.
        /// </summary>
        private static void createRootNode(XmlDocument xmlDoc, string DBfolderStructure, bool giveAllPermissions)
        {
            try
            {
                string dirEntryId = "0";
                XmlElement oElmnt = xmlDoc.CreateElement("Directory");
                try
                {
                    xmlDoc.AppendChild(oElmnt);
                }
                catch (Exception) { }
                loopNodes(xmlDoc, oElmnt, DBfolderStructure, giveAllPermissions, dirEntryId);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Depth-first: each subfolder gets a DirectoryEntry and is recursed into so its children
        /// nest inside that entry; files of the folder follow after all subfolders. The dirEntryId
        /// argument is passed down unchanged.
        /// </summary>
        private static void loopNodes(XmlDocument xmlDoc, XmlElement oElmntParent, string strPath, bool giveAllPermissions, string dirEntryId)
        {
            DirectoryInfo di = new DirectoryInfo(strPath + @"\");
            foreach (DirectoryInfo diSub in di.GetDirectories())
            {
                XmlElement oElmntChild = xmlDoc.CreateElement("DirectoryEntry");
                oElmntParent.AppendChild(oElmntChild);

                XmlElement oElmntSub = xmlDoc.CreateElement("type");
                oElmntSub.InnerText = "folder";
                oElmntChild.AppendChild(oElmntSub);

                oElmntSub = xmlDoc.CreateElement("label");
                oElmntSub.InnerText = diSub.Name;
                oElmntChild.AppendChild(oElmntSub);

                oElmntSub = xmlDoc.CreateElement("filepath");
                // A folder's filepath is its own full path: for strPath C:\Data and subfolder Docs
                // it is C:\Data\Docs with label Docs.
                oElmntSub.InnerText = strPath + @"\" + diSub.Name;
                oElmntChild.AppendChild(oElmntSub);

                oElmntSub = xmlDoc.CreateElement("permissions");
                // An empty value here is what MergeStructures later fills in from a matching
                // server entry.
                if (giveAllPermissions)
                    oElmntSub.InnerText = "1|1|1";
                else
                    oElmntSub.InnerText = "";
                oElmntChild.AppendChild(oElmntSub);

                loopNodes(xmlDoc, oElmntChild, strPath + @"\" + diSub.Name, giveAllPermissions, dirEntryId);
            }
            FileInfo[] Files = di.GetFiles();
            foreach (FileInfo File in Files)
            {
                XmlElement oElmntChild = xmlDoc.CreateElement("DirectoryEntry");
                oElmntParent.AppendChild(oElmntChild);

                XmlElement oElmntSub = xmlDoc.CreateElement("type");
                oElmntSub.InnerText = "file";
                oElmntChild.AppendChild(oElmntSub);

                oElmntSub = xmlDoc.CreateElement("label");
                oElmntSub.InnerText = File.Name;
                oElmntChild.AppendChild(oElmntSub);

                oElmntSub = xmlDoc.CreateElement("filepath");
                // A file's filepath is its containing folder, not the file: for C:\Data\a.txt it
                // is C:\Data with label a.txt, so filepath and label together identify the entry.
                oElmntSub.InnerText = strPath;
                oElmntChild.AppendChild(oElmntSub);

                oElmntSub = xmlDoc.CreateElement("bytesSize");
                oElmntSub.InnerText = Convert.ToString(File.Length);
                oElmntChild.AppendChild(oElmntSub);

                oElmntSub = xmlDoc.CreateElement("permissions");
                if (giveAllPermissions)
                    oElmntSub.InnerText = "1|1|1";
                else
                    oElmntSub.InnerText = "";
                oElmntChild.AppendChild(oElmntSub);
            }
        }

        private static string GetDirEntryId(string dirEntryId)
        {
            try
            {
                int a = dirEntryId.LastIndexOf("-");
                if (a > 0)
                    dirEntryId = dirEntryId.Substring(0, a) + (int.Parse(dirEntryId.Substring(a + 1)) + 1).ToString();
                else
                    dirEntryId = (int.Parse(dirEntryId) + 1).ToString();
            }
            catch (Exception)
            { }
            return dirEntryId;
        }

        /// <summary>
        /// Both paths are made absolute, so relative parts and .. segments collapse before
        /// comparing; an empty baseFolder means the current directory. The added trailing separator
        /// stops a sibling sharing the prefix from matching: with base C:\Data, C:\DataX\f fails
        /// because it does not start with C:\Data\, and C:\Data itself also fails. Case is ignored.
        /// </summary>
        public static bool IsPathInsideFolder(string path, string baseFolder)
        {
            string basePath = Path.GetFullPath(baseFolder.Length == 0 ? "." : baseFolder);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString())) basePath += Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// An empty side or one equal to exactly &lt;Directory/&gt; returns the other side
        /// unchanged. Otherwise the result keeps the user's top-level entries except Shared, then
        /// appends one Shared entry. Any parse or lookup error returns an empty string.
        /// </summary>
        public static string MergeStructures(string userStructure, string serverStructure)
        {
            string retStructure = "";
            try
            {
                if (userStructure == "" || userStructure == "<Directory/>")
                    return serverStructure;
                if (serverStructure == "" || serverStructure == "<Directory/>")
                    return userStructure;
                XmlDocument userXml = new XmlDocument();
                XmlDocument serverXml = new XmlDocument();
                XmlDocument serverXmlTmp = new XmlDocument();
                userXml.LoadXml(userStructure);
                serverXml.LoadXml(serverStructure);

                // The search covers the whole user tree and returns the first entry labelled
                // Shared in document order, not only a top-level one.
                XmlNode sharedNode = userXml.SelectSingleNode("//DirectoryEntry[label='Shared']");


                serverXmlTmp.InnerXml = "<Directory></Directory>";
                // Only direct children of the user's root are visited, but the deep import copies
                // each whole subtree; a top-level entry with no label child throws and the merge
                // returns empty.
                foreach (XmlNode Node in userXml.ChildNodes[0].ChildNodes)
                {
                    if (Node["label"].InnerText != "Shared")
                    {
                        XmlNode tmpNode = serverXmlTmp.ImportNode(Node, true);
                        serverXmlTmp.ChildNodes[0].AppendChild(tmpNode);
                    }
                }

                // An entry that the user's scan leaves without permissions keeps those set on the server.
                XmlNodeList serverEntries = serverXml.SelectNodes("//DirectoryEntry[permissions != '' and filepath and label]");
                // When several server entries share the same filepath and label, the last in
                // document order wins because each match overwrites the one before.
                foreach (XmlNode Node in serverXmlTmp.SelectNodes("//DirectoryEntry[permissions = '' and filepath and label]"))
                    foreach (XmlNode serverNode in serverEntries)
                        if (serverNode["filepath"].InnerText == Node["filepath"].InnerText && serverNode["label"].InnerText == Node["label"].InnerText)
                            Node["permissions"].InnerText = serverNode["permissions"].InnerText;

                XmlNode serverSharedNode = serverXml.SelectSingleNode("//DirectoryEntry[label='Shared']");

                // The server's Shared entry carries the sharing details, so it is kept over the user's.
                if (serverSharedNode != null)
                    sharedNode = serverSharedNode;
                // If neither side has a Shared entry, none is appended.
                if (sharedNode != null)
                {
                    XmlNode tmpNode = serverXmlTmp.ImportNode(sharedNode, true);
                    serverXmlTmp.ChildNodes[0].AppendChild(tmpNode);
                }
                retStructure = serverXmlTmp.DocumentElement.OuterXml;
            }
            catch (Exception) { }
            return retStructure;
        }

        /// <summary>
        /// For each of the accounts Everyone and Users, adds an allow FullControl rule that
        /// subfolders and files inherit one level down (NoPropagateInherit), saves it, then clears
        /// read-only on the folder and every file beneath it. A failure skips the rest for that
        /// account only; the return is empty on success, else the message of the last failure.
        /// </summary>
        public static string SetFullFolderPermissions(string path)
        {
            string retMessage = "";
            string[] Users = { "Everyone", "Users" };
            for (int i = 0; i < Users.Length; i++)
            {
                try
                {

                    DirectorySecurity dSecurity = Directory.GetAccessControl(path);
                    dSecurity.AddAccessRule(new
                        FileSystemAccessRule(Users[i], FileSystemRights.FullControl,
                        InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                        PropagationFlags.NoPropagateInherit,
                        AccessControlType.Allow));
                    Directory.SetAccessControl(path, dSecurity);

                    DirectoryInfo dInfo = new DirectoryInfo(path + @"\");
                    dInfo.GetAccessControl();
                    //by doing an AND operation with complement
                    dInfo.Attributes = dInfo.Attributes & ~FileAttributes.ReadOnly;

                    // AllDirectories includes files in nested folders, but nested folders' own
                    // attributes are not changed.
                    FileInfo[] allFiles = dInfo.GetFiles("*", System.IO.SearchOption.AllDirectories);
                    foreach (FileInfo allfile in allFiles)
                    {
                        allfile.Attributes &= ~FileAttributes.ReadOnly;
                    }
                }
                catch (Exception ex)
                {
                    retMessage = ex.Message;
                }
            }
            return retMessage;
        }
    }
}
