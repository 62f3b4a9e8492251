/*
 * Checks that a short component type XML fills the type and subtype tables, and that each lookup
 * works by number, fitting description and user name in both directions. A second test shows that
 * emptying the subtype table makes IsComponentTypeTableExist report false and remove both tables.
 */
using System.Data;
using System.Xml;
using Xunit;

/// <summary>
/// Plays the add-in's resource assembly: FillComponentTypeTable reads a static string property
/// for each ResStrId from the first type of the assembly, which this global class is.
/// </summary>
public static class TestResources
{
    /// <summary>
    /// Each value differs from its XML Name, so assertions can tell user names apart from fitting
    /// descriptions.
    /// </summary>
    public static string IDS_Pipe { get { return "Pipe user"; } }
    public static string IDS_Straight { get { return "Straight user"; } }
    public static string IDS_Other { get { return "Other user"; } }
    public static string IDS_Coupling { get { return "Coupling user"; } }
    public static string IDS_Valve { get { return "Valve user"; } }
    public static string IDS_Gate { get { return "Gate user"; } }
}

namespace SQLiteManager.Tests
{
    public class ComponentTypeTests
    {
        /// <summary>
        /// Subtypes are numbered by their order in the whole document, not per type: Straight is 1,
        /// Coupling 2 and Gate 3.
        /// </summary>
        private const string ComponentTypeXml =
            "<ComponentTypes>" +
            "<ComponentType Name='Pipe' value='1' ResStrId='IDS_Pipe'><SubComponent Name='Straight' ResStrId='IDS_Straight'/></ComponentType>" +
            "<ComponentType Name='OtherFittings' value='19' ResStrId='IDS_Other'><SubComponent Name='Coupling' ResStrId='IDS_Coupling'/></ComponentType>" +
            "<ComponentType Name='Valves' value='23' ResStrId='IDS_Valve'><SubComponent Name='Gate' ResStrId='IDS_Gate'/></ComponentType>" +
            "</ComponentTypes>";

        /// <summary>
        /// Returns a manager over a new library whose type tables hold the XML above, plus the
        /// database file path that IsComponentTypeTableExist needs.
        /// </summary>
        private static IPipingLibSQLiteMgr CreateFilled(out string strDBPath)
        {
            string strDir;
            IPipingLibSQLiteMgr mgr = TestLibrary.Create(out strDir);
            strDBPath = strDir + "PipingLib.db";
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(ComponentTypeXml);
            Assert.Equal(0, mgr.FillComponentTypeTable(xmlDoc, typeof(TestResources).Assembly));
            return mgr;
        }

        [Fact]
        public void J12_ComponentTypesFilledAndLookedUpBothWays()
        {
            string strDBPath;
            IPipingLibSQLiteMgr mgr = CreateFilled(out strDBPath);

            string strText;
            mgr.GetStringComponentUserType(1, out strText);
            Assert.Equal("Pipe user", strText);
            mgr.GetStringCompTypeFittingDescription(19, out strText);
            Assert.Equal("OtherFittings", strText);
            // Type 23 is Valves, and its only subtype, Gate, carries number 3 from the
            // document-wide count.
            mgr.GetStringCompSubTypeFittingDescription(23, 3, out strText);
            Assert.Equal("Gate", strText);
            mgr.GetStringComponentUserSubType(19, 2, out strText);
            Assert.Equal("Coupling user", strText);

            int iType;
            int iSubType;
            mgr.GetEnumTypeAndSubTypeFromFitDesp("OtherFittings", "Coupling", out iType, out iSubType);
            Assert.Equal(19, iType);
            Assert.Equal(2, iSubType);
            Assert.Equal(23, mgr.GetEnumComponentTypeFromUserName("Valve user"));
            Assert.Equal(1, mgr.GetEnumCompSubTypeFromUserName(1, "Straight user"));
            // Unknown user names map to 0 instead of failing.
            Assert.Equal(0, mgr.GetEnumComponentTypeFromUserName("Nobody"));
            Assert.Equal(0, mgr.GetEnumCompSubTypeFromUserName(1, "Nobody"));

            Assert.Equal(3, mgr.GetComponentTypeTable().Rows.Count);
            Assert.Equal(3, mgr.GetComponentSubTypeTable().Rows.Count);
            // No component rows were added, so only the type tables hold data.
            Assert.Empty(mgr.GetComponentsTable().Rows);
            DataTable dtGrid = mgr.GetCompSubTypeTableForDataGrid();
            // The grid table leaves out the Pipe entry, so only the OtherFittings and Valves
            // subtypes remain, in that order.
            Assert.Equal(2, dtGrid.Rows.Count);
            Assert.Equal("Other user", dtGrid.Rows[0]["CompType"]);
            Assert.Equal("Gate", dtGrid.Rows[1]["CompSubType"]);

            Assert.Empty(mgr.GetUserAddedCompSubType().Rows);
            // Flagging subtype 3 as user-added makes it appear in GetUserAddedCompSubType, paired
            // with its type's fitting description and its own user name.
            mgr.UpdateOneRowData("Component_SubType", new string[] { "SubType" }, new string[] { "3" }, new string[] { "IsUserAdded" }, new string[] { "1" });
            DataTable dtUserAdded = mgr.GetUserAddedCompSubType();
            Assert.Single(dtUserAdded.Rows);
            Assert.Equal("Valves", dtUserAdded.Rows[0]["comptype"]);
            Assert.Equal("Gate user", dtUserAdded.Rows[0]["username"]);
        }

        [Fact]
        public void J12_IsComponentTypeTableExistDropsEmptyTables()
        {
            string strDBPath;
            IPipingLibSQLiteMgr mgr = CreateFilled(out strDBPath);
            Assert.True(mgr.IsComponentTypeTableExist(strDBPath));

            // Emptying only the subtype table is enough for the check to report false and remove
            // both tables.
            mgr.ClearAllTablesData(new string[] { "Component_SubType" });
            Assert.False(mgr.IsComponentTypeTableExist(strDBPath));
            Assert.False(mgr.IsTableExistInDataBase("Component_Type"));
            Assert.False(mgr.IsTableExistInDataBase("Component_SubType"));
        }
    }
}
