/*
 * Builds a new piping library database in a unique temporary folder from the rd.xml schema beside
 * the executable. It then inserts two components with one configuration each, searches them by
 * diameter, and counts components of an unknown type, printing each status code. The exit code is
 * 0 only when the diameter search returns both components.
 */
using System;
using System.IO;
using System.Xml;
using SQLiteManager;

// Plays the CAD add-in: builds a library database from rd.xml, adds two components and
// finds them by diameter.
class Program
{
    static int Main()
    {
        // The trailing separator matters because the database file name is appended to strDir by
        // plain concatenation, and the same folder string is passed to CreateDataBaseFromXmlFile.
        string strDir = Path.Combine(Path.GetTempPath(), "PipingLibExample_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        Directory.CreateDirectory(strDir);

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(Path.Combine(AppContext.BaseDirectory, "rd.xml"));

        IPipingLibSQLiteMgr mgr = new c_PipingLibSQLiteMgr();
        mgr.SetDataBaseSource(strDir + "PipingLib.db");
        int iRet = mgr.CreateDataBaseFromXmlFile(xmlDoc, strDir);
        Console.WriteLine("CreateDataBaseFromXmlFile: " + iRet);

        string[] arrCompColumn = new string[] { "ComponentName", "Path", "ComponentType" };
        string[] arrConfigColumn = new string[] { "ComponentID", "ConfigName", "ComponentSchedule", "Size1" };
        mgr.InsertOneRowData("Components", arrCompColumn, new string[] { "Pipe 2in", @"C:\Lib\Pipe.sldprt", "Pipe" });
        mgr.InsertOneRowData("Configurations_Pipe", arrConfigColumn, new string[] { "1", "2in SCH40", "40", "2" });
        mgr.InsertOneRowData("Components", arrCompColumn, new string[] { "Tube 2in", @"C:\Lib\Tube.sldprt", "Tube" });
        mgr.InsertOneRowData("Configurations_Tube", arrConfigColumn, new string[] { "2", "2in", "", "2" });

        // filters: type, subtype, diameter, schedule, discipline, subdiscipline
        int[] arrFilter = new int[] { 0, 0, 1, 0, 0, 0 };
        // Each int entry switches the filter at the same index on (1) or off (0), and the string
        // at that index holds its value. Here only diameter is set, to "2", the value both
        // configuration rows above store in Size1.
        string[] arrStrFilter = new string[] { "", "", "2", "", "", "" };
        string[] arrCompName;
        string[] arrCompPath;
        iRet = mgr.SearchComponentsPath(arrFilter, arrStrFilter, out arrCompName, out arrCompPath);
        Console.WriteLine("SearchComponentsPath: " + iRet);
        for (int i = 0; i < arrCompName.Length; i++)
        {
            Console.WriteLine("  " + arrCompName[i] + "  " + arrCompPath[i]);
        }

        // A harmless mistake: a component type that the library does not know.
        arrFilter = new int[] { 1, 0, 0, 0, 0, 0 };
        arrStrFilter = new string[] { "NoSuchType", "", "", "", "", "" };
        Console.WriteLine("SearchComponentsNumber with an unknown type: " + mgr.SearchComponentsNumber(arrFilter, arrStrFilter));
        return arrCompName.Length == 2 ? 0 : 1;
    }
}
