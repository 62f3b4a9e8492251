/*
 * Searches components in a library of five fitting types, each with one component and one
 * configuration, by type user name, port diameter and schedule. The tests check counts, names,
 * paths and error codes. CreateLibrary links each configuration to its component through
 * ComponentID, which relies on Components IDs starting at 1 in insertion order. A diameter is
 * written as sizes joined by x and is compared with the configuration's port size columns
 * regardless of order.
 */
using Xunit;

namespace SQLiteManager.Tests
{
    public class SearchTests
    {
        // Filters of SearchComponentsNumber/Path: type, subtype, diameter, schedule, discipline, subdiscipline.
        private static int Count(IPipingLibSQLiteMgr mgr, string strType, string strDiameter, string strSch)
        {
            // A flag of 1 turns on the filter in the same slot of the string array; for example,
            // Count(mgr, "Tee user", "6x2x4", null) sends flags {1,0,1,0,0,0}.
            int[] arrFilter = new int[] { strType == null ? 0 : 1, 0, strDiameter == null ? 0 : 1, strSch == null ? 0 : 1, 0, 0 };
            string[] arrStrFilter = new string[] { strType, "", strDiameter, strSch, "", "" };
            return mgr.SearchComponentsNumber(arrFilter, arrStrFilter);
        }

        private static IPipingLibSQLiteMgr CreateLibrary()
        {
            IPipingLibSQLiteMgr mgr = TestLibrary.Create();
            string[] arrTypeColumn = new string[] { "Type", "FittingDescription", "UserName" };
            string[] arrCompColumn = new string[] { "ComponentName", "Path", "ComponentType" };
            // Each row holds type ID, fitting description, configuration table, port size columns,
            // schedule and port sizes, and the size columns and sizes pair up by position.
            string[][] arrComp = new string[][]
            {
                new string[] { "1", "Pipe", "Configurations_Pipe", "Size1", "SCH 40", "2" },
                new string[] { "7", "Elbow", "Configurations_Elbow", "CP1_Size1,CP2_Size1", "SCH 80", "4,2" },
                new string[] { "5", "Tee", "Configurations_Tee", "CP1_Size1,CP2_Size1,CP3_Size1", "140", "2,4,6" },
                new string[] { "12", "Cross", "Configurations_Cross", "CP1_Size1,CP2_Size1,CP3_Size1,CP4_Size1", "XS", "1,2,3,4" },
                new string[] { "23", "Valve", "Configurations_Valves", "CP1_Size1,CP2_Size1", "150", "3,3" },
            };
            for (int i = 0; i < arrComp.Length; i++)
            {
                string[] arrRow = arrComp[i];
                mgr.InsertOneRowData("Component_Type", arrTypeColumn, new string[] { arrRow[0], arrRow[1], arrRow[1] + " user" });
                // ComponentType repeats the type's UserName, which is the value the tests pass as
                // the type filter.
                mgr.InsertOneRowData("Components", arrCompColumn, new string[] { arrRow[1] + " A", "/lib/" + arrRow[1], arrRow[1] + " user" });
                // For Elbow (i = 1) this builds columns ComponentID, ConfigName,
                // ComponentSchedule, CP1_Size1, CP2_Size1 and values 2, Elbow cfg, SCH 80, 4, 2.
                string[] arrConfigColumn = ("ComponentID,ConfigName,ComponentSchedule," + arrRow[3]).Split(',');
                string[] arrConfigValue = ((i + 1) + "," + arrRow[1] + " cfg," + arrRow[4] + "," + arrRow[5]).Split(',');
                mgr.InsertOneRowData(arrRow[2], arrConfigColumn, arrConfigValue);
            }
            return mgr;
        }

        [Fact]
        public void J9_SearchComponentsByTypeAndDiameter()
        {
            IPipingLibSQLiteMgr mgr = CreateLibrary();
            int[] arrFilter = new int[] { 1, 0, 1, 0, 0, 0 };
            // "2x4" matches the elbow's ports 4 and 2 even though the order is reversed.
            string[] arrStrFilter = new string[] { "Elbow user", "", "2x4", "", "", "" };

            Assert.Equal(1, mgr.SearchComponentsNumber(arrFilter, arrStrFilter));
            string[] arrCompName;
            string[] arrCompPath;
            Assert.Equal(0, mgr.SearchComponentsPath(arrFilter, arrStrFilter, out arrCompName, out arrCompPath));
            Assert.Equal(new string[] { "Elbow A" }, arrCompName);
            Assert.Equal(new string[] { "/lib/Elbow" }, arrCompPath);

            string[] arrConfigName;
            Assert.Equal(0, mgr.SearchConfigListFromCompName(new int[] { 1, 0, 1 }, new string[] { "4", "", "Elbow" }, out arrConfigName));
            Assert.Equal(new string[] { "Elbow cfg" }, arrConfigName);
        }

        [Fact]
        public void J9_DiameterMatchesPortsInAnyOrder()
        {
            IPipingLibSQLiteMgr mgr = CreateLibrary();

            // Tee ports are 2, 4 and 6, so 6x2x4 matches as a set while 6x2x5 does not.
            Assert.Equal(1, Count(mgr, "Tee user", "6x2x4", null));
            Assert.Equal(0, Count(mgr, "Tee user", "6x2x5", null));
            Assert.Equal(1, Count(mgr, "Cross user", "4x3x1x2", null));
            // A single size 3 finds nothing among the elbow's ports 4 and 2, but the valve's ports
            // 3 and 3 match size 3 and not size 2.
            Assert.Equal(0, Count(mgr, "Elbow user", "3", null));
            Assert.Equal(1, Count(mgr, "Valve user", "3", null));
            Assert.Equal(0, Count(mgr, "Valve user", "2", null));
            // a size with the wrong number of parts adds no size condition
            Assert.Equal(1, Count(mgr, "Elbow user", "7x8x9", null));
        }

        [Fact]
        public void J9_FiltersWithoutTypeAndErrors()
        {
            IPipingLibSQLiteMgr mgr = CreateLibrary();

            // without a type a diameter is counted over every configuration table
            Assert.Equal(4, Count(mgr, null, "2", null));
            string[] arrCompName;
            string[] arrCompPath;
            mgr.SearchComponentsPath(new int[] { 0, 0, 1, 0, 0, 0 }, new string[] { "", "", "6", "", "", "" }, out arrCompName, out arrCompPath);
            // Only the tee has a port of size 6.
            Assert.Equal(new string[] { "Tee A" }, arrCompName);

            // schedule is a substring match
            Assert.Equal(2, Count(mgr, null, null, "40"));
            Assert.Equal(1, Count(mgr, "Pipe user", null, "40"));

            Assert.Equal(-1, Count(mgr, "NoSuchType", null, null));
            // Filter arrays with three slots instead of six return -100.
            Assert.Equal(-100, mgr.SearchComponentsNumber(new int[] { 1, 0, 0 }, new string[] { "Pipe user", "", "" }));
        }
    }
}
