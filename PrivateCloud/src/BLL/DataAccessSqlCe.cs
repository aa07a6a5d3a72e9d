using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Data.Common;
using System.Data.OleDb;
using Cryptography;
using System.IO;

namespace Private.Cloud.BLL
{
    public class DataAccessSqlCe : IDisposable
    {
        public static string provid;
        public static int SessionID;
        public static int UserID;

        public static string constring = "";

        /// <summary>
        /// Constructor for Data Access which reads the encrypted connection string from the application configuration
        /// </summary>
        public DataAccessSqlCe()
        {
            constring = CryptographyHelper.GetCryptedText(System.Configuration.ConfigurationManager.ConnectionStrings["BELRERENConnectionString"].ToString(), false);
        }

        /// <summary>
        /// Constructor for Data Access with username, password,database name and server name
        /// </summary>
        /// <param name="user"></param>
        /// <param name="pwd"></param>
        /// <param name="dbName"></param>
        /// <param name="server"></param>
        /// 
        public DataAccessSqlCe(string user, string pwd, string dbName, string server)
        {
            constring = "Data Source=" + server + ";Persist Security Info=True;Password=" + pwd; // SQL CE has no user name
        }
        #region IDisposable Members

        void IDisposable.Dispose()
        {
        }
        /// <summary>
        /// To get connection string information to connect to the database
        /// </summary>
        /// <returns></returns>
        public string GetConnectionString()
        {
            try
            {
                string[] lines = System.IO.File.ReadAllLines(GlobalVariables.FilePath);
                GlobalVariables.ServerName = CryptographyHelper.GetCryptedText(lines[0], false);
                GlobalVariables.DBName = CryptographyHelper.GetCryptedText(lines[1], false);
                GlobalVariables.UserName = CryptographyHelper.GetCryptedText(lines[2], false);
                GlobalVariables.Password = CryptographyHelper.GetCryptedText(lines[3], false);
                constring = "Data Source=" + GlobalVariables.ServerName + ";Initial Catalog=" + GlobalVariables.DBName + ";Persist Security Info=True;User ID=" + GlobalVariables.UserName + ";Password=" + GlobalVariables.Password;
                return constring;
            }
            catch
            {
                return "";
            }
        }
        #endregion

        /// <summary>
        /// This function is used for executing the select select statements and returns the result as Datatable which is binded to the requested fields
        /// </summary>
        /// <param name="Query"></param>
        /// <returns></returns>
        public System.Data.DataTable GetDataTable(string Query)
        {
            SqlCeConnection oCon = new SqlCeConnection(constring);
            System.Data.DataTable oTable = new System.Data.DataTable();
            SqlCeCommand oCommand = new SqlCeCommand(Query, oCon);
            SqlCeDataAdapter oAdapter = new SqlCeDataAdapter(oCommand);
            oAdapter.Fill(oTable);
            return oTable;
        }

        /// <summary>
        /// This function is to execute the Query and return the first column value of first row result
        /// </summary>
        /// <param name="Query"></param>
        /// <returns></returns>
        public object ExecuteScalar(string Query)
        {
            SqlCeConnection oCon = new SqlCeConnection(constring);
            oCon.Open();
            SqlCeCommand oCommand = new SqlCeCommand(Query, oCon);
            object oObj = oCommand.ExecuteScalar();
            oCon.Close();
            return oObj;
        }

        /// <summary>
        /// This function will just execute the Query intitated
        /// </summary>
        /// <param name="Query"></param>
        /// <returns></returns>
        public int ExecuteNonQuery(string Query)
        {
            SqlCeConnection oCon = new SqlCeConnection(constring);
            oCon.Open();
            SqlCeCommand oCommand = new SqlCeCommand(Query, oCon);
            int iVal = oCommand.ExecuteNonQuery();
            oCon.Close();
            return iVal;
        }
    }
}
