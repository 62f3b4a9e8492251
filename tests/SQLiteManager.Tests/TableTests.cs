/*
 * Exercises table-level operations on a fresh library. It rebuilds the route property tables from
 * the schema, then creates, widens, narrows, clears and drops a table while checking that row data
 * survives column changes. Success is checked as 0 or as anything but -1, and failure as -1.
 */
using System.Data;
using Xunit;

namespace SQLiteManager.Tests
{
    public class TableTests
    {
        [Fact]
        public void J2_CreateRoutePropertiesTablesRebuildsBothRouteTablesEmpty()
        {
            string strDir;
            IPipingLibSQLiteMgr mgr = TestLibrary.Create(out strDir);
            // A route property is added before the rebuild, so empty route tables afterwards show
            // that earlier rows did not survive it.
            mgr.AddNewRouteProperty("Spec1", "pipe", "40", "", "", "", "", false, "0", "0", false, 0, "elbow", "90", 0, "40");
            mgr.InsertOneRowData("Components", new string[] { "ComponentName" }, new string[] { "Pipe" });

            Assert.Equal(0, mgr.CreateRoutePropertiesTables(TestLibrary.LoadSchema(), strDir));

            Assert.Empty(mgr.GetTableData("RouteSpec_SpecData").Rows);
            Assert.Empty(mgr.GetTableData("RouteSpec_ElbowData").Rows);
        }

        [Fact]
        public void J3_ManageTables()
        {
            IPipingLibSQLiteMgr mgr = TestLibrary.Create();
            Assert.NotEqual(-1, mgr.CreateTable("Notes", new string[] { "ID", "Text" }));
            mgr.InsertOneRowData("Notes", new string[] { "ID", "Text" }, new string[] { "1", "first" });

            // New columns are placed after the existing ones, and the first row's Text is kept.
            Assert.NotEqual(-1, mgr.InsertColumns("Notes", new string[] { "Author", "Stamp" }));
            DataTable dtNotes = mgr.GetTableData("Notes");
            Assert.Equal(new string[] { "ID", "Text", "Author", "Stamp" }, ColumnNames(dtNotes));
            Assert.Equal("first", dtNotes.Rows[0]["Text"]);

            Assert.NotEqual(-1, mgr.DeleteColumns("Notes", new string[] { "Author" }));
            dtNotes = mgr.GetTableData("Notes");
            Assert.Equal(new string[] { "ID", "Text", "Stamp" }, ColumnNames(dtNotes));
            Assert.Equal("first", dtNotes.Rows[0]["Text"]);

            Assert.Equal(0, mgr.ClearAllTablesData(new string[] { "Notes" }));
            Assert.Empty(mgr.GetTableData("Notes").Rows);
            // One missing name in the list makes the whole call return -1.
            Assert.Equal(-1, mgr.ClearAllTablesData(new string[] { "Notes", "NoSuchTable" }));

            Assert.Equal(0, mgr.DropTable("Notes"));
            Assert.False(mgr.IsTableExistInDataBase("Notes"));
            // Dropping a table that no longer exists returns -1.
            Assert.Equal(-1, mgr.DropTable("Notes"));
        }

        /// <summary>
        /// Returns column names in DataTable order, so the assertions check position as well as
        /// names.
        /// </summary>
        private static string[] ColumnNames(DataTable dtTable)
        {
            string[] arrName = new string[dtTable.Columns.Count];
            for (int i = 0; i < arrName.Length; i++)
            {
                arrName[i] = dtTable.Columns[i].ColumnName;
            }
            return arrName;
        }
    }
}
