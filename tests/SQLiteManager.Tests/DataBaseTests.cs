/*
 * Checks schema handling: the opened test library holds all 20 tables of the loaded schema, and
 * built columns have the types queries rely on. Missing tables are recreated without touching
 * existing data. XML comments and Index elements are accepted, while definitions that SQLite
 * rejects make the builders return -1.
 */
using System.Data;
using System.Linq;
using System.Xml;
using Xunit;

namespace SQLiteManager.Tests
{
    public class DataBaseTests
    {
        /// <summary>
        /// The XML comment inside PipingLibDB checks that non-table nodes do not break the build.
        /// </summary>
        private const string SchemaXml = "<PABackendDB><PipingLibDB Name='Notes.db'><!-- the tables -->{0}</PipingLibDB></PABackendDB>";
        /// <summary>
        /// Completes a PrimaryKey element with its type attributes and opens a Text field whose
        /// DEFAULT value each caller appends.
        /// </summary>
        private const string RouteField = "DataType='INTEGER' IsCanNull='0' AutoIncrement='1'/><Field Name='Text' DataType='TEXT' IsCanNull='1' DEFAULT=";

        [Fact]
        public void J1_OpenedLibraryListsEveryTableOfTheSchema()
        {
            IPipingLibSQLiteMgr mgr = TestLibrary.Create();

            string[] arrTableName;
            Assert.Equal(0, mgr.GetDataBaseAllTableNames(out arrTableName));
            string[] arrSchemaTable = TestLibrary.LoadSchema().GetElementsByTagName("Table").Cast<XmlNode>()
                .Select(node => node.Attributes["Name"].Value).ToArray();
            Assert.Equal(20, arrSchemaTable.Length);
            // Except leaves any schema table the database lacks, so an empty result means each one
            // exists.
            Assert.Empty(arrSchemaTable.Except(arrTableName));

            Assert.True(mgr.IsTableExistInDataBase("Components"));
            Assert.False(mgr.IsTableExistInDataBase("NoSuchTable"));
        }

        [Fact]
        public void J2_BuildFromXmlGivesTheColumnsTheQueriesNeed()
        {
            string strDir;
            IPipingLibSQLiteMgr mgr = TestLibrary.Create(out strDir);

            Assert.Equal(1, mgr.InsertOneRowData("Configurations_Cross", new string[] { "ComponentID", "ConfigName", "CP4_Size1" }, new string[] { "1", "4x4x4x2", "2" }));
            DataTable dtCross = mgr.GetTableData("Configurations_Cross");
            Assert.Single(dtCross.Rows);
            // The text "2" reads back as the double 2.0, so CP4_Size1 was created with a numeric
            // type that converts it.
            Assert.Equal(2.0, dtCross.Rows[0]["CP4_Size1"]);

            Assert.Equal(-1, mgr.CreateDataBaseFromXmlFile(null, strDir));
        }

        [Fact]
        public void J2_CreateUnExistDataBaseTableAddsOnlyMissingTables()
        {
            IPipingLibSQLiteMgr mgr = TestLibrary.Create();
            mgr.InsertOneRowData("Components", new string[] { "ComponentName" }, new string[] { "Kept" });
            // Dropping two tables while a Components row exists sets up the check that only
            // missing tables are created and existing data stays.
            mgr.DropTable("Configurations_Tee");
            mgr.DropTable("RouteSpec_ElbowData");
            Assert.False(mgr.IsTableExistInDataBase("Configurations_Tee"));

            Assert.Equal(0, mgr.CreateUnExistDataBaseTable(TestLibrary.LoadSchema()));

            Assert.True(mgr.IsTableExistInDataBase("Configurations_Tee"));
            Assert.True(mgr.IsTableExistInDataBase("RouteSpec_ElbowData"));
            Assert.Equal("Kept", mgr.GetTableData("Components").Rows[0]["ComponentName"]);
        }

        [Fact]
        public void J2_SchemaWithCommentsAndIndexesBuildsAndRefusedTablesFail()
        {
            string strDir;
            IPipingLibSQLiteMgr mgr = TestLibrary.Create(out strDir);
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(string.Format(SchemaXml, "<Table Name='Notes'><Field Name='ID' DataType='INTEGER' IsCanNull='0'/>" +
                "<Field Name='Text' DataType='TEXT' IsCanNull='1'/><Index FieldName='Text' IndexName='IX_Notes_Text'/></Table>"));
            mgr.SetDataBaseSource(strDir + "Notes.db");
            Assert.Equal(0, mgr.CreateDataBaseFromXmlFile(xmlDoc, strDir));
            Assert.True(mgr.IsTableExistInDataBase("Notes"));
            mgr.DropTable("Notes");
            // Recreating the dropped table from the same document shows that
            // CreateUnExistDataBaseTable handles the Index element too.
            Assert.Equal(0, mgr.CreateUnExistDataBaseTable(xmlDoc));
            Assert.True(mgr.IsTableExistInDataBase("Notes"));

            // SQLite refuses AUTOINCREMENT on a TEXT key, and a text DEFAULT without quotes
            xmlDoc.LoadXml(string.Format(SchemaXml, "<Table Name='Bad'><PrimaryKey FieldName='Key' AutoIncrement='1'/><Field Name='Key' DataType='TEXT' IsCanNull='0'/></Table>"));
            Assert.Equal(-1, mgr.CreateUnExistDataBaseTable(xmlDoc));
            xmlDoc.LoadXml(string.Format(SchemaXml, "<Table Name='RouteSpec_SpecData'><PrimaryKey FieldName='ID' " + RouteField + "'no text'/></Table>" +
                "<Table Name='RouteSpec_ElbowData'><PrimaryKey FieldName='ID' " + RouteField + "''/></Table>"));
            // A refused definition in either table makes the whole call return -1.
            Assert.Equal(-1, mgr.CreateRoutePropertiesTables(xmlDoc, strDir));
        }
    }
}
