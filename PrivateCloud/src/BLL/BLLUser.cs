/*
 * Reads and writes the user, admin, folder, sharing and email-settings tables by building SQL text
 * and running it through DataAccessSqlCe. Each method opens its own DataAccessSqlCe in a using
 * block, runs one or more statements on it, and disposes it before returning, so no connection or
 * state is kept between calls. Text values are passed through EscapeSql before being spliced into
 * quoted literals; integer arguments are concatenated directly. Several methods pair up through
 * shared columns: the UPDATE methods fill LASTUSERFOLDERSTRUCTURE that GetUserFolder(int) reads
 * back, and CreateSharingRecord fills SHARINGSETTINGS and SHAREDUSERS that the sharing readers
 * join and flatten.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlServerCe;

namespace Private.Cloud.BLL
{
    public class BLLUser
    {
        /// <summary>
        /// Doubles every single quote so the value can sit inside a single-quoted SQL literal, e.g.
        /// O'Brien becomes O''Brien. Null comes back as null, and string concatenation turns that
        /// into an empty literal ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public DataTable GetAdminDetail()
        {
            // TOP(1) returns at most one ADMIN row even if the table holds several.
            string selectSQL = "SELECT TOP(1)* FROM ADMIN;";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.GetDataTable(selectSQL);
            }
        }

        public bool IsDBExist()
        {
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                // Counts matching rows in sys.databases, so the result is 0 or more; any count
                // above zero is read as the database existing.
                String sql = "SELECT count(*) FROM sys.databases WHERE name = '" + GlobalVariables.DBName + "';";

                // The scalar is cast straight to int, so this relies on the count coming back as
                // an int.
                int DbID = (int)dataAccessObj.ExecuteScalar(sql);
                return (DbID > 0);
            }
        }

        public DataTable IsAdminExist()
        {
            // Returns every ADMIN row; callers decide existence from the row count.
            string selectSQL = "SELECT * FROM ADMIN;";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.GetDataTable(selectSQL);
            }
        }

        public bool LoginUser(string username, string password)
        {
            // Matches the admin credentials against the ADMIN table only; rows in USERS, including
            // those flagged ISADMIN, are not consulted here.
            string selectSQL = "SELECT * FROM ADMIN WHERE USERNAME = '" + EscapeSql(username) + "' AND PASSWORD = '" + EscapeSql(password) + "';";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                DataTable dtbl = dataAccessObj.GetDataTable(selectSQL);
                // True when at least one ADMIN row has this exact USERNAME and PASSWORD pair.
                return (dtbl.Rows.Count > 0);
            }
        }

        public DataTable GetAllUserList()
        {
            // The quoted constants such as 'Reset' and 'Delete' add columns that carry the same
            // literal text on every row; soft-deleted users (ISDELETED = 1) are left out.
            string selectSQL = "SELECT USERID AS ID, USERNAME, STATUS, ISACTIVE, SERVERFOLDERPATH,  'Reset' as RESET_PWD, 'Delete' as DELETE_USER, 'Change' as CHANGE_FOLDER, 'Set permissions' AS Permissions FROM USERS WHERE ISDELETED=0;";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.GetDataTable(selectSQL);
            }
        }

        public DataTable GetUserList()
        {
            // Like GetAllUserList but returns every USERS column and has no CHANGE_FOLDER column.
            string selectSQL = "SELECT USERS.*, 'Reset' as RESET_PWD, 'Delete' as DELETE_USER, 'Set permissions' AS Permissions FROM USERS WHERE ISDELETED=0;";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.GetDataTable(selectSQL);
            }
        }

        public string GetUserServerFolderPath(string username)
        {
            
            // Any exception while querying is caught and ignored, so the caller sees the same
            // empty string as for a missing user.
            try
            {
                string selectSQL = "SELECT SERVERFOLDERPATH FROM USERS WHERE ISDELETED = 0 AND USERNAME = '" + EscapeSql(username) + "';";
                using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
                {
                    DataTable dtblUser = dataAccessObj.GetDataTable(selectSQL);
                    // Only the first matching row is used, and an empty SERVERFOLDERPATH is
                    // treated the same as no row.
                    if (dtblUser.Rows.Count > 0 && dtblUser.Rows[0]["SERVERFOLDERPATH"].ToString() != "")
                        return dtblUser.Rows[0]["SERVERFOLDERPATH"].ToString();
                }
            }
            catch (Exception ex)
            {                
            }

            // Empty string means no live user, no folder path set, or a failed query.
            return "";
        }

        public DataTable GetUserDetailById(string userId)
        {
            // USERID is compared as a quoted literal, so the id arrives as text.
            string selectSQL = "SELECT * FROM USERS WHERE ISDELETED = 0 AND USERID = '" + EscapeSql(userId) + "';";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.GetDataTable(selectSQL);
            }
        }

        public DataTable GetUserDetail(string username)
        {
            string selectSQL = "SELECT * FROM USERS WHERE ISDELETED = 0 AND USERNAME = '" + EscapeSql(username) + "';";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.GetDataTable(selectSQL);
            }
        }

        public int isUserExist(string username)
        {
            // Returns the number of live users with this name: 0 means none, and more than 1 means
            // duplicates exist.
            string selectSQL = "SELECT username FROM USERS WHERE ISDELETED = 0 AND USERNAME = '" + EscapeSql(username) + "';";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.GetDataTable(selectSQL).Rows.Count;
            }
        }

        public int isUserFolderExist(string folderPath)
        {
            // Counts live users already assigned to this server folder path, so 0 means the path
            // is free.
            string selectSQL = "SELECT username FROM USERS WHERE ISDELETED = 0 AND SERVERFOLDERPATH = '" + EscapeSql(folderPath) + "';";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.GetDataTable(selectSQL).Rows.Count;
            }
        }

        public DataTable GetUserFolder(string userid, string machineName)
        {
            // Returns the per-machine folder settings for a user; the CASE turns a NULL
            // FOLDERSTRUCTURE into an empty string, so readers never see DBNull in that column.
            string selectSQL = "SELECT USERFOLDERPATH, CASE WHEN FOLDERSTRUCTURE IS NULL THEN '' ELSE FOLDERSTRUCTURE END,ISAUTOSYNC,AUTOSYNCTIME,ISALLOWSHARING, ISSHOWSYNCNOTIFIER " +
                                "FROM USERFOLDERS WHERE ISDELETED = 0 AND USERID = '" + EscapeSql(userid) + "' AND MACHINENAME = '" + EscapeSql(machineName) +  "';";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.GetDataTable(selectSQL);
            }
        }

        public DataTable GetLastUserFolder(string userid)
        {
            // Sorted newest first by UPDATEDON, so row 0 is the folder record most recently
            // touched, e.g. through UpdateCurrentUserFolderDate.
            string selectSQL = "SELECT USERFOLDERPATH, CASE WHEN FOLDERSTRUCTURE IS NULL THEN '' ELSE FOLDERSTRUCTURE END,ISAUTOSYNC,AUTOSYNCTIME,ISALLOWSHARING FROM USERFOLDERS WHERE ISDELETED = 0 AND USERID = '" + EscapeSql(userid) + "' order by updatedon desc;";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.GetDataTable(selectSQL);
            }
        }


        public DataTable GetUserSharedFolders(string userid)
        {
            // Joins on SHAREDBYUSER so each row carries the sharer's name; these are the rows
            // SaveSharingSettings inserts into SHAREDUSERFOLDERS.
            string selectSQL = "SELECT     SHAREDBYUSER, USERS.USERNAME AS SHAREDBYUSERNAME, SHAREDTOUSER, SHAREDFOLDERSTRUCTURE " +
                                "FROM SHAREDUSERFOLDERS INNER JOIN USERS ON USERS.USERID = SHAREDBYUSER WHERE SHAREDTOUSER = '" + EscapeSql(userid) + "'";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.GetDataTable(selectSQL);
            }
        }

        public DataTable GetUserFolder(int userid)
        {
            // Reads the structure written by UpdateUserFolderStructure,
            // UpdateServerFolderStructure and the UpdateLastUserFolder methods.
            string selectSQL = "SELECT LASTUSERFOLDERSTRUCTURE FROM USERS WHERE ISDELETED = 0 AND USERID = '" + userid.ToString() + "';";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.GetDataTable(selectSQL);
            }
        }

        public DataTable GetSharingSettingByUserId(string userId)
        {
            DataTable dtbl = new DataTable();
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                // SHARING_DETAILS is LOCALPATH followed by the read, write and delete flags, each
                // value followed by separator3, so the string ends with a separator ready for the
                // user list.
                string query = "SELECT SHARINGID, LOCALPATH + '" + Private.Cloud.Globals.AppGlobals.separator3 + "'"
                                + " + convert(nvarchar,isreadallowed)+'" + Private.Cloud.Globals.AppGlobals.separator3 + "'"
                                + " + convert(nvarchar, iswriteallowed) +'" + Private.Cloud.Globals.AppGlobals.separator3 + "'"
                                + " + convert(nvarchar,isdeleteallowed) +'" + Private.Cloud.Globals.AppGlobals.separator3 + "'"
                                +"  AS SHARING_DETAILS FROM SHARINGSETTINGS INNER JOIN USERS ON USERS.USERID = SHARINGSETTINGS.USERID WHERE SHARINGSETTINGS.USERID = '" + EscapeSql(userId) + "'";
                
                // Every sharing row of the user is loaded first; the loop below then runs one
                // extra query per row on the same connection.
                dtbl = dataAccessObj.GetDataTable(query);
                string tempSharedUsers = "";
                if (dtbl.Rows.Count > 0)
                {
                    foreach (DataRow dr in dtbl.Rows)
                    {
                        // Reset per row so one row's user list never leaks into the next.
                        tempSharedUsers = "";
                        query = "SELECT SHAREDWITHUSER FROM SHAREDUSERS WHERE SHARINGID = " + dr["SHARINGID"].ToString();
                        DataTable dtblshareduser = dataAccessObj.GetDataTable(query);
                        foreach (DataRow dr1 in dtblshareduser.Rows)
                        {
                            // Each id is prefixed with a comma, e.g. users 4 and 7 build ",4,7".
                            tempSharedUsers += "," + dr1[0].ToString();
                        }
                        if (tempSharedUsers.Length > 0)
                        {
                            // Dropping the leading comma gives "4,7", which is appended after the
                            // last separator. With flags 1, 0, 1 and separator S the column
                            // becomes path S 1 S 0 S 1 S 4,7. With no shared users it keeps the
                            // trailing separator.
                            tempSharedUsers = tempSharedUsers.Substring(1);
                            dr["SHARING_DETAILS"] = dr["SHARING_DETAILS"].ToString() + tempSharedUsers;
                        }
                    }
                }
                return dtbl;
            }
        }

        public DataTable GetSharingSettingByUserIdOld(string userId)
        {
           
            // Builds the same SHARING_DETAILS string in one query: FOR XML PATH('') concatenates
            // ",id" fragments in SHAREDWITHUSER order, and SUBSTRING from position 2 drops the
            // leading comma.
            string selectSQL = "select localpath +'" + Private.Cloud.Globals.AppGlobals.separator3 + "'"
                                + " + convert(varchar,isreadallowed)+'" + Private.Cloud.Globals.AppGlobals.separator3 + "'"
                                + " + convert(varchar, iswriteallowed) +'" + Private.Cloud.Globals.AppGlobals.separator3 + "'"
                                + " + convert(varchar,isdeleteallowed) +'" + Private.Cloud.Globals.AppGlobals.separator3 + "'"
                                + " + convert(varchar, (SELECT SUBSTRING((SELECT ',' + convert(varchar,s.sharedwithuser) FROM SharedUsers s where s.sharingid = SharingSettings.sharingid ORDER BY s.sharedwithuser FOR XML PATH('')),2,200000) AS CSV))"
                                +" AS SHARING_DETAILS from SharingSettings where userid = '" + EscapeSql(userId) + "'";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.GetDataTable(selectSQL);
            }
        }

        public DataTable GetSharingSettingForUserIdOld(string userId)
        {
            // Single-query form of GetSharingSettingForUserId: the ordered, comma-joined shared
            // user ids come back in SHARED_USER_LIST through FOR XML PATH('') and SUBSTRING from
            // position 2.
            string selectSQL = "SELECT SHARETYPE, LOCALPATH,SERVERPATH, USERNAME AS SHARED_BY_USERNAME, CONVERT(VARCHAR, (SELECT SUBSTRING((SELECT ',' + CONVERT(VARCHAR,S.SHAREDWITHUSER) FROM SHAREDUSERS S WHERE S.SHARINGID = SHARINGSETTINGS.SHARINGID ORDER BY S.SHAREDWITHUSER FOR XML PATH('')),2,200000) AS CSV)) AS SHARED_USER_LIST  FROM SHARINGSETTINGS INNER JOIN USERS ON USERS.USERID = SHARINGSETTINGS.USERID WHERE SHARINGSETTINGS.USERID = '" + EscapeSql(userId) + "'";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.GetDataTable(selectSQL);
            }
        }

        public DataTable GetSharingSettingForUserId(string userId)
        {
            DataTable dtbl = new DataTable();
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                // SHARED_USER_LIST starts as an empty literal and SHARINGID is selected so the
                // loop below can look up each row's shared users.
                string query = "SELECT SHARETYPE, LOCALPATH,SERVERPATH, USERNAME AS SHARED_BY_USERNAME, '' AS SHARED_USER_LIST, SHARINGID FROM SHARINGSETTINGS INNER JOIN USERS ON USERS.USERID = SHARINGSETTINGS.USERID WHERE SHARINGSETTINGS.USERID = '" + EscapeSql(userId) + "'";
                dtbl = dataAccessObj.GetDataTable(query);
                string tempSharedUsers = "";
                if (dtbl.Rows.Count > 0)
                {
                    foreach (DataRow dr in dtbl.Rows)
                    {
                        tempSharedUsers = "";
                        query = "SELECT SHAREDWITHUSER FROM SHAREDUSERS WHERE SHARINGID = " + dr["SHARINGID"].ToString();
                        DataTable dtblshareduser = dataAccessObj.GetDataTable(query);
                        // Rows with no shared users skip the loop and keep the empty
                        // SHARED_USER_LIST from the query.
                        if (dtblshareduser.Rows.Count > 0)
                        {
                            foreach (DataRow dr1 in dtblshareduser.Rows)
                            {
                                tempSharedUsers += "," + dr1["SHAREDWITHUSER"].ToString();
                            }
                        }
                        if (tempSharedUsers.Length > 0)
                        {
                            // Strips the leading comma so ",3,9" is stored as "3,9".
                            tempSharedUsers = tempSharedUsers.Substring(1);
                            dr["SHARED_USER_LIST"] = tempSharedUsers;
                        }
                    }
                }
                return dtbl;
            }
        }

        public DataTable GetSharingSettingForSharedUser(string userId)
        {
            // Finds sharings that list this user in SHAREDUSERS; the filter sits in the join
            // condition, and the second join adds the owner's name as SHARED_BY_USERNAME.
            string selectSQL = "SELECT SHARINGSETTINGS.*, USERS.USERNAME AS SHARED_BY_USERNAME FROM SHAREDUSERS INNER JOIN SHARINGSETTINGS ON SHARINGSETTINGS.SHARINGID = SHAREDUSERS.SHARINGID AND SHAREDUSERS.SHAREDWITHUSER = '" + EscapeSql(userId) + "'" +
                                " INNER JOIN USERS ON SHARINGSETTINGS.USERID = USERS.USERID";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.GetDataTable(selectSQL);
            }
        }
        #region CREATE METHODS

        /// <summary>
        /// Only method that builds DataAccessSqlCe from explicit credentials, database and server
        /// names; the script is run verbatim and the affected-row count returned.
        /// </summary>
        public int CreateDB(string username, string password, string dbName, string serverName,  string dbScript)
        {
            int result = 0;
            string script = dbScript;
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe(username, password, dbName, serverName))
            {
               result = dataAccessObj.ExecuteNonQuery(script);
            }
            return result;
        }

        /// <summary>
        /// Runs the supplied script unchanged on the default data access object.
        /// </summary>
        public int CreateSchema(string script)
        {
            int result = 0;
            string dbScript = script;
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                result = dataAccessObj.ExecuteNonQuery(dbScript);
            }
            return result;
        }

        /// <summary>
        /// Runs a caller-supplied script unchanged; the name does not limit what the script does.
        /// </summary>
        public int CreateAdminUser(string tableScript)
        {
            int result = 0;
            string sql = tableScript;
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                result = dataAccessObj.ExecuteNonQuery(sql);
            }
            return result;
        }

        /// <summary>
        /// Replaces the admin instead of adding one: all ADMIN rows and all USERS rows with ISADMIN
        /// = 1 are deleted before the insert, so at most one admin set is written per call.
        /// </summary>
        public int CreateAdminUser(string username, string password, string folderPath, string domain, string sharedFolder, string portNo, string email)
        {
            int result = 0;
            string insertSQL = "DELETE FROM ADMIN";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                result = dataAccessObj.ExecuteNonQuery(insertSQL);
                insertSQL = "DELETE FROM USERS WHERE ISADMIN = 1";
                result = dataAccessObj.ExecuteNonQuery(insertSQL);
                // The domain argument is written to both DOMAIN and SERVERIP, and sharedFolder
                // goes to SHAREDFOLDERPATH.
                insertSQL = "INSERT INTO ADMIN(USERNAME,PASSWORD,FOLDERPATH,DOMAIN,SHAREDFOLDERPATH,SERVERIP, SERVERPORT,EMAIL) VALUES('" + EscapeSql(username) + "','" + EscapeSql(password) + "','" + EscapeSql(folderPath) + "','" + EscapeSql(domain) + "','" + EscapeSql(sharedFolder) + "','" + EscapeSql(domain) + "','" + EscapeSql(portNo) + "','" + EscapeSql(email) +"');";
                result = dataAccessObj.ExecuteNonQuery(insertSQL);
            }

            // Also adds the admin to USERS with sharedFolder as its server folder, on a separate
            // connection. The method returns only this insert's count, so the earlier results are
            // overwritten.
            result = CreateAdminUserDetail(username, password, sharedFolder);

            return result;
        }
       

        public int UpdateOptions(string folderPath, string domain, string port)
        {
            // Has no WHERE clause, so every ADMIN row is updated; as in CreateAdminUser, domain
            // fills both DOMAIN and SERVERIP.
            string updateSQL = "UPDATE ADMIN SET FOLDERPATH = '" + EscapeSql(folderPath) + "', DOMAIN = '" + EscapeSql(domain) + "', SERVERIP = '" + EscapeSql(domain) + "', SERVERPORT = '" + EscapeSql(port) + "' ;";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.ExecuteNonQuery(updateSQL);
            }
        }

        public int ChangeAdminUserPassword(string username, string password)
        {
            // Returns 0 when no ADMIN row has this username.
            string insertSQL = "UPDATE ADMIN SET PASSWORD = '" + EscapeSql(password) + "' WHERE USERNAME = '" + EscapeSql(username) + "';";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.ExecuteNonQuery(insertSQL);
            }
        }

        public int CreateUser(string username, string password, string serverFolderPath)
        {
            // New users start with STATUS set to AppGlobals.stLOGOUT, creation and update times
            // from GETDATE(), and ISDELETED 0.
            string insertSQL = "INSERT INTO Users (USERNAME,PASSWORD, SERVERFOLDERPATH, STATUS, CREATEDON, UPDATEDON,ISDELETED) VALUES('" + EscapeSql(username) + "','" + EscapeSql(password) + "','" + EscapeSql(serverFolderPath) + "','" + Private.Cloud.Globals.AppGlobals.stLOGOUT + "',GETDATE(),GETDATE(),0);";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.ExecuteNonQuery(insertSQL);
            }
        }

        /// <summary>
        /// Upserts a sharing keyed on SERVERPATH, then replaces its shared-user list, and returns
        /// the sharing id.
        /// </summary>
        public int CreateSharingRecord(string userId, string shareType, string localPath, string serverPath, string isRead, string isWrite, string isDelete, string sharedUsers)
        {
            string sharingID = "";
            string insertSQL = "";
            DataTable dtbl = new DataTable();
            insertSQL = "SELECT SHARINGID FROM SHARINGSETTINGS WHERE SERVERPATH = '" + EscapeSql(serverPath) + "'";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                dtbl = dataAccessObj.GetDataTable(insertSQL);
                // An existing sharing with this server path gets only its three permission flags
                // updated; userId, shareType and localPath keep their old values.
                if (dtbl.Rows.Count > 0)
                {
                    sharingID = dtbl.Rows[0]["SHARINGID"].ToString();
                    insertSQL = "UPDATE SHARINGSETTINGS SET ISREADALLOWED = '" + EscapeSql(isRead) + "', ISWRITEALLOWED = '" + EscapeSql(isWrite) + "', ISDELETEALLOWED = '" + EscapeSql(isDelete) + "' WHERE SHARINGID = " + sharingID;
                    dataAccessObj.ExecuteNonQuery(insertSQL);
                }
                else
                {
                    insertSQL = "INSERT INTO [SharingSettings] ([userid],[sharetype],[localpath],[serverpath],[isreadallowed],[iswriteallowed],[isdeleteallowed],[modifieddate]) VALUES('" + EscapeSql(userId) + "','" + EscapeSql(shareType) + "','" + EscapeSql(localPath) + "','" + EscapeSql(serverPath) + "','" + EscapeSql(isRead) + "','" + EscapeSql(isWrite) + "','" + EscapeSql(isDelete) + "',GETDATE());";
                    // The new id is not taken from this call; it is read back by server path just
                    // below.
                    dataAccessObj.ExecuteScalar(insertSQL);

                    insertSQL = "SELECT TOP 1 SHARINGID FROM SHARINGSETTINGS WHERE SERVERPATH = '" + EscapeSql(serverPath) + "'";
                    DataTable dtblSharingId = dataAccessObj.GetDataTable(insertSQL);
                    // Reads the first SHARINGID found for this server path, which is the row just
                    // inserted when no other row shares that path.
                    sharingID = dtblSharingId.Rows[0][0].ToString();
                }
                // sharedUsers must not be null, since Split would throw.
                string[] allUsers = sharedUsers.Split(',');
                // Clears the old shared-user rows before re-inserting, so the list ends up exactly
                // matching sharedUsers instead of accumulating.
                insertSQL = "DELETE FROM SHAREDUSERS WHERE SHARINGID = " + sharingID + ";";
                dataAccessObj.ExecuteNonQuery(insertSQL);
                foreach (string sharedUser in allUsers)
                {
                    // Empty entries from doubled or trailing commas are skipped, e.g. "3,,5,"
                    // inserts only 3 and 5.
                    if (sharedUser == "")
                        continue;
                    // Positional VALUES relies on SHAREDUSERS having the shared user column first
                    // and the sharing id second.
                    insertSQL = "INSERT INTO SHAREDUSERS VALUES ('" + EscapeSql(sharedUser) + "'," + sharingID + ");";
                    dataAccessObj.ExecuteNonQuery(insertSQL);
                }
            }
            // sharingID always holds the numeric id here, read either by the update branch or the
            // insert branch.
            return int.Parse(sharingID);
        }


        public int CreateAdminUserDetail(string username, string password, string serverFolderPath)
        {
            // Same as CreateUser but sets ISADMIN to 1, which is the flag CreateAdminUser deletes
            // on before recreating the admin.
            string insertSQL = "INSERT INTO Users (USERNAME,PASSWORD, SERVERFOLDERPATH, STATUS, CREATEDON, UPDATEDON,ISDELETED, ISADMIN) VALUES('" + EscapeSql(username) + "','" + EscapeSql(password) + "','" + EscapeSql(serverFolderPath) + "','" + Private.Cloud.Globals.AppGlobals.stLOGOUT + "',GETDATE(),GETDATE(),0, 1);";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.ExecuteNonQuery(insertSQL);
            }
        }

        public int CreateADUser(string username, string serverFolderPath)
        {
            // Creates a user with no PASSWORD value and ISADUSER set to 1; status and timestamps
            // start as in CreateUser.
            string insertSQL = "INSERT INTO Users (USERNAME, SERVERFOLDERPATH, STATUS, ISADUSER, CREATEDON, UPDATEDON,ISDELETED) VALUES('" + EscapeSql(username) + "','" + EscapeSql(serverFolderPath) + "','" + Private.Cloud.Globals.AppGlobals.stLOGOUT + "',1,GETDATE(),GETDATE(),0);";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.ExecuteNonQuery(insertSQL);
            }
        }
        #endregion

        #region UPDATE METHODS
        public int UpdateUserStatus(string username, string status)
        {
            // Only live users (ISDELETED = 0) are updated; returns 0 for an unknown or deleted
            // name.
            string insertSQL = "UPDATE Users SET STATUS = '" + EscapeSql(status) + "', UPDATEDON = GETDATE() WHERE ISDELETED = 0 AND USERNAME = '" + EscapeSql(username) + "';";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.ExecuteNonQuery(insertSQL);
            }
        }

        public int UpdateCurrentUserFolderDate(string userId, string machineName)
        {
            // Touches UPDATEDON so GetLastUserFolder lists this machine's folder first; deleted
            // rows are not excluded here.
            string updateSQL = "UPDATE UserFolders SET UPDATEDON = GETDATE() WHERE USERID = '" + EscapeSql(userId) + "' and MACHINENAME = '" + EscapeSql(machineName) + "';";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.ExecuteNonQuery(updateSQL);
            }
        }

        public int UpdateUserFolder(string userId, string serverFolderPath)
        {
            // Changes the server folder path by user id and stamps UPDATEDON; soft-deleted users
            // are untouched.
            string updateSQL = "UPDATE Users SET SERVERFOLDERPATH = '" + EscapeSql(serverFolderPath) + "', UPDATEDON = GETDATE() WHERE ISDELETED = 0 AND USERID = '" + EscapeSql(userId) + "';";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.ExecuteNonQuery(updateSQL);
            }
        }

        public int UpdateUser(string userId, string username, string password, string serverFolderPath)
        {
            // Overwrites name, password and folder together, so callers must pass the current
            // values of any field they do not mean to change.
            string updateSQL = "UPDATE Users SET USERNAME = '" + EscapeSql(username) + "', PASSWORD = '" + EscapeSql(password) + "', SERVERFOLDERPATH = '" + EscapeSql(serverFolderPath) + "', UPDATEDON = GETDATE() WHERE ISDELETED = 0 AND USERID = '" + EscapeSql(userId) + "';";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.ExecuteNonQuery(updateSQL);
            }
        }

        public int UpdateUserFolderStructure(string userId, string folderXML)
        {
            // Quotes are doubled inline as in EscapeSql, but a null folderXML throws here rather
            // than becoming an empty literal.
            folderXML = folderXML.Replace("'", "''");
            string updateSQL = "UPDATE USERS SET LASTUSERFOLDERSTRUCTURE = '" + folderXML + "' WHERE ISDELETED = 0 AND USERID = '" + EscapeSql(userId) + "';";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.ExecuteNonQuery(updateSQL);
            }
        }

        public int UpdateServerFolderStructure(string userId, string userFolderPath, string folderXML, string machineName)
        {
            folderXML = folderXML.Replace("'", "''");
            // Records the last folder path, structure and machine name for the user in one
            // statement.
            string updateSQL = "UPDATE USERS SET LASTUSERFOLDERPATH = '" + EscapeSql(userFolderPath) + "', LASTUSERFOLDERSTRUCTURE = '" + folderXML + "', LASTUSERMACHINENAME = '" + EscapeSql(machineName) + "'  WHERE ISDELETED = 0 AND USERID = '" + EscapeSql(userId) + "';";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.ExecuteNonQuery(updateSQL);
            }
        }

        public int UpdateLastUserFolderStructure(string userId, string folderXML)
        {
            folderXML = folderXML.Replace("'", "''");
            // Same statement as UpdateUserFolderStructure, keyed by user id.
            string updateSQL = "UPDATE USERS SET LASTUSERFOLDERSTRUCTURE = '" + folderXML + "' WHERE ISDELETED = 0 AND USERID = '" + EscapeSql(userId) + "';";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.ExecuteNonQuery(updateSQL);
            }
        }

        public int UpdateLastUserFolderStruct(string userName, string folderXML)
        {
            folderXML = folderXML.Replace("'", "''");
            // Same update keyed by USERNAME, so every live user with that name is changed.
            string updateSQL = "UPDATE USERS SET LASTUSERFOLDERSTRUCTURE = '" + folderXML + "' WHERE ISDELETED = 0 AND USERNAME = '" + EscapeSql(userName) + "';";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.ExecuteNonQuery(updateSQL);
            }
        }

        public int UpdateUserActiveState(string username, bool isActive, string inActiveReason)
        {
            string updateSQL = "";
            // Deactivating stores the reason; reactivating clears it to an empty string so no
            // stale reason stays behind.
            if (!isActive)
                updateSQL = "UPDATE Users SET ISACTIVE = 0, INACTIVEREASON = '" + EscapeSql(inActiveReason) + "', UPDATEDON = GETDATE() WHERE ISDELETED = 0 AND USERNAME = '" + EscapeSql(username) + "';";
            else
                updateSQL = "UPDATE Users SET ISACTIVE = 1, INACTIVEREASON = '', UPDATEDON = GETDATE() WHERE ISDELETED = 0 AND USERNAME = '" + EscapeSql(username) + "';";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.ExecuteNonQuery(updateSQL);
            }
        }

        /// <summary>
        /// Updates the folder settings for this user and machine, and inserts a new row when none
        /// was updated; the three flag strings must not be null because ToLower is called on them.
        /// </summary>
        public int SaveUserSettings(string userId, string folder, string machineName, string isAutoSync, string autoSyncTime, string isAllowSharing, string isShowSyncNotifier)
        {
            string autoSyncValue = "";
            string isAllowSharingValue = "";
            string isShowSyncNotifierValue = "";
            // AUTOSYNCTIME is only written when auto sync is on; turning it off leaves the stored
            // time as it was.
            string autoSyncTimeValue = ", AUTOSYNCTIME = '" + EscapeSql(autoSyncTime) + "'";
            // Only "true" in any letter case counts as on; any other text gives 0.
            if (isAutoSync.ToLower() == "true")
                autoSyncValue = "1" + autoSyncTimeValue;
            else
                autoSyncValue = "0";

            if (isAllowSharing.ToLower() == "true")
                isAllowSharingValue = "1";
            else
                isAllowSharingValue = "0";

            if (isShowSyncNotifier.ToLower() == "true")
                isShowSyncNotifierValue = "1";
            else
                isShowSyncNotifierValue = "0";

            // autoSyncValue is spliced after ISAUTOSYNC =, so "true" with time 10 yields
            // ISAUTOSYNC = 1, AUTOSYNCTIME = '10', and "false" yields ISAUTOSYNC = 0.
            string testSQL = "UPDATE USERFOLDERS SET USERFOLDERPATH = '" + EscapeSql(folder) + "', ISAUTOSYNC = " + autoSyncValue + ",ISALLOWSHARING = " + isAllowSharingValue + ",ISSHOWSYNCNOTIFIER = " + isShowSyncNotifierValue + " WHERE ISDELETED = 0 AND USERID = '" + EscapeSql(userId) + "' AND MACHINENAME = '" + EscapeSql(machineName) + "';";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                int result = dataAccessObj.ExecuteNonQuery(testSQL);
                // A positive count means an existing row was updated, so no insert is needed.
                if (result > 0)
                {
                    return result;
                }
                else
                {
                    // A new row gets auto sync time 5 when none was given; the update path above
                    // keeps an empty time as written.
                    if (autoSyncTime == "")
                        autoSyncTime = "5";
                    string isAutoSyncFlag = (isAutoSync.ToLower() == "true") ? "1" : "0";
                    // Positional VALUES relies on USERFOLDERS column order: user id, machine name,
                    // folder, empty folder structure, auto sync flag, time, sharing and notifier
                    // flags, then NULL and 0 for the last two columns.
                    string insertSQL = "INSERT INTO USERFOLDERS VALUES('" + EscapeSql(userId) + "','" + EscapeSql(machineName) + "','" + EscapeSql(folder) + "','',"+isAutoSyncFlag+",'"+ EscapeSql(autoSyncTime) +"'," + isAllowSharingValue + "," + isShowSyncNotifierValue + ",NULL,0);";
                    return dataAccessObj.ExecuteNonQuery(insertSQL);
                }
            }
        }

        public int SaveSharingSettings(string sharedByUserId, string sharedUserList, string sharedFolderStructure)
        {
            string insertSQL = "";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                // Inserts one SHAREDUSERFOLDERS row per non-empty user id; existing rows are not
                // checked, so repeated calls add duplicates.
                string[] sharedUsers = sharedUserList.Split(',');
                foreach (string user in sharedUsers)
                {
                    if (user != "")
                    {
                        insertSQL = "INSERT INTO [SHAREDUSERFOLDERS] VALUES('" + EscapeSql(sharedByUserId) + "','" + EscapeSql(user) + "','" + EscapeSql(sharedFolderStructure) + "');";
                        dataAccessObj.ExecuteNonQuery(insertSQL);
                    }
                }
                // Returns 1 whatever was inserted, including when the list was empty.
                return 1;
            }
        }

        public int DeleteUser(string username)
        {
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                // Soft-deletes the user's folder rows first, selecting the user ids by name
                // without checking the user's own ISDELETED flag.
                string insertSQL = "UPDATE UserFolders SET ISDELETED = 1 WHERE ISDELETED = 0 AND USERID  in (SELECT USERID FROM USERS WHERE USERNAME = '" + EscapeSql(username) + "');";
                dataAccessObj.ExecuteNonQuery(insertSQL);

                insertSQL = "UPDATE Users SET ISDELETED = 1, UPDATEDON = GETDATE() WHERE ISDELETED = 0 AND USERNAME = '" + EscapeSql(username) + "';";
                // Returns only the count of user rows marked deleted; the folder-row count is
                // discarded.
                return dataAccessObj.ExecuteNonQuery(insertSQL);
            }
        }

        public int RemoveSharing(string userId, string localPath)
        {
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                string selectSQL = "SELECT SHARINGID FROM [SHARINGSETTINGS]  WHERE LOCALPATH = '" + EscapeSql(localPath) + "' AND USERID = '" + EscapeSql(userId) + "';";
                DataTable dtblSharing = dataAccessObj.GetDataTable(selectSQL);
                // Only the first sharing matching this local path and user is removed.
                if (dtblSharing.Rows.Count > 0)
                {
                    string sharingId = dtblSharing.Rows[0]["SHARINGID"].ToString();
                    // Shared-user rows are deleted before their sharing row, so no SHAREDUSERS row
                    // is left pointing at a removed SHARINGID.
                    selectSQL = "DELETE FROM SHAREDUSERS WHERE SHARINGID = '" + sharingId + "';";
                    dataAccessObj.ExecuteNonQuery(selectSQL);
                    selectSQL = "DELETE FROM SHARINGSETTINGS WHERE SHARINGID = '" + sharingId + "';";
                    dataAccessObj.ExecuteNonQuery(selectSQL);
                }
                // Returns 1 whether or not a sharing was found.
                return 1;
            }

        }
        public int ChangeUserPassword(string username, string password)
        {
            // Changes the password by name for live users only and stamps UPDATEDON.
            string insertSQL = "UPDATE USERS SET PASSWORD = '" + EscapeSql(password) + "', UPDATEDON = GETDATE() WHERE ISDELETED = 0 AND USERNAME = '" + EscapeSql(username) + "';";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.ExecuteNonQuery(insertSQL);
            }
        }

        public int ChangeUserPassword(int userId, string password)
        {
            // Same change keyed by the numeric user id, written as a quoted literal.
            string insertSQL = "UPDATE USERS SET PASSWORD = '" + EscapeSql(password) + "', UPDATEDON = GETDATE() WHERE ISDELETED = 0 AND USERID = '" + userId.ToString() + "';";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.ExecuteNonQuery(insertSQL);
            }
        }
        #endregion


        #region SMTP

        public DataTable GetEmailSettings(int id)
        {
            // The int id is concatenated directly; TOP(1) limits the result to one row.
            string selectSQL = "SELECT TOP(1)* FROM EmailSettings where id=" + id + ";";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.GetDataTable(selectSQL);
            }
        }

        public int UpdateEmailSettings(string username, string password, string fromname, string fromemail,string smtphost, string port,int auth,int ssl, int id)
        {
            // auth, ssl and id are ints written unquoted; the text fields go through EscapeSql.
            // Returns 0 when no row has this id.
            string insertSQL = "UPDATE EmailSettings SET username = '" + EscapeSql(username) + "',password = '" + EscapeSql(password) + "',fromname = '" + EscapeSql(fromname) + "',fromemail = '" + EscapeSql(fromemail) + "',smtphost = '" + EscapeSql(smtphost) + "',port = '" + EscapeSql(port) + "',authentication = " + auth + ",ssl = " + ssl + " WHERE id = " + id + ";";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.ExecuteNonQuery(insertSQL);
            }
        }

        public int UpdateDefaultEmailServer(int server)
        {
            // Has no WHERE clause, so the flag is set on every admin row.
            string insertSQL = "UPDATE admin SET usedefaultemailserver = " + server + ";";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.ExecuteNonQuery(insertSQL);
            }
        }

        public DataTable GetUserDefaultEmailServer()
        {
            // Returns every admin row; the default email server flag set by
            // UpdateDefaultEmailServer is read from these rows.
            string selectSQL = "SELECT * FROM admin;";
            using (DataAccessSqlCe dataAccessObj = new DataAccessSqlCe())
            {
                return dataAccessObj.GetDataTable(selectSQL);
            }
        }

        #endregion
    }
}
