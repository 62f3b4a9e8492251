/*
 * Checks row editing and reading against a fresh library database from TestLibrary.Create. A row
 * with apostrophes in its values is inserted, updated, read by filter and deleted. Data is then
 * read back by filter, by left join, through the merged configuration view, and from a counted
 * query whose rows are fetched one at a time. Calls on a missing table return -1 or null.
 */
using System.Data;
using Xunit;

namespace SQLiteManager.Tests
{
    public class RowAndReadTests
    {
        /// <summary>
        /// These column lists are shared by the Components and Configurations_Pipe inserts, and
        /// their order must match the value arrays passed with them.
        /// </summary>
        private static readonly string[] s_arrCompColumn = new string[] { "ComponentName", "Path" };
        private static readonly string[] s_arrPipeColumn = new string[] { "ComponentID", "ConfigName", "Size1" };

        [Fact]
        public void J4_EditRowsWithQuotedValues()
        {
            IPipingLibSQLiteMgr mgr = TestLibrary.Create();
            string[] arrName = new string[] { "ComponentName" };

            Assert.Equal(1, mgr.InsertOneRowData("Components", s_arrCompColumn, new string[] { "O'Brien valve", "/lib/a" }));
            Assert.Equal(1, mgr.UpdateOneRowData("Components", arrName, new string[] { "O'Brien valve" }, new string[] { "Path" }, new string[] { "/lib/it's" }));
            DataTable dtComp = mgr.GetTableData("Components", arrName, new string[] { "O'Brien valve" });
            Assert.Equal("/lib/it's", dtComp.Rows[0]["Path"]);

            Assert.Equal(1, mgr.DeleteRowsData("Components", arrName, new string[] { "O'Brien valve" }));
            Assert.Empty(mgr.GetTableData("Components").Rows);

            Assert.Equal(-1, mgr.InsertOneRowData("NoSuchTable", arrName, new string[] { "x" }));
        }

        [Fact]
        public void J5_ReadData()
        {
            IPipingLibSQLiteMgr mgr = TestLibrary.Create();
            mgr.InsertOneRowData("Components", s_arrCompColumn, new string[] { "Pipe", "/lib/pipe" });
            mgr.InsertOneRowData("Components", s_arrCompColumn, new string[] { "Lonely", "/lib/lonely" });
            mgr.InsertOneRowData("Configurations_Pipe", s_arrPipeColumn, new string[] { "1", "P2", "2" });

            DataTable dtFound = mgr.GetTableData("Components", new string[] { "ComponentName", "Path" }, new string[] { "Lonely", "/lib/lonely" });
            Assert.Single(dtFound.Rows);
            // The second row inserted into a new database gets ID 2, and it reads back as a long.
            Assert.Equal(2L, dtFound.Rows[0]["ID"]);

            // Components ID 1 (Pipe) matches the one pipe configuration, so it yields P2. Lonely
            // has no match but keeps its row, with DBNull in the configuration columns.
            DataTable dtJoin = mgr.GetLeftJoinDataTable("Components", "Configurations_Pipe", new string[] { "ID" }, new string[] { "ComponentID" });
            Assert.Equal(2, dtJoin.Rows.Count);
            Assert.Equal("P2", dtJoin.Rows[0]["ConfigName"]);
            Assert.Equal(System.DBNull.Value, dtJoin.Rows[1]["ConfigName"]);

            DataTable dtMerged = mgr.GetConfigDataTableMergedCompDataTable("Configurations_Pipe");
            Assert.Single(dtMerged.Rows);
            Assert.Equal("/lib/pipe", dtMerged.Rows[0]["Path"]);

            int iRowCount;
            int iColumnCount;
            Assert.Equal(0, mgr.GetTableRowsAndColumnsCount(out iRowCount, out iColumnCount, "SELECT ComponentName, Path FROM Components ORDER BY ID;"));
            Assert.Equal(2, iRowCount);
            Assert.Equal(2, iColumnCount);
            string[] arrColumn;
            // This call takes no query: it reads row 1 of the result left by the count call above,
            // which is the second row by ID, so the count call has to come first.
            Assert.Equal(0, mgr.GetTableOneRowData(1, iColumnCount, out arrColumn));
            Assert.Equal(new string[] { "Lonely", "/lib/lonely" }, arrColumn);

            Assert.Null(mgr.GetTableData("NoSuchTable"));
        }
    }
}
