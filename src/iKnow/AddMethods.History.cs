using System.Data;
using System.Data.SQLite;

namespace iKnow
{
    public partial class AddMethods
    {
        /// <summary>
        /// Whether the current type's table already holds a row whose szColumn is szValue. "" is
        /// never found. When rows are found they are handed to the history dialog:
        /// m_szFormHistoryName (the table), m_szFormHistoryID (the value) and m_DataTableHistory
        /// (the rows, oldest first).
        /// </summary>
        private bool bIsDataExist(FormMain form, string szValue, string szColumn)
        {
            if (string.IsNullOrEmpty(szValue))
                return false;

            string szTable = form.m_ListID[form.m_nType].szType;
            DataTable dt = new DataTable();
            lock (form.m_SqlConn)
            {
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM [" + szTable + "] WHERE [" + szColumn + "]=@value ORDER BY rowid", form.m_SqlConn))
                using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd))
                {
                    cmd.Parameters.Add(new SQLiteParameter("@value", szValue));
                    adapter.Fill(dt);
                }
            }

            if (dt.Rows.Count == 0)
                return false;

            form.m_szFormHistoryName = szTable;
            form.m_szFormHistoryID = szValue;
            form.m_DataTableHistory = dt;
            return true;
        }
    }
}
