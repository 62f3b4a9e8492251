/*
 * Checks the three in-memory paths to the database: a filled DataSet edited and written back, a
 * table built in memory and committed, and explicit transactions that roll back or commit. Names
 * returns the Components names sorted, so the assertions do not depend on row order.
 */
using System.Data;
using System.Linq;
using Xunit;

namespace SQLiteManager.Tests
{
    public class DataSetTests
    {
        private static readonly string[] s_arrName = new string[] { "ComponentName" };

        private static string[] Names(IPipingLibSQLiteMgr mgr)
        {
            return mgr.GetTableData("Components").Rows.Cast<DataRow>().Select(row => row["ComponentName"].ToString()).OrderBy(name => name).ToArray();
        }

        [Fact]
        public void J6_FilledDataSetChangesGoBackToTheDataBase()
        {
            IPipingLibSQLiteMgr mgr = TestLibrary.Create();
            foreach (string strName in new string[] { "A", "B", "C" })
            {
                mgr.InsertOneRowData("Components", s_arrName, new string[] { strName });
            }

            DataSet dsData = new DataSet();
            Assert.Equal(0, mgr.FillDataSet(ref dsData, new string[] { "Components" }));
            DataTable dtComp = dsData.Tables["Components"];
            dtComp.Rows[0]["ComponentName"] = "A2";
            // One edit, one delete and one insert, so UpdateDataSet must apply all three kinds of
            // row change in a single call.
            dtComp.Rows[2].Delete();
            DataRow rowNew = dtComp.NewRow();
            rowNew["ComponentName"] = "D";
            dtComp.Rows.Add(rowNew);

            Assert.Equal(0, mgr.UpdateDataSet(dsData, new string[] { "Components" }));
            Assert.Equal(new string[] { "A2", "B", "D" }, Names(mgr));

            // Rows[1] is still B, because the deleted row sat after it at index 2.
            dtComp.Rows[1]["ComponentName"] = "B2";
            Assert.Equal(0, mgr.UpdateDataSet(dsData, "Components", new string[] { "ID", "ComponentName" }));
            Assert.Equal(new string[] { "A2", "B2", "D" }, Names(mgr));
            dtComp.Rows[1]["ComponentName"] = "B3";
            // An unknown column in the list fails with -1, and the pending B3 edit is not written.
            Assert.Equal(-1, mgr.UpdateDataSet(dsData, "Components", new string[] { "ID", "NoSuchColumn" }));

            DataSet dsMissing = new DataSet();
            Assert.Equal(-1, mgr.FillDataSet(ref dsMissing, new string[] { "NoSuchTable" }));
        }

        [Fact]
        public void J7_TableBuiltInMemoryIsCommitted()
        {
            IPipingLibSQLiteMgr mgr = TestLibrary.Create();

            Assert.Equal(0, mgr.AddDataTableToDataSet("Components", new string[] { "ComponentName", "Path" }));
            // Row index 0 places the values in the first row of the in-memory table, in the column
            // order given to AddDataTableToDataSet.
            Assert.Equal(0, mgr.InsertDataTableOneRowToDataSet("Components", 0, new string[] { "Valve", "/lib/valve" }));
            Assert.Equal(0, mgr.CommitToDB("Components"));

            DataTable dtComp = mgr.GetTableData("Components");
            Assert.Single(dtComp.Rows);
            Assert.Equal("/lib/valve", dtComp.Rows[0]["Path"]);

            // A table that was never added to the DataSet cannot take rows.
            Assert.Equal(-1, mgr.InsertDataTableOneRowToDataSet("NoSuchTable", 0, new string[] { "x" }));
        }

        [Fact]
        public void J8_RollBackDiscardsAndEndCommitKeeps()
        {
            IPipingLibSQLiteMgr mgr = TestLibrary.Create();

            mgr.StartCommit();
            mgr.InsertOneRowData("Components", s_arrName, new string[] { "Discarded" });
            // Rolling back removes the row inserted after StartCommit, which leaves Components
            // empty.
            Assert.Equal(0, mgr.DataRollBack());
            Assert.Empty(Names(mgr));
            // This row is written outside any transaction and is the one later renamed to After2.
            mgr.InsertOneRowData("Components", s_arrName, new string[] { "After" });

            mgr.StartCommit();
            mgr.InsertOneRowData("Components", new string[] { "ComponentName", "ComponentType" }, new string[] { "Kept", "Pipe user" });
            mgr.InsertOneRowData("Component_Type", new string[] { "Type", "UserName" }, new string[] { "1", "Pipe user" });
            // a count and a column-list DataSet update run inside the open transaction
            Assert.Equal(1, mgr.SearchComponentsNumber(new int[] { 1, 0, 0, 0, 0, 0 }, new string[] { "Pipe user", "", "", "", "", "" }));
            DataSet dsData = new DataSet();
            mgr.FillDataSet(ref dsData, new string[] { "Components" });
            dsData.Tables["Components"].Rows[0]["ComponentName"] = "After2";
            Assert.Equal(0, mgr.UpdateDataSet(dsData, "Components", new string[] { "ID", "ComponentName" }));
            Assert.Equal(0, mgr.EndCommit());

            Assert.Equal(new string[] { "After2", "Kept" }, Names(mgr));
        }
    }
}
