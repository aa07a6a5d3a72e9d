using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Data.OleDb;
using System.Collections.Generic;

namespace Private.Cloud.BLL
{
    /// <summary>
    /// Summary description for DataAccess
    /// </summary>
    public class DataAccess : IDisposable
    {
        public static string provid;
        public static int SessionID;
        public static int UserID;

        private static readonly object thelock = new object();
        private static DataAccess theInstance = null;
        public static DbProviderFactory f = DbProviderFactories.GetFactory("System.Data.SqlClient");
        DbConnection Con;

        public static string constring = "";

        /// <summary>
        /// Constructor for Data Access which builds the connection string from the global settings or from the connection file
        /// </summary>
        public DataAccess()
        {
            if (GlobalVariables.ServerName != "")
                constring = "Data Source=" + GlobalVariables.ServerName + ";Initial Catalog=" + GlobalVariables.DBName + ";Persist Security Info=True;User ID=" + GlobalVariables.UserName + ";Password=" + GlobalVariables.Password;
            else
                constring = GetConnectionString();

            Con = f.CreateConnection();
            Con.ConnectionString = constring;
        }

        /// <summary>
        /// Constructor for Data Access with username, password,database name and server name
        /// </summary>
        /// <param name="user"></param>
        /// <param name="pwd"></param>
        /// <param name="dbName"></param>
        /// <param name="server"></param>
        /// 
        public DataAccess(string user, string pwd, string dbName, string server)
        {
            constring = "Data Source=" + server + ";Persist Security Info=True;User ID=" + user + ";Password=" + pwd ;
            Con = f.CreateConnection();
            Con.ConnectionString = constring;
        }

        #region IDisposable Members

        void IDisposable.Dispose()
        {
            Con.Dispose();
            Con = null;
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
                GlobalVariables.ServerName = Cryptography.CryptographyHelper.GetCryptedText(lines[0], false);
                GlobalVariables.DBName = Cryptography.CryptographyHelper.GetCryptedText(lines[1], false);
                GlobalVariables.UserName = Cryptography.CryptographyHelper.GetCryptedText(lines[2], false);
                GlobalVariables.Password = Cryptography.CryptographyHelper.GetCryptedText(lines[3], false);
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
        public DataTable GetDataTable(string Query)
        {
            SqlConnection oCon = new SqlConnection(constring);
            DataTable oTable = new DataTable();
            SqlCommand oCommand = new SqlCommand(Query, oCon);
            SqlDataAdapter oAdapter = new SqlDataAdapter(oCommand);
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
            SqlConnection oCon = new SqlConnection(constring);
            oCon.Open();
            SqlCommand oCommand = new SqlCommand(Query, oCon);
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
            SqlConnection oCon = new SqlConnection(constring);
            oCon.Open();
            SqlCommand oCommand = new SqlCommand(Query, oCon);
            int iVal= oCommand.ExecuteNonQuery();
            oCon.Close();
            return iVal;
        }

        /// <summary>
        /// This function will be called to read the excel sheet to get the Contact List.
        /// </summary>
        /// <returns></returns>
        public static DataTable ReadRecords()
        {
            
            OleDbConnection con = null;
            DataTable dataSet = new DataTable();
            OleDbDataReader dataReader = null;
            try
            {
                con = new OleDbConnection("Provider=" + GlobalVariables.Provider + "; Data Source=" + GlobalVariables.FilePath);
                con.Open();
                OleDbCommand cmd = new OleDbCommand("Select * FROM [Contact List]", con);

                OleDbDataAdapter adapter = new OleDbDataAdapter(cmd);
                adapter.Fill(dataSet);
                return dataSet;
            }
           
            finally
            {   
                // Close the DataReader
                if (dataReader != null) dataReader.Close();

                // Close the connection
                if (con != null) con.Close();
            }
        }

        /// <summary>
        /// This function will be called to read the excel sheet to get the Deal List.
        /// </summary>
        /// <returns></returns>
        public static DataTable ReadDealRecords()
        {

            OleDbConnection con = null;
            DataTable dataSet = new DataTable();
            OleDbDataReader dataReader = null;
            try
            {
                con = new OleDbConnection("Provider=" + GlobalVariables.Provider + "; Data Source=" + GlobalVariables.FilePath); 
                con.Open();
                OleDbCommand cmd = new OleDbCommand("Select * FROM [Deal List]", con);

                OleDbDataAdapter adapter = new OleDbDataAdapter(cmd);
                adapter.Fill(dataSet);
                return dataSet;
            }

            finally
            {
                // Close the DataReader
                if (dataReader != null) dataReader.Close();

                // Close the connection
                if (con != null) con.Close();
            }
        }
    }
}
