/*
 * Checks route spec storage and lookups: specs and custom elbows are added, read back and deleted,
 * and elbow templates are chosen by size. Configuration names are found by schedule, size, angle
 * and component path. AddSpec stores the same pipe, coupling and default elbow settings each time
 * and varies only the spec name and size range. The configuration lookups run under a culture that
 * writes a decimal comma.
 */
using System.Globalization;
using Xunit;

namespace SQLiteManager.Tests
{
    public class RouteTests
    {
        private static readonly string[] s_arrCompColumn = new string[] { "ComponentName", "Path" };

        private static void AddSpec(IPipingLibSQLiteMgr mgr, string strSpecName, string strSizeMin, string strSizeMax)
        {
            // The weld gap is left empty, use coupling and use size range are on, the elbow option
            // is 1, and the default elbow is /lib/elbow at 90 degrees with form bend option 0.
            Assert.Equal(1, mgr.AddNewRouteProperty(strSpecName, "/lib/pipe", "SCH 40", "/lib/coupling", "CL1", "", "6000",
                true, strSizeMin, strSizeMax, true, 1, "/lib/elbow", "90", 0, "SCH 40"));
        }

        [Fact]
        public void J10_RouteSpecsAreAddedReadAndDeleted()
        {
            IPipingLibSQLiteMgr mgr = TestLibrary.Create();
            AddSpec(mgr, "Spec1", "50", "200");
            Assert.Equal(1, mgr.AddNewCustomElbow("Spec1", "/lib/elbow45", "SCH 40", "45", 0, 1));

            string strPipePath, strSch, strCouplingPath, strCouplingClass, strWeldGap, strStdLength, strSizeMin, strSizeMax;
            bool bUseCoupling, bUseSizeRange;
            Assert.Equal(1, mgr.GetRouteSpecPipeData("Spec1", out strPipePath, out strSch, out strCouplingPath, out strCouplingClass,
                out strWeldGap, out strStdLength, out bUseCoupling, out bUseSizeRange, out strSizeMin, out strSizeMax));
            Assert.Equal("/lib/pipe", strPipePath);
            // The empty weld gap given to AddSpec is read back as "0".
            Assert.Equal("0", strWeldGap);
            Assert.True(bUseCoupling);
            Assert.True(bUseSizeRange);
            Assert.Equal("200", strSizeMax);

            string[] arrElbowPath, arrElbowSch, arrBendAngle;
            int[] arrUseElbowOption, arrFormBendOption;
            Assert.Equal(1, mgr.GetRouteSpecElbowData("Spec1", out arrElbowPath, out arrElbowSch, out arrBendAngle, out arrUseElbowOption, out arrFormBendOption));
            Assert.Equal(new string[] { "/lib/elbow", "/lib/elbow45" }, arrElbowPath);
            // The default elbow comes first with form bend option 0, then the custom 45 degree
            // elbow with 1.
            Assert.Equal(new int[] { 0, 1 }, arrFormBendOption);

            Assert.Equal(1, mgr.DeleteRouteProperty("Spec1"));
            Assert.Equal(-1, mgr.GetRouteSpecPipeData("Spec1", out strPipePath, out strSch, out strCouplingPath, out strCouplingClass,
                out strWeldGap, out strStdLength, out bUseCoupling, out bUseSizeRange, out strSizeMin, out strSizeMax));
            Assert.Equal(-1, mgr.GetRouteSpecElbowData("Spec1", out arrElbowPath, out arrElbowSch, out arrBendAngle, out arrUseElbowOption, out arrFormBendOption));
            // A spec that no longer exists gives -1 and an empty path array rather than null.
            Assert.Empty(arrElbowPath);
        }

        [Fact]
        public void J10_ElbowTemplatesBySizeAndBendRadius()
        {
            IPipingLibSQLiteMgr mgr = TestLibrary.Create();
            AddSpec(mgr, "Spec1", "50", "200");
            // Open covers 0 to 80 and Spec1 covers 50 to 200, so a size can select either one
            // alone.
            AddSpec(mgr, "Open", "0", "80");
            mgr.AddNewCustomElbow("Spec1", "/lib/elbow", "SCH40", "90", 0, 0);
            mgr.AddNewCustomElbow("Spec1", "/lib/elbow", "SCH 40", "45", 0, 0);
            // This is the only elbow configuration: schedule "40", size "2", angle 90 and bend
            // radius 3.
            mgr.InsertOneRowData("Configurations_Elbow", new string[] { "ComponentID", "ComponentSchedule", "Size1", "BendAngle", "BendRadius" },
                new string[] { "1", "40", "2", "90", "3" });

            string[] arrSpecName;
            // After scaling, 0.1 falls in Spec1's range but not in Open's, and 0.03 does the
            // reverse. A size of 0 applies no range and lists both specs in the order they were
            // added.
            Assert.Equal(0, mgr.GetAllRouteElbowTemplates(0.1, out arrSpecName));
            Assert.Equal(new string[] { "Spec1" }, arrSpecName);
            mgr.GetAllRouteElbowTemplates(0.03, out arrSpecName);
            Assert.Equal(new string[] { "Open" }, arrSpecName);
            mgr.GetAllRouteElbowTemplates(0, out arrSpecName);
            Assert.Equal(new string[] { "Spec1", "Open" }, arrSpecName);

            string[] arrElbowPath, arrElbowSch, arrBendAngle, arrBendRadius, arrPipePath, arrPipeSch, arrCouplingPath, arrCouplingClass;
            string[] arrWeldGap, arrStdLength, arrUseCoupling, arrSizeMin, arrSizeMax, arrUseSizeRange;
            int[] arrUseElbowOption, arrFormBendOption;
            Assert.Equal(0, mgr.GetRouteElbowTemplateData("Spec1", "2", out arrElbowPath, out arrElbowSch, out arrBendAngle, out arrBendRadius,
                out arrPipePath, out arrPipeSch, out arrCouplingPath, out arrCouplingClass, out arrWeldGap, out arrStdLength,
                out arrUseCoupling, out arrUseElbowOption, out arrFormBendOption, out arrSizeMin, out arrSizeMax, out arrUseSizeRange));
            // There are three elbows in order: the default at 90, the custom SCH40 at 90 and the
            // custom SCH 40 at 45. Both 90 degree entries find radius 3 even though the
            // configuration's schedule is just "40".
            Assert.Equal(new string[] { "SCH 40", "SCH40", "SCH 40" }, arrElbowSch);
            // no elbow configuration has the 45 degree angle
            Assert.Equal(new string[] { "3", "3", "" }, arrBendRadius);
            // The coupling array holds one entry although the spec has three elbows.
            Assert.Equal(new string[] { "/lib/coupling" }, arrCouplingPath);
        }

        [Fact]
        public void J11_RouteConfigurationLookups()
        {
            IPipingLibSQLiteMgr mgr = TestLibrary.Create();
            mgr.InsertOneRowData("Components", s_arrCompColumn, new string[] { "Elbow", "/lib/elbow" });
            mgr.InsertOneRowData("Components", s_arrCompColumn, new string[] { "Pipe", "/lib/pipe" });
            mgr.InsertOneRowData("Components", s_arrCompColumn, new string[] { "Coupling", "/lib/coupling" });
            mgr.InsertOneRowData("Configurations_Elbow", new string[] { "ComponentID", "ConfigName", "ComponentSchedule", "Size1", "BendAngle" },
                new string[] { "1", "E2-22", "SCH 40", "2.5", "22.5" });
            mgr.InsertOneRowData("Configurations_Pipe", new string[] { "ComponentID", "ConfigName", "ComponentSchedule", "NominalDiameter" },
                new string[] { "2", "P2 SCH40", "SCH 40", "2.5" });
            mgr.InsertOneRowData("Configurations_Fitting", new string[] { "ComponentID", "ConfigName", "ComponentClass", "Size1" },
                new string[] { "3", "C2", "CL1", "2.5" });

            // fractional sizes and angles, under a culture that writes a decimal comma
            CultureInfo cultureOld = CultureInfo.CurrentCulture;
            // Under de-DE, 2.5 and 22.5 format as 2,5 and 22,5, so these lookups pass only if the
            // doubles are matched without the current culture's formatting.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                string strConfig;
                Assert.Equal(0, mgr.GetRouteElbowConfigName("SCH 40", 2.5, 22.5, "/lib/elbow", out strConfig));
                Assert.Equal("E2-22", strConfig);
                // Without the schedule prefix, "40" still matches the stored "SCH 40".
                Assert.Equal(0, mgr.GetRouteElbowConfigNameWithoutSch("40", 2.5, 22.5, "/lib/elbow", out strConfig));
                Assert.Equal("E2-22", strConfig);
                Assert.Equal(0, mgr.GetRoutePipeConfigName("SCH 40", 2.5, "/lib/pipe", out strConfig));
                Assert.Equal("P2 SCH40", strConfig);
                // The pipe variant accepts "SCH40" for the stored "SCH 40".
                Assert.Equal(0, mgr.GetRoutePipeConfigNameWithoutSch("SCH40", 2.5, "/lib/pipe", out strConfig));
                Assert.Equal("P2 SCH40", strConfig);
                // Only the word coupling is given, yet the lookup finds the component at
                // /lib/coupling; it signals success with 1, not 0.
                Assert.Equal(1, mgr.GetCouplingConfigFromRouteSpec("coupling", "CL1", 2.5, out strConfig));
                Assert.Equal("C2", strConfig);

                // Each miss returns -1 and leaves the out string empty: there is no 45 degree
                // elbow, no SCH 80 pipe and no CL2 coupling.
                Assert.Equal(-1, mgr.GetRouteElbowConfigName("SCH 40", 2.5, 45, "/lib/elbow", out strConfig));
                Assert.Equal("", strConfig);
                Assert.Equal(-1, mgr.GetRoutePipeConfigName("SCH 80", 2.5, "/lib/pipe", out strConfig));
                Assert.Equal("", strConfig);
                Assert.Equal(-1, mgr.GetCouplingConfigFromRouteSpec("coupling", "CL2", 2.5, out strConfig));
                Assert.Equal("", strConfig);
            }
            finally
            {
                // Restoring the culture in finally stops a failed assertion from leaving de-DE set
                // for later tests on this thread.
                CultureInfo.CurrentCulture = cultureOld;
            }
        }
    }
}
