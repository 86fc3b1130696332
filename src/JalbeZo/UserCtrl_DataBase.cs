using System.ComponentModel;
using System.Data;
using System.Data.Odbc;

namespace JalbeZo
{
    /// <summary>
    /// Reads MelroRia's Access databases (.mdb) through ODBC's Access driver.
    /// </summary>
    class UserCtrl_DataBase : Component
    {
        private string strConnectionString;

        /// <summary>
        /// .mdb 파일 경로
        /// </summary>
        public string ConnectionString
        {
            get { return strConnectionString; }
            set { strConnectionString = value; }
        }

        /// <summary>
        /// Runs strSQL and returns its rows in a table named strTable.
        /// </summary>
        public DataTable Read_Access(string strTable, string strSQL)
        {
            DataTable dt_Table = new DataTable(strTable);

            using (OdbcDataAdapter da = new OdbcDataAdapter(strSQL, "Driver={Microsoft Access Driver (*.mdb)};DBQ=" + strConnectionString))
            {
                da.Fill(dt_Table);
            }
            return dt_Table;
        }
    }
}
