using System;
using System.IO;
using System.Xml;
using Xunit;

// SQLiteHelper keeps one static database path, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SQLiteManager.Tests
{
    /// <summary>
    /// Plays the add-in: each call builds a new library database from the shipped rd.xml in a
    /// new folder (a pooled connection keeps a deleted file open, so no path is used twice).
    /// </summary>
    internal static class TestLibrary
    {
        public static XmlDocument LoadSchema()
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(Path.Combine(AppContext.BaseDirectory, "rd.xml"));
            return xmlDoc;
        }

        public static IPipingLibSQLiteMgr Create(out string strDir)
        {
            strDir = Path.Combine(Path.GetTempPath(), "PipingLibTest_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(strDir);
            IPipingLibSQLiteMgr mgr = new c_PipingLibSQLiteMgr();
            Assert.Equal(0, mgr.SetDataBaseSource(strDir + "PipingLib.db"));
            Assert.Equal(0, mgr.CreateDataBaseFromXmlFile(LoadSchema(), strDir));
            return mgr;
        }

        public static IPipingLibSQLiteMgr Create()
        {
            string strDir;
            return Create(out strDir);
        }
    }
}
