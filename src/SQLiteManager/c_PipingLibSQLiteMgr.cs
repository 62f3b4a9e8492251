/*
 * Exposes SQLite table, row and lookup operations to COM clients through IPipingLibSQLiteMgr,
 * mostly by building SQL text and handing it to the static SQLiteHelper, or by forwarding calls to
 * UtilityFunction and XmlUtility. Almost every method catches exceptions and turns them into an
 * integer status such as -1 or -100, a false, or a null table, so callers must check return
 * values. The connection lives in SQLiteHelper.ConnectionStringLocalDB, which is static, so
 * SetDataBaseSource and IsComponentTypeTableExist change the database for every instance. The one
 * instance field, m_dsData, links calls that must run in order: GetTableRowsAndColumnsCount before
 * GetTableOneRowData, and AddDataTableToDataSet, then InsertDataTableOneRowToDataSet, then
 * CommitToDB.
 */
using System;
using System.Linq;
using System.IO;
using System.Data.SQLite;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Xml;
using System.Reflection;
using System.Data;
using SQLiteManager.ComDB;
using SQLiteManager.Utility;


namespace SQLiteManager
{
    /// <summary>
    /// The fixed Guid gives COM clients a stable class identifier for this implementation of
    /// IPipingLibSQLiteMgr.
    /// </summary>
    [Guid("65F414D1-B8B2-40b0-B29C-C7F4BB6C1FD3")]
    public class c_PipingLibSQLiteMgr : IPipingLibSQLiteMgr
    {
        #region Private Members
        /// <summary>
        /// In-memory data shared between calls. GetTableRowsAndColumnsCount replaces it with a
        /// query result, GetTableOneRowData reads its first table, and AddDataTableToDataSet,
        /// InsertDataTableOneRowToDataSet and CommitToDB work on tables inside it by name. Running
        /// a query replaces the whole DataSet, so tables built in memory but not yet committed are
        /// lost.
        /// </summary>
        private DataSet m_dsData;
        #endregion

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal; for example
        /// it's becomes it''s. A null comes back as null, and concatenating it yields nothing, so
        /// it ends up as the empty literal ''.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Stores the value in SQLiteHelper's static connection setting, so every later call from
        /// any instance uses this database. Returns -1 only if that assignment throws, and 0
        /// otherwise.
        /// </summary>
        public int SetDataBaseSource(string strDBSource)
        {
            try
            {
                SQLiteHelper.ConnectionStringLocalDB = strDBSource;
            }
            catch (Exception)
            {
                return -1;
            }
            return 0;
        }
        /// <summary>
        /// Lists the tables recorded in sqlite_master, sorted by name. Returns -1 and leaves the
        /// array null if the query yields no DataSet or no result table, or if anything throws. A
        /// database with no tables gives an empty array and 0.
        /// </summary>
        public int GetDataBaseAllTableNames([MarshalAs(UnmanagedType.LPArray)] out string[] arrTableName)
        {
            int iRet = -1;
            arrTableName = null;
            try
            {
                string strCmd = "SELECT name FROM sqlite_master WHERE type='table' ORDER BY name;";

                // The second argument names the result table inside the returned DataSet, and the
                // lookup below uses the same name to find it.
                DataSet dsData = SQLiteHelper.ExecuteDataset(strCmd, "sqlite_master");
                if(dsData == null)
                {
                    return iRet;
                }
                DataTable dtTable = dsData.Tables["sqlite_master"];
                if(dtTable == null)
                {
                    return iRet;
                }
                List<string> strArrList = new List<string>();
                for(int i = 0; i < dtTable.Rows.Count;i++ )
                {
                    // The value is taken from the "name" column selected above and converted with
                    // ToString, giving one array entry per row in sorted order.
                    string strTableName = dtTable.Rows[i]["name"].ToString();
                    strArrList.Add(strTableName);
                }
                arrTableName = strArrList.ToArray();
                iRet = 0;
            }
            catch
            {
                iRet = -1;
            }
            return iRet;
        }
        /// <summary>
        /// Any exception from the check is swallowed and reported as false, so false means either
        /// that the table is absent or that the check failed.
        /// </summary>
        public bool IsTableExistInDataBase(string strTableName)
        {
            bool bRet = false;
            try
            {
                bRet = UtilityFunction.IsTableExistInDataBase(strTableName);
            }
            catch
            {
            }
            return bRet;
        }
        /// <summary>
        /// A new XmlUtility is made for each call, so no state carries over between calls. The
        /// method returns whatever CreateDBFromXml returns, or -100 if it throws, which keeps a
        /// crash distinct from the helper's own codes.
        /// </summary>
        public int CreateDataBaseFromXmlFile(XmlDocument xmlDoc, string strDBPath)
        {
            int iRet = 0;
            try
            {
                XmlUtility xmlUtility = new XmlUtility();
                iRet = xmlUtility.CreateDBFromXml(xmlDoc,strDBPath);
            }
            catch
            {
                iRet = -100;		
            }
            return iRet;
        }
        /// <summary>
        /// Works the same way as CreateDataBaseFromXmlFile, but calls
        /// CreateRoutePropertiesTablesFromXml. It returns that call's result, or -100 on an
        /// exception.
        /// </summary>
        public int CreateRoutePropertiesTables(XmlDocument xmlDoc, string strDBPath)
        {
            int iRet = 0;
            try
            {
                XmlUtility xmlUtility = new XmlUtility();
                iRet = xmlUtility.CreateRoutePropertiesTablesFromXml(xmlDoc, strDBPath);
            }
            catch
            {
                iRet = -100;
            }
            return iRet;
        }
        /// <summary>
        /// Forwards the document to XmlUtility.CreateUnExistDataBaseTable and passes back its
        /// result. Returns -100 if that call throws.
        /// </summary>
        public int CreateUnExistDataBaseTable(XmlDocument xmlDoc)
        {
            int iRet = 0;
            try
            {
                XmlUtility xmlUtility = new XmlUtility();
                iRet = xmlUtility.CreateUnExistDataBaseTable(xmlDoc);
            }
            catch
            {
                iRet = -100;
            }
            return iRet;
        }
        /// <summary>
        /// Declares every column as TEXT. For example, table Pipe with columns A and B gives
        /// "CREATE TABLE Pipe(A TEXT,B TEXT);". The last column closes the parenthesis instead of
        /// adding a comma. A null column array throws and comes back as -1.
        /// </summary>
        public int CreateTable(string strTableName, [MarshalAs(UnmanagedType.LPArray)] string[] ColumnNames)
        {
            int iRet = 0;
            try
            {
                string strCmd = "CREATE TABLE " + strTableName + "(";
                for (int i = 0; i < ColumnNames.Length; i++)
                {
                    if (i == ColumnNames.Length - 1)
                    {
                        strCmd = strCmd + ColumnNames[i] + " TEXT" + ");";
                    }
                    else
                    {
                        strCmd = strCmd + ColumnNames[i] + " TEXT" + ",";
                    }
                }
                // Returns SQLiteHelper's result as is, so success and failure codes are whatever
                // ExecuteNonQuery reports.
                iRet = SQLiteHelper.ExecuteNonQuery(strCmd);
            }
            catch
            {
                iRet = -1;
            }
            return iRet;
        }
        public int DropTable(string strTableName)
        {
            int iRet = 0;
            try
            {
                // Delegates the drop to UtilityFunction and passes back its code. Returns -1 only
                // when that call throws.
                iRet = UtilityFunction.DropTable(strTableName);
            }
            catch
            {
                iRet = -1;
            }
            return iRet;
        }
        /// <summary>
        /// Adds columns by rebuilding the table. It reads the current column names, copies all rows
        /// into the temporary table t1_backup, drops the table, creates it again with the old and
        /// new names, copies the rows back and drops the backup. An empty list returns 0 without
        /// touching the database. Returns -1 if the table cannot be read or anything throws.
        /// </summary>
        public int InsertColumns(string strTableName, [MarshalAs(UnmanagedType.LPArray)] string[] newColumnNames)
        {
            int iRet = -1;
            try
            {
                if (newColumnNames.Length == 0)
                {
                    return 0;
                }
                // Only the column names of this result are used. They set the column order for
                // every statement built below.
                string strCmd = "SELECT * FROM " + strTableName;
                DataSet dsData = SQLiteHelper.ExecuteDataset(strCmd, strTableName);
                if (dsData != null)
                {

                    DataTable dataTb = dsData.Tables[strTableName];
                    if (dataTb != null)
                    {
                        List<string> strOriginalColumnNames = new List<string>();
                        for (int i = 0; i < dataTb.Columns.Count; i++)
                        {
                            strOriginalColumnNames.Add(dataTb.Columns[i].ColumnName);
                        }
                        // creat temp table
                        strCmd = "CREATE TEMPORARY TABLE t1_backup(";
                        // Writes names only, with no types. Columns ID and Name give "CREATE
                        // TEMPORARY TABLE t1_backup(ID,Name);".
                        for (int i = 0; i < strOriginalColumnNames.Count; i++)
                        {
                            if (i == strOriginalColumnNames.Count - 1)
                            {
                                strCmd = strCmd + strOriginalColumnNames[i] + ");";
                            }
                            else
                            {
                                strCmd = strCmd + strOriginalColumnNames[i] + ",";
                            }
                        }

                        // SELECT * works here because t1_backup was just created with exactly the
                        // original columns in the original order.
                        strCmd = strCmd + "INSERT INTO t1_backup SELECT * FROM " + strTableName + ";";
                        strCmd = strCmd + "DROP TABLE " + strTableName + ";";
                        // Only column names are written, so the rebuilt table declares no column
                        // types or constraints from the original definition.
                        strCmd = strCmd + "CREATE TABLE " + strTableName + "(";
                        // Every original column is followed by a comma because at least one new
                        // column always comes after it; the early return for an empty list
                        // guarantees this. Original ID,Name plus new Size gives "CREATE TABLE
                        // Pipe(ID,Name,Size );".
                        for (int i = 0; i < strOriginalColumnNames.Count; i++)
                        {
                            strCmd = strCmd + strOriginalColumnNames[i] + ",";
                        }
                        for (int i = 0; i < newColumnNames.Length; i++)
                        {
                            if (i == newColumnNames.Length - 1)
                            {
                                strCmd = strCmd + newColumnNames[i] + " );";
                            }
                            else
                            {
                                strCmd = strCmd + newColumnNames[i] + ",";
                            }
                        }

                        // Naming the original columns lets SELECT * from the backup fill only
                        // those positions. The new columns are NULL in every copied row.
                        strCmd = strCmd + "INSERT INTO " + strTableName + "(" + string.Join(",", strOriginalColumnNames) + ") SELECT * FROM t1_backup;";
                        strCmd = strCmd + "DROP TABLE t1_backup;";
                        // The whole script goes to ExecuteNonQuery in one call, and that call's
                        // result becomes the return value.
                        iRet = SQLiteHelper.ExecuteNonQuery(strCmd);
                    }
                }
            }
            catch
            {
            }
            return iRet;
        }
        /// <summary>
        /// Removes columns by the same rebuild as InsertColumns, keeping only the columns that are
        /// not listed. An empty list returns 0 with no change. Returns -1 if the table cannot be
        /// read or anything throws.
        /// </summary>
        public int DeleteColumns(string strTableName, [MarshalAs(UnmanagedType.LPArray)] string[] delColumnNames)
        {
            int iRet = -1;
            try
            {
                if (delColumnNames.Length == 0)
                {
                    return 0;
                }

                string strCmd = "SELECT * FROM " + strTableName;
                DataSet dsData = SQLiteHelper.ExecuteDataset(strCmd, strTableName);
                if (dsData != null)
                {

                    DataTable dataTb = dsData.Tables[strTableName];
                    if (dataTb != null)
                    {
                        List<string> strOriginalColumnNames = new List<string>();
                        for (int i = 0; i < dataTb.Columns.Count; i++)
                        {
                            strOriginalColumnNames.Add(dataTb.Columns[i].ColumnName);
                        }
                        string strColumnNames = "";
                        for (int i = 0; i < strOriginalColumnNames.Count; i++)
                        {
                            // Matching uses exact string equality through LINQ Contains. Listed
                            // names that are not in the table are simply ignored.
                            if(!delColumnNames.Contains(strOriginalColumnNames[i]))
                            {
                                // A comma follows each kept column except the table's original
                                // last column. If that last column is deleted, a trailing comma is
                                // left behind, and the next step removes it.
                                if(i == strOriginalColumnNames.Count - 1)
                                {
                                    strColumnNames = strColumnNames + strOriginalColumnNames[i];
                                }
                                else
                                {
                                    strColumnNames = strColumnNames + strOriginalColumnNames[i] + ",";
                                }
                            }
                        }
                        // Worked example: columns ID,Name,Size with Size deleted build "ID,Name,",
                        // which is trimmed to "ID,Name".
                        strColumnNames = strColumnNames.TrimEnd(',');

                        // creat temp table
                        strCmd = "CREATE TEMPORARY TABLE t1_backup(" + strColumnNames + ");";
                        // The kept-column list is used for the backup, the copy and the new table
                        // alike. Because all three share one order, the final SELECT * from
                        // t1_backup lines up with the columns by position.
                        strCmd = strCmd + "INSERT INTO t1_backup SELECT "+ strColumnNames +" FROM " + strTableName + ";";
                        strCmd = strCmd + "DROP TABLE " + strTableName + ";";
                        strCmd = strCmd + "CREATE TABLE " + strTableName + "(" + strColumnNames + ");";

                        strCmd = strCmd + "INSERT INTO " + strTableName + " SELECT * FROM t1_backup;";
                        strCmd = strCmd + "DROP TABLE t1_backup;";
                        iRet = SQLiteHelper.ExecuteNonQuery(strCmd);
                    }
                }
            }
            catch
            {
            }
            return iRet;
        }
        /// <summary>
        /// Builds one INSERT with bracketed table and column names and every value escaped and
        /// quoted as text. For example, Pipe, [A,B], [1,x'y] gives INSERT INTO [Pipe]([A],[B])
        /// VALUES('1','x''y'). Names and values are paired only by position, so the caller must
        /// keep both arrays the same length and order. An empty value array returns 0 without
        /// executing anything.
        /// </summary>
        public int InsertOneRowData(string strTableName, [MarshalAs(UnmanagedType.LPArray)] string[] arrColumnName, [MarshalAs(UnmanagedType.LPArray)] string[] arrRowValue)
        {
            int iRet = -1;
            try
            {
                if (arrRowValue.Length == 0)
                {
                    return 0;
                }
                string strCmd = "INSERT INTO [" + strTableName + "](";
                int i = 0;
                for (i = 0; i < arrColumnName.Length; i++)
                {
                    if (i == arrColumnName.Length - 1)
                    {
                        strCmd = strCmd + "[" + arrColumnName[i] + "])";
                    }
                    else
                    {
                        strCmd = strCmd + "[" + arrColumnName[i] + "]" + ",";
                    }
                }
                strCmd = strCmd + " VALUES('";
                for (i = 0; i < arrRowValue.Length; i++)
                {
                    if (i == arrRowValue.Length - 1)
                    {
                        strCmd = strCmd + EscapeSqlValue(arrRowValue[i]) + "')";
                    }
                    else
                    {
                        strCmd = strCmd + EscapeSqlValue(arrRowValue[i]) + "','";
                    }
                }
                iRet = SQLiteHelper.ExecuteNonQuery(strCmd);
            }
            catch
            {
            }
            return iRet;
        }
        /// <summary>
        /// Builds UPDATE ... SET col='val',... WHERE c1='v1' and c2='v2';. Only rows matching every
        /// condition pair are changed. Values are taken from arrRowValue at each column's index, so
        /// a shorter value array throws and yields -1. An empty value array returns 0 without
        /// executing anything.
        /// </summary>
        public int UpdateOneRowData(string strTableName, [MarshalAs(UnmanagedType.LPArray)] string[] arrConditionColumn, [MarshalAs(UnmanagedType.LPArray)] string[] arrConditionValue,
        [MarshalAs(UnmanagedType.LPArray)]string[] arrColumnName, [MarshalAs(UnmanagedType.LPArray)] string[] arrRowValue)
        {
            int iRet = -1;
            try
            {
                if (arrRowValue.Length == 0)
                {
                    return 0;
                }
                string strCmd = "UPDATE " + strTableName + " SET ";
                int i = 0, j = 0;
                for (i = 0; i < arrColumnName.Length; i++)
                {
                    if (i == arrColumnName.Length - 1)
                    {
                        strCmd = strCmd + arrColumnName[i] + "='" + EscapeSqlValue(arrRowValue[i]) + "'";
                    }
                    else
                    {
                        strCmd = strCmd + arrColumnName[i] + "='" + EscapeSqlValue(arrRowValue[i]) + "',";
                    }
                }

                strCmd = strCmd + " WHERE ";
                for (j = 0; j < arrConditionColumn.Length; j++)
                {
                    if (j == arrConditionColumn.Length - 1)
                    {
                        strCmd = strCmd + arrConditionColumn[j] + "='" + EscapeSqlValue(arrConditionValue[j]) + "';";
                    }
                    else
                    {
                        strCmd = strCmd + arrConditionColumn[j] + "='" + EscapeSqlValue(arrConditionValue[j]) + "' and ";
                    }
                }
                iRet = SQLiteHelper.ExecuteNonQuery(strCmd);
            }
            catch
            {
            }
            return iRet;
        }
        public int DeleteRowsData(string strTableName, [MarshalAs(UnmanagedType.LPArray)] string[] arrConditionColumn, [MarshalAs(UnmanagedType.LPArray)] string[] arrConditionValue)
        {
            int iRet = -1;
            try
            {
                // Every row whose columns equal all the given values is deleted. For example,
                // conditions [Type,Name] with values [1,A] give "DELETE FROM T WHERE Type='1' and
                // Name='A';". Returns SQLiteHelper's result, or -1 if anything throws.
                string strCmd = "DELETE FROM " + strTableName + " WHERE ";
                for (int i = 0; i < arrConditionColumn.Length; i++)
                {
                    if (i == arrConditionColumn.Length - 1)
                    {
                        strCmd = strCmd + arrConditionColumn[i] + "='" + EscapeSqlValue(arrConditionValue[i]) + "';";
                    }
                    else
                    {
                        strCmd = strCmd + arrConditionColumn[i] + "='" + EscapeSqlValue(arrConditionValue[i]) + "' and ";
                    }
                }
                iRet = SQLiteHelper.ExecuteNonQuery(strCmd);
            }
            catch
            {
            }
            return iRet;
        }
        /// <summary>
        /// Runs the caller's SQL, keeps the result in m_dsData under the name "mytable" and reports
        /// its size. Returns 0 once the counts are read, and -1 with both counts at -1 otherwise.
        /// This call must come before GetTableOneRowData, which reads the stored result.
        /// </summary>
        public int GetTableRowsAndColumnsCount(out int iRowCount, out int iColumnCount, string strSQL)
        {
            iRowCount = -1;
            iColumnCount = -1;
            try
            {
                // Assigned before the null check, so a null result clears any DataSet held before.
                // If the call throws instead, the previous DataSet is kept.
                m_dsData = SQLiteHelper.ExecuteDataset(strSQL, "mytable");
                if (m_dsData != null)
                {
                    DataTable dataTb = m_dsData.Tables["mytable"];
                    if (dataTb != null)
                    {
                        iRowCount = dataTb.Rows.Count;
                        iColumnCount = dataTb.Columns.Count;
                    }
                }
            }
            catch
            {		
            }
            return iRowCount == -1 ? -1 : 0;
        }
        /// <summary>
        /// Copies one row of m_dsData's first table into strings. If there is no DataSet, no table,
        /// or the row index is too large, columns stays null and the method still returns 0, so
        /// callers must check the array as well as the return value. A negative index throws, which
        /// yields -1 and a null array.
        /// </summary>
        public int GetTableOneRowData(int iRowIndex, int iColumnCount, [MarshalAs(UnmanagedType.LPArray)] out string[] columns)
        {
            columns = null;
            try
            {
                if (m_dsData != null && m_dsData.Tables.Count > 0)
                {
                    DataTable dataTb = m_dsData.Tables[0];
                    if (dataTb != null && dataTb.Rows.Count > iRowIndex)
                    {
                        // The array always has iColumnCount slots. The check below fills them only
                        // when that count equals the row's field count; for a 3-field row, passing
                        // 3 copies all three values, while passing 4 returns four nulls.
                        columns = new string[iColumnCount];
                        int length = dataTb.Rows[iRowIndex].ItemArray.Length;
                        for (int i = 0; i < length; i++)
                        {
                            // The condition does not depend on i, so either every field is copied
                            // or none is. ToString turns DBNull into an empty string.
                            if (length == iColumnCount)
                            {
                                columns[i] = dataTb.Rows[iRowIndex].ItemArray[i].ToString();
                            }
                        }
                    }
                }
            }
            catch
            {
                columns = null;
                return -1;
            }
            return 0;
        }
        /// <summary>
        /// Joins two tables with aliases tb1 and tb2, ANDing positional field pairs. For example, A
        /// and B with fields [ID] and [AID] give "SELECT * FROM [A] tb1 LEFT JOIN [B] tb2 ON
        /// tb1.ID=tb2.AID;". Every tb1 row is kept, and tb2 columns are null where nothing matches.
        /// Returns null on failure.
        /// </summary>
        public DataTable GetLeftJoinDataTable(string strTableName1, string strTableName2, [MarshalAs(UnmanagedType.LPArray)] string[] arrTable1Field, [MarshalAs(UnmanagedType.LPArray)] string[] arrTable2Fild)
        {
            DataTable table2Data = null;
            try
            {
                string strCmd = "SELECT * FROM [" + strTableName1 + "] tb1 LEFT JOIN [" + strTableName2 + "] tb2 ON ";
                for (int i = 0; i < arrTable1Field.Length; i++)
                {
                    if (i == arrTable1Field.Length - 1)
                    {
                        strCmd = strCmd + "tb1." + arrTable1Field[i] + "=tb2." + arrTable2Fild[i] + ";";
                    }
                    else
                    {
                        strCmd = strCmd + "tb1." + arrTable1Field[i] + "=tb2." + arrTable2Fild[i] + " and ";
                    }
                }

                DataSet DtSet = SQLiteHelper.ExecuteDataset(strCmd, "newtable");
                if(DtSet != null)
                {
                    table2Data = DtSet.Tables["newtable"];
                }
                
            }
            catch
            {
            }
            return table2Data;
        }
        public DataTable GetTableData(string strTableName)
        {
            DataTable table2Data = null;
            try
            {
                // Reads the whole table, and the result table in the DataSet is keyed by the table
                // name. Returns null if the query yields no DataSet or throws.
                string strCmd = "SELECT * FROM " + strTableName + ";";
                DataSet dtSet = SQLiteHelper.ExecuteDataset(strCmd, strTableName);
                if (dtSet != null)
                {
                    table2Data = dtSet.Tables[strTableName];
                }

            }
            catch
            {
            }
            return table2Data;
        }
        /// <summary>
        /// Filters the table with ANDed equality conditions, pairing column and value arrays by
        /// position. Values are escaped and quoted, so the comparison is against text literals.
        /// Returns null on failure.
        /// </summary>
        public DataTable GetTableData(string strTableName, [MarshalAs(UnmanagedType.LPArray)] string[] arrConditionColumn, [MarshalAs(UnmanagedType.LPArray)] string[] arrConditionValue)
        {
            DataTable table2Data = null;
            try
            {
                string strCmd = "SELECT * FROM " + strTableName + " WHERE ";
                for (int i = 0; i < arrConditionColumn.Length; i++)
                {
                    if (i == arrConditionColumn.Length - 1)
                    {
                        strCmd = strCmd + arrConditionColumn[i] + "='" + EscapeSqlValue(arrConditionValue[i]) + "';";
                    }
                    else
                    {
                        strCmd = strCmd + arrConditionColumn[i] + "='" + EscapeSqlValue(arrConditionValue[i]) + "' and ";
                    }
                }
                DataSet dtSet = SQLiteHelper.ExecuteDataset(strCmd, strTableName);
                if (dtSet != null)
                {
                    table2Data = dtSet.Tables[strTableName];
                }

            }
            catch
            {
            }
            return table2Data;
        }


        /// <summary>
        /// For each named table, builds parameterized UPDATE, INSERT and DELETE statements from the
        /// DataTable's columns and hands them, with the DataSet, to SQLiteHelper.UpdateDataSet.
        /// Stops at the first table whose result is not 0 and returns that code. An empty name list
        /// never enters the loop and returns -1.
        /// </summary>
        public int UpdateDataSet(DataSet dsSrcData, [MarshalAs(UnmanagedType.LPArray)] string[] arrTableName)
        {
            int iRet = -1;
            try
            {
                for (int iTableIdx = 0; iTableIdx < arrTableName.Length; iTableIdx++)
                {
                    string strTableName = arrTableName[iTableIdx];
                    /* update 语句 */
                    string UpdateCmdInfo = "UPDATE " + strTableName + " SET ";
                    /* insert 语句 */
                    string InsertCmdInfo = "INSERT INTO " + strTableName + " (";
                    /* insert 语句 */
                    string InsertValueCmdInfo = " VALUES(";

                    // Rows are identified only by the ID column, and the same @ID parameter is
                    // used by the DELETE and the UPDATE's WHERE clause.
                    string DelCmdInfo = "DELETE  FROM " + strTableName + " WHERE ID = @ID;";

                    DataTable dtTable = dsSrcData.Tables[strTableName];
                    for (int iColIndex = 0; iColIndex < dtTable.Columns.Count; iColIndex++)
                    {
                        string strColumn = dtTable.Columns[iColIndex].ColumnName;
                        // ID is left out of SET and the INSERT column list, so inserted rows get
                        // their ID from the database, not from the DataTable.
                        if (!strColumn.Equals("ID"))
                        {
                            // The closing text is added while handling the final column, so the
                            // statements are complete when that final column is not ID. Columns
                            // ID,Name,Size give "UPDATE Pipe SET Name=@Name,Size=@Size WHERE
                            // ID=@ID;" and "INSERT INTO Pipe (Name,Size) VALUES(@Name,@Size);".
                            if (iColIndex == dtTable.Columns.Count - 1)
                            {

                                UpdateCmdInfo = UpdateCmdInfo + strColumn + "=@" + strColumn + " WHERE ID=@ID;";
                                InsertCmdInfo = InsertCmdInfo + strColumn + ")";
                                InsertValueCmdInfo = InsertValueCmdInfo + "@" + strColumn + ");";
                            }
                            else
                            {
                                UpdateCmdInfo = UpdateCmdInfo + strColumn + "=@" + strColumn + ",";
                                InsertCmdInfo = InsertCmdInfo + strColumn + ",";
                                InsertValueCmdInfo = InsertValueCmdInfo + "@" + strColumn + ",";
                            }
                        }
                    }
                    // Joins the column list and the VALUES clause into one INSERT statement.
                    InsertCmdInfo = InsertCmdInfo + InsertValueCmdInfo;
                    iRet = SQLiteHelper.UpdateDataSet(UpdateCmdInfo, InsertCmdInfo, DelCmdInfo, dsSrcData, strTableName);
                    if (iRet != 0)
                    {
                        break;
                    }
                }
            }
            catch
            {
            }
            return iRet;
        }
        /// <summary>
        /// Same statement building as the multi-table overload, but limited to the columns in
        /// arrColumn and their order. That list is also passed to SQLiteHelper, so the parameters
        /// and the statements agree. Returns the helper's code, or -1 on an exception.
        /// </summary>
        public int UpdateDataSet(DataSet dsSrcData, string strTableName, string[] arrColumn)
        {
            int iRet = -1;
            try
            {
                /* Update 语句 */
                string UpdateCmdInfo = "UPDATE " + strTableName + " SET ";
                /* insert 语句 */
                string InsertCmdInfo = "INSERT INTO " + strTableName + " (";
                /* insert values 语句 */
                string InsertValueCmdInfo = " VALUES(";
                // Del 语句
                string DelCmdInfo = "DELETE  FROM " + strTableName + " WHERE ID = @ID;";

                DataTable dtTable = dsSrcData.Tables[strTableName];
                for (int iColIndex = 0; iColIndex < arrColumn.Length; iColIndex++)
                {
                    string strColumn = arrColumn[iColIndex];
                    if (!strColumn.Equals("ID"))
                    {
                        if (iColIndex == arrColumn.Length - 1)
                        {
                            UpdateCmdInfo = UpdateCmdInfo + strColumn + "=@" + strColumn + " WHERE ID=@ID;";
                            InsertCmdInfo = InsertCmdInfo + strColumn + ")";
                            InsertValueCmdInfo = InsertValueCmdInfo + "@" + strColumn + ");";
                        }
                        else
                        {
                            UpdateCmdInfo = UpdateCmdInfo + strColumn + "=@" + strColumn + ",";
                            InsertCmdInfo = InsertCmdInfo + strColumn + ",";
                            InsertValueCmdInfo = InsertValueCmdInfo + "@" + strColumn + ",";
                        }
                    }

                }
                InsertCmdInfo = InsertCmdInfo + InsertValueCmdInfo;
                iRet = SQLiteHelper.UpdateDataSet(UpdateCmdInfo, InsertCmdInfo, DelCmdInfo,dsSrcData,strTableName,arrColumn);
            }
            catch
            {
            }
            return iRet;
        }
        /// <summary>
        /// The DataSet is passed by ref, so SQLiteHelper may fill it or replace the caller's
        /// instance. Returns the helper's code, or -1 if it throws.
        /// </summary>
        public int FillDataSet(ref DataSet dsSrcData, [MarshalAs(UnmanagedType.LPArray)] string[] arrTableName)
        {
            int iRet = 0;
            try
            {
                iRet = SQLiteHelper.ExecuteDataSet(ref dsSrcData, arrTableName);
            }
            catch
            {
                iRet = -1;
            }
            return iRet;
        }
        /// <summary>
        /// Creates an empty in-memory table whose columns hold strings and adds it to m_dsData,
        /// creating the DataSet if needed. Nothing reaches the database until CommitToDB. Adding a
        /// second table with a name already present throws and returns -1.
        /// </summary>
        public int AddDataTableToDataSet(string strTableName, [MarshalAs(UnmanagedType.LPArray)] string[] arrColumnName)
        {
            int iRet = -1;
            try
            {
                DataTable dataTb = new DataTable(strTableName);
                for (int i = 0; i < arrColumnName.Length; i++)
                {
                    dataTb.Columns.Add(arrColumnName[i]);
                }
                if (m_dsData == null)
                {
                    m_dsData = new DataSet();
                }
                m_dsData.Tables.Add(dataTb);
                iRet = 0;
            }
            catch
            {
            }
            return iRet;
        }
        /// <summary>
        /// Adds one row to a table already created by AddDataTableToDataSet. If m_dsData is null,
        /// the throw is caught and -1 is returned. An index past the last row appends the row at
        /// the end. New rows are in the Added state, which is what CommitToDB pushes out as
        /// inserts.
        /// </summary>
        public int InsertDataTableOneRowToDataSet(string strTableName, int iRowIndex, [MarshalAs(UnmanagedType.LPArray)] string[] arrRowValue)
        {
            int iRet = -1;
            try
            {
                DataTable dataTb = m_dsData.Tables[strTableName];
                if (dataTb != null)
                {
                    DataRow dataRow = dataTb.NewRow();
                    // Values are set positionally. More values than columns throws and returns -1.
                    dataRow.ItemArray = arrRowValue;
                    dataTb.Rows.InsertAt(dataRow, iRowIndex);
                    iRet = 0;
                }
            }
            catch
            {
            }
            return iRet;
        }
        /// <summary>
        /// Commits one table of m_dsData through the multi-table UpdateDataSet, so the same
        /// ID-based statements and return codes apply. A missing DataSet or table ends in -1.
        /// </summary>
        public int CommitToDB(string strTableName)
        {
            int iRet = -1;
            iRet = UpdateDataSet(m_dsData, new string[] { strTableName });
            return iRet;
        }
        /// <summary>
        /// Each filter array needs at least four entries. A shorter one returns -100, which is
        /// distinct from the -1 returned when a null array or the search throws.
        /// </summary>
        public int SearchComponentsNumber([MarshalAs(UnmanagedType.SafeArray)] int[] arrFilter, [MarshalAs(UnmanagedType.SafeArray)]string[] arrStrFilter)
        {
            int iRet = -1;
            try
            {
                if (arrFilter.Length < 4 || arrStrFilter.Length < 4)
                {
                    return -100;
                }
                iRet = UtilityFunction.SearchComponentNumber(arrFilter, arrStrFilter);
            }
            catch
            {
            }
            return iRet;
        }
        /// <summary>
        /// Shares the four-entry minimum with SearchComponentsNumber, but a short array returns -1
        /// here, the same code as a failure. Both output arrays stay null unless the search assigns
        /// them.
        /// </summary>
        public int SearchComponentsPath([MarshalAs(UnmanagedType.SafeArray)] int[] arrFilter, [MarshalAs(UnmanagedType.SafeArray)] string[] arrStrFilter, [MarshalAs(UnmanagedType.SafeArray)] out string[] arrCompName, [MarshalAs(UnmanagedType.SafeArray)] out string[] arrCompPath)
        {
            int iRet = -1;
            arrCompName = null;
            arrCompPath = null;
            try
            {
                if (arrFilter.Length < 4 || arrStrFilter.Length < 4)
                {
                    return iRet;
                }
                iRet = UtilityFunction.SearchComponentPathName(arrFilter, arrStrFilter, out arrCompName, out arrCompPath);
            }
            catch
            {
            }
            return iRet;
        }
        /// <summary>
        /// Needs only three entries in each filter array. Anything shorter returns -1 with a null
        /// output.
        /// </summary>
        public int SearchConfigListFromCompName([MarshalAs(UnmanagedType.SafeArray)] int[] arrFilter, [MarshalAs(UnmanagedType.SafeArray)] string[] arrStrFilter, [MarshalAs(UnmanagedType.SafeArray)] out string[] arrConfigName)
        {
            int iRet = -1;
            arrConfigName = null;
            try
            {
                if (arrFilter.Length < 3 || arrStrFilter.Length < 3)
                {
                    return iRet;
                }
                iRet = UtilityFunction.SearchConfigListFromCompName(arrFilter, arrStrFilter, out arrConfigName);
            }
            catch
            {
            }
            return iRet;
        }

        #region Route Utility Implementation
        /// <summary>
        /// Forwards the size to UtilityFunction and passes back its code and names. Returns -1 with
        /// a null array if it throws.
        /// </summary>
        public int GetAllRouteElbowTemplates([MarshalAs(UnmanagedType.R8)] double size, [MarshalAs(UnmanagedType.SafeArray)] out string[] arrSpecName)
        {
            int iRet = -1;
            arrSpecName = null;
            try
            {
                iRet = UtilityFunction.GetAllRouteElbowTemplates(size, out arrSpecName);
            }
            catch
            {
            }
            return iRet;
        }

        /// <summary>
        /// The out arrays are cleared first so COM callers always get defined values. Because out
        /// parameters are passed by reference, an exception inside the delegate keeps whatever it
        /// had already assigned and leaves the rest null.
        /// </summary>
        public int GetRouteElbowTemplateData([MarshalAs(UnmanagedType.BStr)] string SpecName, [MarshalAs(UnmanagedType.BStr)] string size,
           [MarshalAs(UnmanagedType.SafeArray)] out string[] arrElbowPath, [MarshalAs(UnmanagedType.SafeArray)] out string[] arrElbowSchedule,
           [MarshalAs(UnmanagedType.SafeArray)] out string[] arrBendAngle, [MarshalAs(UnmanagedType.SafeArray)] out string[] arrElbowBendRadius,
           [MarshalAs(UnmanagedType.SafeArray)] out string[] arrPipePath, [MarshalAs(UnmanagedType.SafeArray)] out string[] arrPipeSchedule,
           [MarshalAs(UnmanagedType.SafeArray)] out string[] arrCouplingPath, [MarshalAs(UnmanagedType.SafeArray)] out string[] arrCouplingClass,
           [MarshalAs(UnmanagedType.SafeArray)] out string[] arrWeldGap, [MarshalAs(UnmanagedType.SafeArray)] out string[] arrStandardLength,
           [MarshalAs(UnmanagedType.SafeArray)] out string[] arrUseCoupling, [MarshalAs(UnmanagedType.SafeArray)] out int[] arrUseElbowOption,
           [MarshalAs(UnmanagedType.SafeArray)] out int[] arrFormBendOption, [MarshalAs(UnmanagedType.SafeArray)] out string[] arrSizeMin,
           [MarshalAs(UnmanagedType.SafeArray)] out string[] arrSizeMax, [MarshalAs(UnmanagedType.SafeArray)] out string[] arrUseSizeRange)
        {
            int iRet = -1;
            arrElbowPath = null;
            arrElbowSchedule = null;
            arrBendAngle = null;
            arrElbowBendRadius = null;
            arrPipePath = null;
            arrPipeSchedule = null;
            arrCouplingPath = null;
            arrCouplingClass = null;
            arrWeldGap = null;
            arrStandardLength = null;
            arrUseCoupling = null;
            arrUseElbowOption = null;
            arrFormBendOption = null;
            arrSizeMin = null;
            arrSizeMax = null;
            arrUseSizeRange = null;
            try
            {
                // Arguments are forwarded purely by position, and most share the type string[].
                // Swapping two of them would still compile, so this order must match
                // UtilityFunction's parameter order exactly.
                iRet = UtilityFunction.GetRouteElbowTemplateData(SpecName, size, out arrElbowPath, out arrElbowSchedule,
                    out arrBendAngle, out arrElbowBendRadius, out arrPipePath, out arrPipeSchedule, out arrCouplingPath,
                    out arrCouplingClass, out arrWeldGap, out arrStandardLength, out arrUseCoupling, out arrUseElbowOption,
                    out arrFormBendOption, out arrSizeMin, out arrSizeMax, out arrUseSizeRange);
            }
            catch
            {
            }
            return iRet;
        }

        public int GetRouteElbowConfigName([MarshalAs(UnmanagedType.BStr)] string schedule, [MarshalAs(UnmanagedType.R8)]double size,
            [MarshalAs(UnmanagedType.R8)]double BendAngle, [MarshalAs(UnmanagedType.BStr)]string elbowPath, [MarshalAs(UnmanagedType.BStr)] out string configName)
        {
            // Starts as an empty string rather than null, so a failed lookup still hands COM a
            // valid BStr.
            configName = "";
            int iRet = -1;
            try
            {
                iRet = UtilityFunction.GetRouteElbowConfigName(schedule, size, BendAngle, elbowPath, out configName);
            }
            catch
            {
            }
            return iRet;
        }

        /// <summary>
        /// Same contract as GetRouteElbowConfigName: -1 on an exception, and configName starts
        /// empty. The lookup itself is done by the WithoutSch variant in UtilityFunction.
        /// </summary>
        public int GetRouteElbowConfigNameWithoutSch([MarshalAs(UnmanagedType.BStr)] string schedule, [MarshalAs(UnmanagedType.R8)]double size,
          [MarshalAs(UnmanagedType.R8)]double BendAngle, [MarshalAs(UnmanagedType.BStr)]string elbowPath, [MarshalAs(UnmanagedType.BStr)] out string configName)
        {
            configName = "";
            int iRet = -1;
            try
            {
                iRet = UtilityFunction.GetRouteElbowConfigNameWithoutSch(schedule, size, BendAngle, elbowPath, out configName);
            }
            catch
            {
            }
            return iRet;
        }

        /// <summary>
        /// Returns the pipe configuration name from UtilityFunction. configName starts empty, and
        /// the method returns -1 if the call throws.
        /// </summary>
        public int GetRoutePipeConfigName([MarshalAs(UnmanagedType.BStr)] string schedule, [MarshalAs(UnmanagedType.R8)]double size, 
            [MarshalAs(UnmanagedType.BStr)]string PipePath,[MarshalAs(UnmanagedType.BStr)] out string configName)
        {
            configName = "";
            int iRet = -1;
            try
            {
                iRet = UtilityFunction.GetRoutePipeConfigName(schedule, size, PipePath,out configName);
            }
            catch
            {
            }
            return iRet;
        }

        /// <summary>
        /// Same contract as GetRoutePipeConfigName, but it forwards to the WithoutSch variant.
        /// </summary>
        public int GetRoutePipeConfigNameWithoutSch([MarshalAs(UnmanagedType.BStr)] string schedule, [MarshalAs(UnmanagedType.R8)]double size, 
            [MarshalAs(UnmanagedType.BStr)]string PipePath, [MarshalAs(UnmanagedType.BStr)] out string configName)
        {
            configName = "";
            int iRet = -1;
            try
            {
                iRet = UtilityFunction.GetRoutePipeConfigNameWithoutSch(schedule, size, PipePath, out configName);
            }
            catch
            {
            }
            return iRet;
        }

        public int GetRouteSpecPipeData([MarshalAs(UnmanagedType.BStr)] string specName,[MarshalAs(UnmanagedType.BStr)] out string pipePath,
        [MarshalAs(UnmanagedType.BStr)] out string schedule, [MarshalAs(UnmanagedType.BStr)] out string couplingPath, [MarshalAs(UnmanagedType.BStr)] out string couplingClass,
        [MarshalAs(UnmanagedType.BStr)] out string useWeldGap, [MarshalAs(UnmanagedType.BStr)] out string standardLength, [MarshalAs(UnmanagedType.Bool)] out bool useCoupling, [MarshalAs(UnmanagedType.Bool)] out bool useSizeRange,
        [MarshalAs(UnmanagedType.BStr)] out string sizeMin, [MarshalAs(UnmanagedType.BStr)] out string sizeMax)
        {
            // Every output gets an empty string or false first, so all ten are set even when the
            // lookup throws before assigning them.
            pipePath = string.Empty;
            schedule = string.Empty;
            couplingPath = string.Empty;
            couplingClass = string.Empty;
            useWeldGap = string.Empty;
            standardLength = string.Empty;
            useCoupling = false;
            useSizeRange = false;
            sizeMin = string.Empty;
            sizeMax = string.Empty;
            int iRet = -1;
            try
            {
                iRet = UtilityFunction.GetRouteSpecPipeData(specName, out pipePath, out schedule, out couplingPath, out couplingClass, out useWeldGap,
                    out standardLength, out useCoupling, out useSizeRange, out sizeMin, out sizeMax);
            }
            catch
            {
            }
            return iRet;
        }

        /// <summary>
        /// Reads a spec's elbow lists. The five arrays start null and the method returns -1 if the
        /// delegate throws.
        /// </summary>
        public int GetRouteSpecElbowData([MarshalAs(UnmanagedType.BStr)] string specName, 
        [MarshalAs(UnmanagedType.SafeArray)] out string[] elbowPath,[MarshalAs(UnmanagedType.SafeArray)]  out string[] schedule, [MarshalAs(UnmanagedType.SafeArray)] out string[] bendAngle, 
        [MarshalAs(UnmanagedType.SafeArray)] out int[] useElbowOption, [MarshalAs(UnmanagedType.SafeArray)] out int[] formBendOption)
        {
            elbowPath = null;
            schedule = null;
            bendAngle = null;
            useElbowOption = null;
            formBendOption = null;
            int iRet = -1;
            try
            {
                iRet = UtilityFunction.GetRouteSpecElbowData(specName, out elbowPath, out schedule, out bendAngle, out useElbowOption, out formBendOption);
            }
            catch
            {
            }
            return iRet;
        }

        /// <summary>
        /// couplingConfig starts empty, and the method returns -1 if UtilityFunction throws.
        /// Otherwise it returns the delegate's code.
        /// </summary>
        public int GetCouplingConfigFromRouteSpec([MarshalAs(UnmanagedType.BStr)] string couplingPath, [MarshalAs(UnmanagedType.BStr)] string couplingClass,
         [MarshalAs(UnmanagedType.R8)] double couplingSize,[MarshalAs(UnmanagedType.BStr)] out string couplingConfig)
        {
            int iRet = -1;
            couplingConfig = string.Empty;
            try
            {
                 iRet = UtilityFunction.GetCouplingConfigFromRouteSpec(couplingPath, couplingClass, couplingSize, out couplingConfig);
            }
            catch
            {
            }
            return iRet;
        }

        /// <summary>
        /// Passes all sixteen route properties to UtilityFunction in declaration order. The method
        /// keeps no state, and it returns -1 only when that call throws.
        /// </summary>
        public int AddNewRouteProperty([MarshalAs(UnmanagedType.BStr)] string specName, [MarshalAs(UnmanagedType.BStr)] string pipePath,
            [MarshalAs(UnmanagedType.BStr)] string pipeSchedule, [MarshalAs(UnmanagedType.BStr)] string couplingName,
            [MarshalAs(UnmanagedType.BStr)] string couplingClass, [MarshalAs(UnmanagedType.BStr)] string weldGap, [MarshalAs(UnmanagedType.BStr)] string stdLength,
            [MarshalAs(UnmanagedType.Bool)] bool useSizeRange, [MarshalAs(UnmanagedType.BStr)] string sizeMin, [MarshalAs(UnmanagedType.BStr)] string sizeMax,
            [MarshalAs(UnmanagedType.Bool)] bool useCoupling, [MarshalAs(UnmanagedType.I4)] int useElbowOption, [MarshalAs(UnmanagedType.BStr)] string defaultElbowName,
            [MarshalAs(UnmanagedType.BStr)] string bendAngle, [MarshalAs(UnmanagedType.I4)] int formBendOption, [MarshalAs(UnmanagedType.BStr)] string elbowSchedule)
        {
            int iRet = -1;
            try
            {
                iRet = UtilityFunction.AddNewRouteProperty(specName, pipePath, pipeSchedule, couplingName, couplingClass,
                    weldGap, stdLength, useSizeRange, sizeMin, sizeMax, useCoupling, useElbowOption, defaultElbowName,
                    bendAngle, formBendOption, elbowSchedule);
            }
            catch
            {
            }
            return iRet;
        }

        /// <summary>
        /// Forwards the custom elbow settings for the named spec. Returns -1 if the call throws.
        /// </summary>
        public int AddNewCustomElbow([MarshalAs(UnmanagedType.BStr)] string specName, [MarshalAs(UnmanagedType.BStr)] string customElbowName,
            [MarshalAs(UnmanagedType.BStr)] string customElbowSchedule, [MarshalAs(UnmanagedType.BStr)] string customBendAngle,
            [MarshalAs(UnmanagedType.I4)] int useCustomElbowOption, [MarshalAs(UnmanagedType.I4)] int formBendOption)
        {
            int iRet = -1;
            try
            {
                iRet = UtilityFunction.AddNewCustomElbow(specName, customElbowName, customElbowSchedule, customBendAngle, useCustomElbowOption, formBendOption);
            }
            catch
            {
            }
            return iRet;
        }

        public int DeleteRouteProperty([MarshalAs(UnmanagedType.BStr)] string specName)
        {
            int iRet = -1;
            try
            {
                // Deletion is done entirely by UtilityFunction; this method only converts an
                // exception into -1.
                iRet = UtilityFunction.DeleteRouteProperty(specName);
            }
            catch
            {
            }
            return iRet;
        }
        #endregion

        #region com database transaction

        /// <summary>
        /// The transaction calls forward to static SQLiteHelper methods and always return 0. They
        /// have no try block, so any exception reaches the caller. No state is kept here; whatever
        /// pairing these calls need is tracked by SQLiteHelper.
        /// </summary>
        public int StartCommit()
        {
            SQLiteHelper.StartCommit();
            return 0;
        }
        public int DataRollBack()
        {
            SQLiteHelper.DataRollBack();
            return 0;
        }
        public int EndCommit()
        {
            SQLiteHelper.EndCommit();
            return 0;
        }
        #endregion
        #region update table
        /// <summary>
        /// Deletes all rows, but not the tables, for each name. It keeps going after a failure and
        /// returns -1 if any delete returned -1, or 0 otherwise. A null array returns -1 and an
        /// empty one returns 0. Exceptions are not caught here.
        /// </summary>
        public int ClearAllTablesData([MarshalAs(UnmanagedType.LPArray)] string[] arrTableName)
        {
            if (arrTableName == null)
            {
                return -1;
            }
            
            int iRet = 0;
            for (int iIdx = 0; iIdx < arrTableName.Length; iIdx++)
            {
                string strTableName = arrTableName[iIdx];
                string sCmd = "DELETE FROM " + strTableName;
                if (SQLiteHelper.ExecuteNonQuery(sCmd) == -1)
                {
                    iRet = -1;
                }
            }
            return iRet;
        }
        # endregion
        #region component Type subType
        /// <summary>
        /// 将component subType 的数据更新为新的结构
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <returns></returns>
        public int FillComponentTypeTable(XmlDocument xmlDoc,Assembly ResLib)
        {
            // Passes the document and resource assembly to XmlUtility.FillComponentTypeTable and
            // returns its code, or -100 if it throws.
            int iRet = 0;
            try
            {
                XmlUtility xmlUtility = new XmlUtility();
                iRet = xmlUtility.FillComponentTypeTable(xmlDoc,ResLib);
            }
            catch
            {
                iRet = -100;
            }
            return iRet;
        }

        /// <summary>
        /// Finds the Component_Type row for the numeric type and returns its UserName only when
        /// exactly one row matches. No match or several leave the empty string. Always returns 0,
        /// and with no try block exceptions reach the caller.
        /// </summary>
        public int GetStringComponentUserType(int iCompType,[MarshalAs(UnmanagedType.BStr)] out string strCompType)
        {
            strCompType = "";
            string strCmd = "select * from Component_Type where Type = " + iCompType.ToString() + ";";
            DataSet dtSet = SQLiteHelper.ExecuteDataset(strCmd, "Component_Type");
            if(dtSet != null)
            {
                DataTable dtTable = dtSet.Tables["Component_Type"];
                if(dtTable.Rows.Count == 1)
                {
                    strCompType = dtTable.Rows[0]["UserName"].ToString();
                }
            }
            return 0;
        }

        /// <summary>
        /// Same lookup as GetStringComponentUserType but returns FittingDescription. An empty
        /// string means no unique match.
        /// </summary>
        public int GetStringCompTypeFittingDescription(int iCompType,[MarshalAs(UnmanagedType.BStr)] out string strTypeFitDesp)
        {
            strTypeFitDesp = "";
            string strCmd = "select * from Component_Type where Type = " + iCompType.ToString() + ";";
            DataSet dtSet = SQLiteHelper.ExecuteDataset(strCmd, "Component_Type");
            if (dtSet != null)
            {
                DataTable dtTable = dtSet.Tables["Component_Type"];
                if (dtTable.Rows.Count == 1)
                {
                    strTypeFitDesp = dtTable.Rows[0]["FittingDescription"].ToString();
                }
            }
            return 0;
        }

        /// <summary>
        /// Matches on both Type and SubType in Component_SubType. FittingDescription is returned
        /// only for exactly one matching row, and the method always returns 0.
        /// </summary>
        public int GetStringCompSubTypeFittingDescription(int iCompType, int iCompSubType, [MarshalAs(UnmanagedType.BStr)] out string strSubTypeFitDesp)
        {
            strSubTypeFitDesp = "";
            string strCmd = "select * from Component_SubType where Type = " + iCompType.ToString()
                    + " and SubType = " + iCompSubType.ToString() + ";";
            DataSet dtSet = SQLiteHelper.ExecuteDataset(strCmd, "Component_SubType");
            if (dtSet != null)
            {
                DataTable dtTable = dtSet.Tables["Component_SubType"];
                if (dtTable.Rows.Count == 1)
                {
                    strSubTypeFitDesp = dtTable.Rows[0]["FittingDescription"].ToString();
                }
            }

            return 0;
        }

        /// <summary>
        /// Same two-key lookup as GetStringCompSubTypeFittingDescription, returning UserName
        /// instead.
        /// </summary>
        public int GetStringComponentUserSubType(int iCompType, int iCompSubType, [MarshalAs(UnmanagedType.BStr)] out string strCompSubType)
        {
            strCompSubType = "";
            string strCmd = "select * from Component_SubType where Type = " + iCompType.ToString()
                    + " and SubType = " + iCompSubType.ToString() + ";";
            DataSet dtSet = SQLiteHelper.ExecuteDataset(strCmd, "Component_SubType");
            if (dtSet != null)
            {
                DataTable dtTable = dtSet.Tables["Component_SubType"];
                if (dtTable.Rows.Count == 1)
                {
                    strCompSubType = dtTable.Rows[0]["UserName"].ToString();
                }
            }
            return 0;
        }

        /// <summary>
        /// Works in two steps: first finds Type from the type description, then finds SubType by
        /// that Type and the sub-type description. Each needs exactly one matching row. If the
        /// first step finds nothing, iType stays 0 and the second query searches Type = 0. Always
        /// returns 0, so outputs of 0 signal "not found".
        /// </summary>
        public int GetEnumTypeAndSubTypeFromFitDesp(string strTypeFitDesp, string strSubTypeFitDesp, out int iType, out int iSubType)
        {
            iType = 0;
            iSubType = 0;
            try
            {
                string strCmd = "select * from Component_Type where FittingDescription = '" + EscapeSqlValue(strTypeFitDesp) + "';";
                DataSet dtSet = SQLiteHelper.ExecuteDataset(strCmd, "Component_Type");
                if (dtSet != null)
                {
                    DataTable dtTable = dtSet.Tables["Component_Type"];
                    if (dtTable.Rows.Count == 1)
                    {
                        iType = Convert.ToInt32(dtTable.Rows[0]["Type"]);
                    }
                }
                // 从结构化文件中读取出来的输入值有这种情况
                if (strSubTypeFitDesp != null)
                {
                    strCmd = "select * from Component_SubType where Type = " + iType.ToString() +
                    " and FittingDescription = '" + EscapeSqlValue(strSubTypeFitDesp) + "';";
                    dtSet = SQLiteHelper.ExecuteDataset(strCmd, "Component_SubType");
                    if (dtSet != null)
                    {
                        DataTable dtSubTable = dtSet.Tables["Component_SubType"];
                        if (dtSubTable.Rows.Count == 1)
                        {
                            iSubType = Convert.ToInt32(dtSubTable.Rows[0]["SubType"]);
                        }
                    }
                }
            }
            catch
            {
            }
            return 0;
        }

        public int GetEnumComponentTypeFromUserName( [MarshalAs(UnmanagedType.BStr)] string strUserType)
        {
            // Returns the delegate's value directly, not a status code. Exceptions are not caught.
            int iType = UtilityFunction.GetEnumComponentTypeFromUserName(strUserType);
            return iType;
        }


        public int GetEnumCompSubTypeFromUserName(int iCompType, string strSubTypeUserName)
        {
            // Returns the SubType for the unique row matching both the type and the escaped user
            // name, or 0 if there is no unique match or anything throws.
            int iSubType = 0;
            try
            {
                string strCmd = "select * from Component_SubType where Type = " + iCompType.ToString()
                               + " and UserName = '" + EscapeSqlValue(strSubTypeUserName) + "';";
                DataSet dtSet = SQLiteHelper.ExecuteDataset(strCmd, "Component_SubType");
                if (dtSet != null)
                {
                    DataTable dtSubTable = dtSet.Tables["Component_SubType"];
                    if (dtSubTable.Rows.Count == 1)
                    {
                        iSubType = Convert.ToInt32(dtSubTable.Rows[0]["SubType"]);
                    }
                }

            }
            catch
            {
            }
            return iSubType;
        }
        #endregion
        #region component 配置
        /// <summary>
        /// 获取 ComponentTypeTable
        /// </summary>
        /// <returns></returns>
        public DataTable GetComponentTypeTable()
        {
            DataTable dtTable = null;
            try
            {
                // Returns the whole Component_Type table, or null if the query gives no DataSet or
                // throws.
                string strCmd = "Select * from Component_Type;";
                DataSet dSet = SQLiteHelper.ExecuteDataset(strCmd, "Component_Type");
                if (dSet != null)
                {
                    dtTable = dSet.Tables["Component_Type"];
                }

            }
            catch
            {
            }
            return dtTable;
        }

        /// <summary>
        /// 获取 component table
        /// </summary>
        /// <returns></returns>
        public DataTable GetComponentsTable()
        {
            DataTable dtTable = null;
            try
            {
                // Returns all rows of Components keyed under that name, or null on failure.
                string strCmd = "Select * from Components;";
                DataSet dSet = SQLiteHelper.ExecuteDataset(strCmd, "Components");
                if (dSet != null)
                {
                    dtTable = dSet.Tables["Components"];
                }

            }
            catch
            {
            }
            return dtTable;
        }

        /// <summary>
        /// 获取 ComponentSubType table
        /// </summary>
        /// <returns></returns>
        public DataTable GetComponentSubTypeTable()
        {
            DataTable dtTable = null;
            try
            {
                // Returns all rows of Component_SubType, or null on failure.
                string strCmd = "select * from Component_SubType;";
                DataSet dSet = SQLiteHelper.ExecuteDataset(strCmd, "Component_SubType");
                if (dSet != null)
                {
                    dtTable = dSet.Tables["Component_SubType"];
                }
            }
            catch
            {
            }
            return dtTable;
        }
        /// <summary>
        /// 获取CompSubType table for displaying on data grid
        /// </summary>
        /// <returns></returns>
        public DataTable GetCompSubTypeTableForDataGrid()
        {
            DataTable dtTable = null;
            try
            {
                // Lists sub-types whose own Type is 19 or 23, renaming the type's UserName to
                // CompType and the sub-type's FittingDescription to CompSubType. The left join
                // keeps a sub-type even when no Component_Type row matches, leaving CompType null.
                string strCmd = "select Component_Type.UserName CompType,Component_SubType.FittingDescription CompSubType,Component_SubType.UserName,Component_SubType.VisioName,Component_SubType.ThrdPartyName1,Component_SubType.ThrdPartyName2 from Component_SubType left join Component_Type on Component_SubType.Type = Component_Type.Type where Component_SubType.Type = 19 or Component_SubType.Type = 23;";
                DataSet dSet = SQLiteHelper.ExecuteDataset(strCmd, "Component_SubType");
                if (dSet != null)
                {
                    dtTable = dSet.Tables["Component_SubType"];
                }
            }
            catch
            {
            }
            return dtTable;
        }

        /// <summary>
        /// 判断改数据库是否存在CompSubType配置表
        /// </summary>
        /// <param name="strDBPath"></param>
        /// <returns></returns>
        public bool IsComponentTypeTableExist(string strDBPath)
        {
            // Besides answering, this method changes state. It repoints the static connection to
            // strDBPath, and it drops the component tables when they are incomplete. Returns true
            // only when both tables exist and Component_SubType has an IsUserAdded column and at
            // least one row. A missing file returns false without changing the connection.
            bool bRet = false;
            try
            {
                if (File.Exists(strDBPath))
                {
                    
                    // From here on every call in the process uses this database, not only the
                    // checks below.
                    SQLiteHelper.ConnectionStringLocalDB = strDBPath;
                    bool bComTypeTable = UtilityFunction.IsTableExistInDataBase("Component_Type");
                    bool bCompSubTypeTable = UtilityFunction.IsTableExistInDataBase("Component_SubType");
                    // If only one of the two tables exists, that one is dropped so both are
                    // missing together.
                    if (!bComTypeTable || !bCompSubTypeTable)
                    {
                        if (bComTypeTable)
                        {
                            UtilityFunction.DropTable("Component_Type");
                        }
                        if (bCompSubTypeTable)
                        {
                            UtilityFunction.DropTable("Component_SubType");
                        }
                    }
                    else
                    {
                        // 判断是否存在bComTypeTable或者bCompSubTypeTable，从Component_SubType中查看是否存在IsUserAdded列
                        string strCmd = "select * from Component_SubType;";
                        DataSet dtSet = SQLiteHelper.ExecuteDataset(strCmd, "Component_SubType");
                        if (dtSet != null)
                        {
                            DataTable dtTable = dtSet.Tables["Component_SubType"];
                            // An IsUserAdded column without rows counts as unusable, so an empty
                            // table is dropped along with Component_Type.
                            if (dtTable.Columns.Contains("IsUserAdded") && dtTable.Rows.Count > 0)
                            {
                                bRet = true;
                            }
                            else
                            {
                                UtilityFunction.DropTable("Component_Type");
                                UtilityFunction.DropTable("Component_SubType");
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return bRet;
 
        }

        public DataTable GetUserAddedCompSubType()
        {
            DataTable dtTable = null;
            try
            {
                // Returns only sub-types flagged with IsUserAdded = 1, with columns comptype,
                // compsubtype and username. The left join keeps rows whose type has no
                // Component_Type entry.
                string strCmd = "select Component_Type.FittingDescription as comptype, Component_SubType.FittingDescription as compsubtype,Component_SubType.UserName as username from Component_SubType left join Component_Type on  Component_SubType.Type = Component_Type.Type where Component_SubType.IsUserAdded = 1;";
                DataSet dSet = SQLiteHelper.ExecuteDataset(strCmd, "Component_SubType");
                if (dSet != null)
                {
                    dtTable = dSet.Tables["Component_SubType"];
                }
            }
            catch
            {
            }
            return dtTable;
        }


        public DataTable GetConfigDataTableMergedCompDataTable(string strTabbleName)
        {
            DataTable dtTable = null;
            try
            {
                string strCmd;

                // The comma join with the WHERE clause acts as an inner join. Only rows whose
                // ComponentID matches a Components.ID are returned, with the columns of both
                // tables. The result is keyed under strTabbleName, and the method returns null on
                // failure.
                strCmd = "SELECT* FROM " + strTabbleName + ", Components WHERE " + strTabbleName + ".ComponentID=Components.ID;";
                DataSet dSet = SQLiteHelper.ExecuteDataset(strCmd, strTabbleName);
                if (dSet != null)
                {
                    dtTable = dSet.Tables[strTabbleName];
                }
            }
            catch
            {
            }
            return dtTable;
        }
        #endregion
    }
}
