/*
 * Runs SQL against one SQLite database file through static methods in one of two modes. By default
 * each call opens its own connection, does its work and closes it. Statements and queries also run
 * inside a transaction that is committed before the close. After StartCommit, the routing flag
 * sends the calls to the private WithoutCommit variants, which share one static connection,
 * command and transaction until EndCommit commits or DataRollBack rolls back. Errors are not
 * thrown to callers but are returned as -1, null or an empty DataSet, so callers must test the
 * return value.
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace SQLiteManager
{
    namespace ComDB
    {
        /// <summary>
        /// Holds only static members, so the shared-transaction state is process-wide and only one
        /// StartCommit transaction can be active at a time.
        /// </summary>
        class SQLiteHelper
        {
            // DB接続文字列
            public static string ConnectionStringLocalDB = "";

            // Commit用に追加 by 20121012
            private static SQLiteConnection s_SqliteConn = null;
            /// <summary>
            /// Single command reused by every WithoutCommit call; each call overwrites its
            /// CommandText before running.
            /// </summary>
            private static SQLiteCommand s_SqliteCmd = null;
            /// <summary>
            /// Transaction opened by StartCommit and finished only by EndCommit or DataRollBack.
            /// </summary>
            private static SQLiteTransaction s_SqliteTrans = null;
            /// <summary>
            /// Routing flag checked first by every public entry point; true means all work goes to
            /// the shared connection instead of a fresh one.
            /// </summary>
            private static bool s_bUseCommit = false;

            /// <summary>
            /// Private constructor so the class cannot be instantiated and is used only through its
            /// static methods.
            /// </summary>
            private SQLiteHelper() { }

            /// <summary>
            /// SQLite接続ストリング取得
            /// </summary>
            /// <returns>SQLite接続ストリング取得</returns>
            private static SQLiteConnection GetSQLiteConnection()
            {
                // ConnectionStringLocalDB holds only the file path, not a full connection string;
                // for "app.db" this builds "Data Source=app.db;Pooling=true;FailIfMissing=false".
                // It must be set before any call, and with FailIfMissing=false a missing file is
                // created rather than reported.
                return new SQLiteConnection(string.Format("Data Source={0};Pooling=true;FailIfMissing=false", ConnectionStringLocalDB));
            }

            /// <summary>
            /// 非クエリ文字列実行
            /// </summary>
            /// <param name="strSql">SQL文字列</param>
            /// <returns>0=成功、-1=失敗</returns>
            public static int ExecuteNonQuery(string strSql)
            {
                // Inside StartCommit the statement joins the shared transaction instead of being
                // committed on its own here.
                if (s_bUseCommit == true) return ExecuteNonQueryWithoutCommit(strSql);

                // On success this becomes the affected-row count from ExecuteNonQuery, not 0, so
                // callers must test for -1 to detect failure.
                int iRet = 0;

                SQLiteConnection SqliteConn = GetSQLiteConnection();
                try
                {
                    if (SqliteConn != null)
                    {
                        SqliteConn.Open();
                        SQLiteCommand SqliteCmd = new SQLiteCommand(strSql, SqliteConn);

                        // 二重起動対策 by 20121010
                        SQLiteTransaction Trans = SqliteConn.BeginTransaction();
                        // The command is bound to the transaction so the statement runs inside it
                        // and becomes permanent only at the Commit below.
                        SqliteCmd.Transaction = Trans;

                        iRet = SqliteCmd.ExecuteNonQuery();

                        // If ExecuteNonQuery throws, this Commit is skipped and the catch closes
                        // the connection with the transaction uncommitted.
                        Trans.Commit();

                        SqliteConn.Close();
                    }
                }
                catch
                {
                    // If Open itself failed the state is not Open, so Close is only attempted on a
                    // connection that was opened.
                    if (SqliteConn.State == System.Data.ConnectionState.Open)
                        SqliteConn.Close();

                    // Every failure, including a bad SQL string, collapses into -1 with the
                    // exception discarded.
                    iRet = -1;
                }

                return iRet;
            }

            /// <summary>
            /// Scalar文字列実行
            /// </summary>
            /// <param name="strSql">SQL文字列</param>
            /// <returns>実行結果</returns>
            public static object ExecuteScalar(string strSql)
            {
                // While StartCommit is active, the query runs on the shared connection inside the
                // open transaction and sees its uncommitted changes.
                if (s_bUseCommit == true) return ExecuteScalarWithoutCommit(strSql);

                // Null is returned both on failure and when the query yields no row, so callers
                // cannot tell the two apart.
                object iRet = null;

                SQLiteConnection SqliteConn = GetSQLiteConnection();
                try
                {
                    if (SqliteConn != null)
                    {
                        SqliteConn.Open();
                        SQLiteCommand SqliteCmd = new SQLiteCommand(strSql, SqliteConn);

                        // 二重起動対策 20121010
                        SQLiteTransaction Trans = SqliteConn.BeginTransaction();
                        SqliteCmd.Transaction = Trans;

                        // Runs inside its own transaction like ExecuteNonQuery, committed below
                        // before the connection closes.
                        iRet = SqliteCmd.ExecuteScalar();

                        Trans.Commit();

                        SqliteConn.Close();
                    }
                }
                catch
                {
                    if (SqliteConn.State == System.Data.ConnectionState.Open)
                        SqliteConn.Close();
                }

                return iRet;
            }

            /// <summary>
            /// データセットの取得
            /// </summary>
            /// <param name="strSql">SQL文</param>
            /// <param name="strTableName">テーブル名</param>
            /// <returns>データセット</returns>
            public static DataSet ExecuteDataset(string strSql, string strTableName)
            {
                // Inside StartCommit the query reads through the shared connection and so sees its
                // uncommitted changes.
                if (s_bUseCommit == true) return ExecuteDatasetWithoutCommit(strSql, strTableName);

                DataSet dsSrcData = null;
                SQLiteConnection SqliteConn = GetSQLiteConnection();

                try
                {
                    if (SqliteConn != null)
                    {
                        dsSrcData = new DataSet();
                        // The connection is never opened here; Fill opens a closed connection
                        // itself and closes it again when done.
                        using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(strSql, SqliteConn))
                        {
                            adapter.Fill(dsSrcData, strTableName);
                        }
                    }
                }
                catch
                {
                    // The DataSet was created before Fill, so a failure still returns a non-null
                    // DataSet that may lack the requested table.
                    if (SqliteConn.State == System.Data.ConnectionState.Open)
                        SqliteConn.Close();
                }

                return dsSrcData;
            }

            /// <summary>
            /// データセットの設定
            /// </summary>
            /// <param name="dsSrcData">データセット</param>
            /// <param name="arrTableName">テーブル名配列</param>
            /// <returns>0=成功、-1=失敗</returns>
            public static int ExecuteDataSet(ref DataSet dsSrcData, string[] arrTableName)
            {
                // The caller's DataSet is filled in place; dsSrcData must already be non-null or
                // Fill throws and -1 is returned.
                if (s_bUseCommit == true) return ExecuteDataSetWithoutCommit(ref dsSrcData, arrTableName);

                int iRet = 0;

                SQLiteConnection SqliteConn = GetSQLiteConnection();

                try
                {
                    if (SqliteConn != null)
                    {
                        // Loads each named table in full; {"A","B"} runs two Fill calls into
                        // tables A and B. An empty array loads nothing and returns 0.
                        for (int iCount = 0; iCount < arrTableName.Length; iCount++)
                        {
                            string tableName = arrTableName[iCount];
                            // The table name is concatenated into the SQL text unchanged.
                            string strSql = "SELECT * FROM " + tableName + ";";

                            using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(strSql, SqliteConn))
                            {
                                // Rows are added to any existing DataTable of the same name in
                                // dsSrcData.
                                adapter.Fill(dsSrcData, tableName);
                            }
                        }
                    }
                }
                catch
                {
                    if (SqliteConn.State == System.Data.ConnectionState.Open)
                        SqliteConn.Close();

                    // A failure on a later table returns -1 but leaves earlier tables already
                    // filled.
                    iRet = -1;
                }

                return iRet;
            }

            /// <summary>
            /// データセットの更新
            /// </summary>
            /// <param name="strUpdateCmd">更新コマンド</param>
            /// <param name="strInsertCmd">追加コマンド</param>
            /// <param name="strDelCmd">削除コマンド</param>
            /// <param name="dataSet">データセット</param>
            /// <param name="tableName">追加テーブル名</param>
            /// <param name="arrColumn">列名配列</param>
            /// <returns>0=成功、-1=失敗</returns>
            public static int UpdateDataSet(string strUpdateCmd, string strInsertCmd, string strDelCmd, DataSet dataSet, string tableName, string[] arrColumn)
            {
                int iRet = 0;

                // While StartCommit is active, the caller's transaction connection is reused, as
                // in the overload below, and the catch leaves it open.
                SQLiteConnection SqliteConn = s_bUseCommit == true ? s_SqliteConn : GetSQLiteConnection();
                try
                {
                    if (SqliteConn != null)
                    {
                        // The insert and update commands get one parameter per listed column,
                        // named "@" plus the column and bound to the source column of the same
                        // name.
                        SQLiteCommand insertCommand = new SQLiteCommand(strInsertCmd, SqliteConn);
                        SQLiteCommand updateCommand = new SQLiteCommand(strUpdateCmd, SqliteConn);

                        for (int iCount = 0; iCount < arrColumn.Length; iCount++)
                        {
                            string strColumn = arrColumn[iCount];
                            // Comparison is case-sensitive, so only a column named exactly "ID"
                            // gets the Int32 binding; "id" would be treated as a string.
                            if (strColumn.Equals("ID"))
                            {
                                // Update, insert and delete bind "@ID" to the row's ID column as an
                                // Int32 source column.
                                updateCommand.Parameters.Add("@ID", System.Data.DbType.Int32, 10, "ID");
                                insertCommand.Parameters.Add("@ID", System.Data.DbType.Int32, 10, "ID");
                            }
                            else
                            {
                                // Every non-ID column is bound as a String of size 20; with
                                // {"ID","NAME"} both commands get @ID (Int32) and @NAME (String).
                                updateCommand.Parameters.Add("@" + strColumn, System.Data.DbType.String, 20, strColumn);
                                insertCommand.Parameters.Add("@" + strColumn, System.Data.DbType.String, 20, strColumn);
                            }

                        }

                        SQLiteCommand deleteCommand = new SQLiteCommand(strDelCmd, SqliteConn);
                        deleteCommand.Parameters.Add("@ID", DbType.Int32, 10, "ID");
                        // UpdateDataset catches its own errors and returns -1, so this catch sees
                        // only failures while building the commands.
                        iRet = UpdateDataset(insertCommand, deleteCommand, updateCommand, dataSet, tableName);
                    }
                }
                catch
                {
                    // In StartCommit mode the shared connection must stay open for the rest of the
                    // transaction, so it is only closed in the default mode.
                    if (s_bUseCommit == false && SqliteConn.State == System.Data.ConnectionState.Open)
                        SqliteConn.Close();

                    iRet = -1;
                }

                return iRet;
            }

            /// <summary>
            /// データセットの更新
            /// </summary>
            /// <param name="strUpdateCmd">更新コマンド</param>
            /// <param name="strInsertCmd">追加コマンド</param>
            /// <param name="strDelCmd">削除コマンド</param>
            /// <param name="dataSet">データセット</param>
            /// <param name="tableName">追加テーブル名</param>
            /// <returns>0=成功、-1=失敗</returns>
            public static int UpdateDataSet(string strUpdateCmd, string strInsertCmd, string strDelCmd, DataSet dataSet, string tableName)
            {
                int iRet = 0;

                SQLiteConnection SqliteConn = null;
                if (s_bUseCommit == true)
                {
                    SqliteConn = s_SqliteConn;
                }
                else
                {
                    SqliteConn = GetSQLiteConnection();
                }
                try
                {
                    if (SqliteConn != null)
                    {
                        // Parameters come from the DataTable's own columns; a missing table makes
                        // ObjTbl null and the loop below throws, which returns -1.
                        DataTable ObjTbl = dataSet.Tables[tableName];

                        SQLiteCommand insertCommand = new SQLiteCommand(strInsertCmd, SqliteConn);
                        SQLiteCommand updateCommand = new SQLiteCommand(strUpdateCmd, SqliteConn);

                        for (int iCount = 0; iCount < ObjTbl.Columns.Count; iCount++)
                        {
                            string strColumn = ObjTbl.Columns[iCount].ColumnName;

                            // Unlike the overload above, "ID" is bound only on the update command;
                            // with columns ID, NAME, CODE, update gets @ID, @NAME, @CODE and
                            // insert gets just @NAME, @CODE.
                            if (strColumn.Equals("ID"))
                            {
                                updateCommand.Parameters.Add("@ID", System.Data.DbType.Int32, 10, "ID");
                            }
                            else
                            {
                                updateCommand.Parameters.Add("@" + strColumn, System.Data.DbType.String, 20, strColumn);
                                insertCommand.Parameters.Add("@" + strColumn, System.Data.DbType.String, 20, strColumn);
                            }
                        }

                        SQLiteCommand deleteCommand = new SQLiteCommand(strDelCmd, SqliteConn);
                        // Deletes locate rows only by the Int32 "@ID" bound to the ID column.
                        deleteCommand.Parameters.Add("@ID", System.Data.DbType.Int32, 10, "ID");
                        iRet = UpdateDataset(insertCommand, deleteCommand, updateCommand, dataSet, tableName);
                    }
                }
                catch
                {
                        // Same rule as the other overload: the shared StartCommit connection is
                        // left open on failure.
                        if (s_bUseCommit == false)
                        {
                            if (SqliteConn.State == System.Data.ConnectionState.Open)
                                SqliteConn.Close();
                        }

                    iRet = -1;
                }

                return iRet;
            }

            /// <summary>
            /// データセットの更新
            /// </summary>
            /// <param name="insertCommand">追加コマンド</param>
            /// <param name="deleteCommand">削除コマンド</param>
            /// <param name="updateCommand">更新コマンド</param>
            /// <param name="dataSet">こちらの更新を反映させたデータセット</param>
            /// <param name="tableName">テーブル名</param>
            public static int UpdateDataset(SQLiteCommand insertCommand, SQLiteCommand deleteCommand, SQLiteCommand updateCommand, DataSet dataSet, string tableName)
            {
                // A missing command or table name returns 0, the same value as success, without
                // touching the database.
                if (insertCommand == null) return 0;
                if (deleteCommand == null) return 0;
                if (updateCommand == null) return 0;

                if (tableName == null ||
                    tableName.Length == 0)
                    return 0;

                int iRet = 0;

                try
                {
                    // Update sends Added rows through InsertCommand, Modified rows through
                    // UpdateCommand and Deleted rows through DeleteCommand, skipping Unchanged
                    // rows.
                    using (SQLiteDataAdapter adapter = new SQLiteDataAdapter())
                    {
                        // Set the UpdateCommand on the SQLiteDataAdapter.
                        adapter.UpdateCommand = updateCommand;

                        // Set the InsertCommand and parameters.
                        adapter.InsertCommand = insertCommand;

                        // Set the DeleteCommand.
                        adapter.DeleteCommand = deleteCommand;

                        // The connection the commands carry is opened by the adapter if closed, so
                        // the default mode needs no explicit Open here.
                        adapter.Update(dataSet, tableName);
                    }
                }
                catch
                {
                    // Update stops at the first failing row; rows already written stay in the
                    // database unless the StartCommit transaction is later rolled back.
                    iRet = -1;
                }

                return iRet;
            }

            /// <summary>
            /// コミット開始
            /// </summary>
            /// <returns>0=成功</returns>
            public static int StartCommit()
            {
                // Closing an existing shared connection drops any transaction still pending from
                // an earlier StartCommit that was never ended.
                if (s_SqliteConn != null)
                {
                    if (s_SqliteConn.State == System.Data.ConnectionState.Open)
                    {
                        s_SqliteConn.Close();
                    }
                }

                s_SqliteConn = GetSQLiteConnection();
                s_SqliteConn.Open();
                s_SqliteCmd = s_SqliteConn.CreateCommand();
                s_SqliteCmd.Connection = s_SqliteConn;
                // Everything sent through the shared connection from here on stays uncommitted
                // until EndCommit.
                s_SqliteTrans = s_SqliteConn.BeginTransaction();

                // The flag is set only once the transaction is open, so if Open or
                // BeginTransaction throws, later calls still open their own connections.
                s_bUseCommit = true;

                return 0;
            }

            //***********************
            // 以下間接使用関数
            //***********************

            /// <summary>
            /// データセットの取得_コミットなし
            /// </summary>
            /// <param name="strSql">SQL文</param>
            /// <param name="strTableName">テーブル名</param>
            /// <returns>データセット</returns>
            private static DataSet ExecuteDatasetWithoutCommit(string strSql, string strTableName)
            {
                // Runs on the already-open shared connection, so Fill leaves it open for the rest
                // of the transaction.
                DataSet dsSrcData = null;

                try
                {
                    dsSrcData = new DataSet();
                    using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(strSql, s_SqliteConn))
                    {
                        adapter.Fill(dsSrcData, strTableName);
                    }
                }
                catch
                {
                }

                // Failure is silent: the caller gets an empty or partly filled DataSet with no
                // error code.
                return dsSrcData;
            }

            /// <summary>
            /// データセットの設定_コミットなし
            /// </summary>
            /// <param name="dsSrcData">データセット</param>
            /// <param name="arrTableName">テーブル名配列</param>
            /// <returns>0=成功、-1=失敗</returns>
            private static int ExecuteDataSetWithoutCommit(ref DataSet dsSrcData, string[] arrTableName)
            {
                // Same table-by-table loading as ExecuteDataSet, but on the shared connection; a
                // failure returns -1 and leaves the transaction open.
                int iRet = 0;

                try
                {
                    for (int iCount = 0; iCount < arrTableName.Length; iCount++)
                    {
                        string tableName = arrTableName[iCount];
                        string strSql = "SELECT * FROM " + tableName + ";";

                        using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(strSql, s_SqliteConn))
                        {
                            adapter.Fill(dsSrcData, tableName);
                        }
                    }
                }
                catch
                {
                    iRet = -1;
                }

                return iRet;
            }

            /// <summary>
            /// Scalar文字列実行_コミットなし
            /// </summary>
            /// <param name="strSql">SQL文字列</param>
            /// <returns>実行結果、null=失敗</returns>
            private static object ExecuteScalarWithoutCommit(string strSql)
            {
                object iRet = null;

                try
                {
                    // Overwrites the shared command's text, so the previous statement's text is
                    // not kept.
                    s_SqliteCmd.CommandText = strSql;
                    iRet = s_SqliteCmd.ExecuteScalar();
                }
                catch
                {
                }

                // Null means either failure or no row, as in ExecuteScalar.
                return iRet;
            }

            /// <summary>
            /// 非クエリ文字列実行_コミットなし
            /// </summary>
            /// <param name="strSql">SQL文字列</param>
            /// <returns>実行結果、-1=失敗</returns>
            private static int ExecuteNonQueryWithoutCommit(string strSql)
            {
                int iRet = 0;

                try
                {
                    s_SqliteCmd.CommandText = strSql;
                    // The statement's effect stays pending in the shared transaction; a -1 here
                    // still leaves that transaction open for the caller to end with EndCommit or
                    // DataRollBack.
                    iRet = s_SqliteCmd.ExecuteNonQuery();
                }
                catch
                {
                    iRet = -1;
                }

                return iRet;
            }

            /// <summary>
            /// コミット正常終了
            /// </summary>
            /// <returns>0=成功</returns>
            public static int EndCommit()
            {
                // Cleared first, so later calls return to per-call connections even when nothing
                // below is committed.
                s_bUseCommit = false;

                if (s_SqliteConn != null)
                {
                    if (s_SqliteConn.State == System.Data.ConnectionState.Open)
                    {
                        // Commit and cleanup run only when the connection is open and a
                        // transaction exists; otherwise the fields are left as they are.
                        if (s_SqliteTrans != null)
                        {
                            // Not guarded by try, so a failing Commit throws to the caller and
                            // leaves the connection open with the fields still set.
                            s_SqliteTrans.Commit();

                            s_SqliteConn.Close();

                            // Nulling the fields makes a following DataRollBack or second
                            // EndCommit do nothing.
                            s_SqliteConn = null;
                            s_SqliteCmd = null;
                            s_SqliteTrans = null;
                        }
                    }
                }

                return 0;
            }

            /// <summary>
            /// コミット異常終了
            /// </summary>
            /// <returns>0=成功</returns>
            public static int DataRollBack()
            {
                // As in EndCommit, the flag is cleared before the rollback so later calls never
                // reach the discarded connection.
                s_bUseCommit = false;

                if (s_SqliteConn != null)
                {
                    if (s_SqliteConn.State == System.Data.ConnectionState.Open)
                    {
                        if (s_SqliteTrans != null)
                        {
                            // Discards every change made since StartCommit, including those done
                            // through UpdateDataSet on the shared connection.
                            s_SqliteTrans.Rollback();

                            s_SqliteConn.Close();

                            s_SqliteConn = null;
                            s_SqliteCmd = null;
                            s_SqliteTrans = null;
                        }
                    }
                }

                return 0;
            }
        }
    }
}
