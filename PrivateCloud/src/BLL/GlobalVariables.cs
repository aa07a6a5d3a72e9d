/*
 * Holds process-wide static settings: DataAccess builds its SQL Server connection string from the
 * server, database, login and password fields, which GetConnectionString fills from the file at
 * FilePath.
 */
using System.Data;
using Cryptography;

namespace Private.Cloud.BLL
{
    /// <summary>
    /// All Global variables required have to be declared here
    /// </summary>
    public class GlobalVariables
    {
        public GlobalVariables()
        {
        }
        
        public static string ServerName = "";
        public static string UserName = "";
        public static string Password = "";
        public static string DBName = "";
        public static string FilePath = "conn.dat";
        public static string Provider = "";


        public static DataTable dtError = new DataTable();
    }
}
