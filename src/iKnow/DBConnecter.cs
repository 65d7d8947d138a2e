using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace iKnow
{
    /// <summary>
    /// Reads and writes the document tables (one table per document type, named as its szType)
    /// of the main database, and the Assets and Staff tables of the custom database.
    /// Values are bound as parameters; table and column names come from the program's own lists
    /// and are quoted with [ ].
    /// Column type codes: 0 text, 1 date, 2 date + time, 3 combo (text), 4 number, 5 time.
    /// </summary>
    public class DBConnecter
    {
        // The connection is opened by the caller and shared by the UI and the worker threads, so
        // every command runs under a lock on the connection, as the callers' own commands do.
        private SQLiteConnection m_SqlConn;

        public DBConnecter(SQLiteConnection conn)
        {
            m_SqlConn = conn;
        }

        #region --- write

        /// <summary>
        /// INSERT one row of cols = vals into table. Returns the number of rows inserted.
        /// </summary>
        public int AddDBData(string table, ArrayList cols, ArrayList vals, ArrayList types)
        {
            List<string> names = new List<string>();
            List<string> marks = new List<string>();
            List<SQLiteParameter> ps = new List<SQLiteParameter>();
            for (int i = 0; i < cols.Count; i++)
            {
                names.Add("[" + cols[i] + "]");
                marks.Add("@p" + i);
                ps.Add(new SQLiteParameter("@p" + i, ToDbValue(vals[i], Convert.ToInt32(types[i]))));
            }

            string sql = "INSERT INTO [" + table + "] (" + string.Join(",", names) + ") VALUES (" + string.Join(",", marks) + ")";
            return NonQuery(sql, ps);
        }

        /// <summary>
        /// UPDATE the row found by keyCol with cols = vals. The key value is the one given for
        /// keyCol in cols/vals. A joined value such as "front;back" or "front,merged" also finds
        /// the row whose key is still one of its parts, so that row gets the joined value.
        /// </summary>
        public void UpdateDBData(string table, ArrayList cols, ArrayList vals, ArrayList types, string keyCol)
        {
            string keyValue = Convert.ToString(vals[cols.IndexOf(keyCol)]);

            List<string> sets = new List<string>();
            List<SQLiteParameter> ps = new List<SQLiteParameter>();
            for (int i = 0; i < cols.Count; i++)
            {
                sets.Add("[" + cols[i] + "]=@p" + i);
                ps.Add(new SQLiteParameter("@p" + i, ToDbValue(vals[i], Convert.ToInt32(types[i]))));
            }

            List<string> keys = new List<string>();
            keys.Add(keyValue);
            keys.AddRange(keyValue.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries));
            List<string> marks = new List<string>();
            for (int i = 0; i < keys.Count; i++)
            {
                marks.Add("@k" + i);
                ps.Add(new SQLiteParameter("@k" + i, keys[i]));
            }

            string sql = "UPDATE [" + table + "] SET " + string.Join(",", sets) +
                         " WHERE [" + keyCol + "] IN (" + string.Join(",", marks) + ")";
            NonQuery(sql, ps);
        }

        /// <summary>
        /// DELETE every row whose keyCol equals one of keyValues.
        /// </summary>
        public void DeleteDBData(string table, ArrayList keyValues, string keyCol)
        {
            foreach (object key in keyValues)
            {
                List<SQLiteParameter> ps = new List<SQLiteParameter>();
                ps.Add(new SQLiteParameter("@k", key ?? DBNull.Value));
                NonQuery("DELETE FROM [" + table + "] WHERE [" + keyCol + "]=@k", ps);
            }
        }

        #endregion

        #region --- read

        public int GetDataNum(string table)
        {
            return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM [" + table + "]", null));
        }

        public DataTable DBDataAll(string table)
        {
            return Fill("SELECT * FROM [" + table + "] ORDER BY rowid", null);
        }

        /// <summary>
        /// The value of col in the last row of table, or "" when there is none.
        /// </summary>
        public string DBDataLastOne(string table, string col)
        {
            return Convert.ToString(Scalar("SELECT [" + col + "] FROM [" + table + "] ORDER BY rowid DESC LIMIT 1", null));
        }

        /// <summary>
        /// Search: rows where any of cols contains text. pageSize 0 gives the count form, a table
        /// whose Rows[0][0] is the number of matching rows.
        /// </summary>
        public DataTable DBDataSearch(string table, string text, string[] cols, int pageSize)
        {
            return DBDataSearch(table, text, cols, pageSize, 0);
        }

        public DataTable DBDataSearch(string table, string text, string[] cols, int pageSize, int offset)
        {
            List<string> likes = new List<string>();
            foreach (string col in cols)
            {
                likes.Add("[" + col + "] LIKE @text");
            }

            List<SQLiteParameter> ps = new List<SQLiteParameter>();
            ps.Add(new SQLiteParameter("@text", "%" + text + "%"));
            return Select(table, "(" + string.Join(" OR ", likes) + ")", ps, "ASC", pageSize, offset);
        }

        /// <summary>
        /// Date filter: colsCsv "A[,B]", valsCsv "from,to[,from2,to2]" (values "yyyy-MM-dd" or
        /// "yyyy-MM-dd HH:mm:ss", "24:00:00" as end of day). A single value means on or after
        /// it (not yet due); an empty from (" ,to") means before to. Ranges are inclusive.
        /// pageSize 0 gives the count form.
        /// </summary>
        public DataTable DBDataSearch(string table, string colsCsv, string valsCsv, int pageSize)
        {
            return DBDataSearch(table, colsCsv, valsCsv, pageSize, 0);
        }

        public DataTable DBDataSearch(string table, string colsCsv, string valsCsv, int pageSize, int offset)
        {
            string[] cols = colsCsv.Split(',');
            string[] vals = valsCsv.Split(',');
            List<string> conds = new List<string>();
            List<SQLiteParameter> ps = new List<SQLiteParameter>();
            for (int i = 0; i < cols.Length; i++)
            {
                string col = "[" + cols[i].Trim() + "]";
                string from = (2 * i < vals.Length) ? vals[2 * i].Trim() : "";
                string to = (2 * i + 1 < vals.Length) ? vals[2 * i + 1].Trim() : "";
                if (from != "")
                {
                    conds.Add(col + ">=@f" + i);
                    ps.Add(new SQLiteParameter("@f" + i, from));
                }
                if (to != "")
                {
                    // Stored dates are ISO-8601 text, so comparing as many leading characters
                    // as the bound has makes a date-only end include that whole day.
                    conds.Add("substr(" + col + ",1," + to.Length + ")" + (from == "" ? "<@t" : "<=@t") + i);
                    ps.Add(new SQLiteParameter("@t" + i, to));
                }
            }

            return Select(table, string.Join(" AND ", conds), ps, "ASC", pageSize, offset);
        }

        /// <summary>
        /// Rows whose ImagePath is LIKE imagePathPattern, ordered by rowid in order ("ASC" or
        /// "DESC"); null pageSize/offset return all of them.
        /// </summary>
        public DataTable DBDataSearch(string table, string imagePathPattern, string order, int? pageSize, int? offset)
        {
            List<SQLiteParameter> ps = new List<SQLiteParameter>();
            ps.Add(new SQLiteParameter("@path", imagePathPattern));
            return Select(table, "[ImagePath] LIKE @path", ps, order == "DESC" ? "DESC" : "ASC", pageSize ?? -1, offset ?? 0);
        }

        /// <summary>
        /// Names of the bank ([0]) and of the branch ([1]) with the given codes, "" when not found.
        /// </summary>
        public ArrayList GetBankAndBranchName(string bankCode3, string branchCode4)
        {
            List<SQLiteParameter> ps = new List<SQLiteParameter>();
            ps.Add(new SQLiteParameter("@bank", bankCode3));
            ArrayList result = new ArrayList();
            result.Add(Convert.ToString(Scalar("SELECT [BankName] FROM [Bank] WHERE [BankCode]=@bank LIMIT 1", ps)));

            ps = new List<SQLiteParameter>();
            ps.Add(new SQLiteParameter("@bank", bankCode3));
            ps.Add(new SQLiteParameter("@branch", branchCode4));
            result.Add(Convert.ToString(Scalar("SELECT [BranchName] FROM [Bank] WHERE [BankCode]=@bank AND [BranchCode]=@branch LIMIT 1", ps)));
            return result;
        }

        #endregion

        #region --- custom database (Assets, Staff)

        /// <summary>
        /// Combo box source (DisplayMember "Key", ValueMember "Value"): "ToBorrow" the assets not
        /// out on loan, "ToReturn" those out on loan (name, AssetsNo); "RegisteredStaff" the staff
        /// (name, ID).
        /// </summary>
        public object AssetsChecker(string kind)
        {
            string sql;
            switch (kind)
            {
                case "ToBorrow":
                    sql = "SELECT [AssetsName],[AssetsNo] FROM [Assets] WHERE IFNULL([Borrower],'')='' ORDER BY rowid";
                    break;
                case "ToReturn":
                    sql = "SELECT [AssetsName],[AssetsNo] FROM [Assets] WHERE IFNULL([Borrower],'')<>'' ORDER BY rowid";
                    break;
                default:
                    sql = "SELECT [Name],[ID] FROM [Staff] ORDER BY rowid";
                    break;
            }

            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
            foreach (DataRow row in Fill(sql, null).Rows)
            {
                list.Add(new KeyValuePair<string, string>(Convert.ToString(row[0]), Convert.ToString(row[1])));
            }
            return list;
        }

        /// <summary>
        /// toDisplay true: AssetsNo → AssetsName; false: AssetsName → AssetsNo. null when not found.
        /// </summary>
        public string GetAssetsNo(string v, bool toDisplay)
        {
            return Lookup("Assets", toDisplay ? "AssetsNo" : "AssetsName", toDisplay ? "AssetsName" : "AssetsNo", v);
        }

        /// <summary>
        /// toDisplay true: staff ID → Name; false: Name → ID. null when not found.
        /// </summary>
        public string GetPeopleID(string v, bool toDisplay)
        {
            return Lookup("Staff", toDisplay ? "ID" : "Name", toDisplay ? "Name" : "ID", v);
        }

        private string Lookup(string table, string fromCol, string toCol, string v)
        {
            List<SQLiteParameter> ps = new List<SQLiteParameter>();
            ps.Add(new SQLiteParameter("@v", v));
            object result = Scalar("SELECT [" + toCol + "] FROM [" + table + "] WHERE [" + fromCol + "]=@v LIMIT 1", ps);
            return (result == null || result == DBNull.Value) ? null : result.ToString();
        }

        #endregion

        #region --- helpers

        /// <summary>
        /// SELECT * with a WHERE clause, ordered by rowid, LIMIT pageSize OFFSET offset
        /// (pageSize -1: no limit). pageSize 0 selects COUNT(*) instead.
        /// </summary>
        private DataTable Select(string table, string where, List<SQLiteParameter> ps, string order, int pageSize, int offset)
        {
            if (pageSize == 0)
            {
                return Fill("SELECT COUNT(*) FROM [" + table + "] WHERE " + where, ps);
            }

            ps.Add(new SQLiteParameter("@limit", pageSize));
            ps.Add(new SQLiteParameter("@offset", offset));
            return Fill("SELECT * FROM [" + table + "] WHERE " + where +
                        " ORDER BY rowid " + order + " LIMIT @limit OFFSET @offset", ps);
        }

        // null is stored as NULL. Date (1), date + time (2) and time (5) values are stored as
        // DateTime, a date without its time of day; text that reads as a date is converted.
        private static object ToDbValue(object value, int type)
        {
            if (value == null)
            {
                return DBNull.Value;
            }

            if (type == (int)AddColumnType.COLUMN_TYPE_DATE || type == (int)AddColumnType.COLUMN_TYPE_TIMESTAMP || type == (int)AddColumnType.COLUMN_TYPE_TIME)
            {
                DateTime date;
                if (value is string && DateTime.TryParse((string)value, out date))
                {
                    value = date;
                }
                if (type == (int)AddColumnType.COLUMN_TYPE_DATE && value is DateTime)
                {
                    value = ((DateTime)value).Date;
                }
            }
            return value;
        }

        private SQLiteCommand NewCommand(string sql, List<SQLiteParameter> ps)
        {
            SQLiteCommand cmd = m_SqlConn.CreateCommand();
            cmd.CommandText = sql;
            if (ps != null)
            {
                cmd.Parameters.AddRange(ps.ToArray());
            }
            return cmd;
        }

        private int NonQuery(string sql, List<SQLiteParameter> ps)
        {
            lock (m_SqlConn)
            {
                using (SQLiteCommand cmd = NewCommand(sql, ps))
                {
                    return cmd.ExecuteNonQuery();
                }
            }
        }

        private object Scalar(string sql, List<SQLiteParameter> ps)
        {
            lock (m_SqlConn)
            {
                using (SQLiteCommand cmd = NewCommand(sql, ps))
                {
                    return cmd.ExecuteScalar();
                }
            }
        }

        private DataTable Fill(string sql, List<SQLiteParameter> ps)
        {
            DataTable table = new DataTable();
            lock (m_SqlConn)
            {
                using (SQLiteCommand cmd = NewCommand(sql, ps))
                using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd))
                {
                    adapter.Fill(table);
                }
            }
            return table;
        }

        #endregion
    }
}
