/*
 * Declares the COM-callable contract of the piping library database manager. It covers opening a
 * database file, building tables from an XML schema, row and column edits, DataSet round trips,
 * transactions, component searches, route spec storage and component type lookups. The example
 * selects the source file before any other call. Most members return an int status; in the callers
 * shown, 0 or 1 means success and -1 failure, depending on the member. Table-level string arrays
 * are marshalled as C-style arrays (LPArray), while search and route members use SAFEARRAY, BSTR
 * and double parameters as COM automation clients expect.
 */
using System.Data;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml;

namespace SQLiteManager
{
    /// <summary>
    /// The COM interface through which the CAD add-in calls c_PipingLibSQLiteMgr.
    /// </summary>
    public interface IPipingLibSQLiteMgr
    {
        int SetDataBaseSource(string strDBSource);
        int GetDataBaseAllTableNames([MarshalAs(UnmanagedType.LPArray)] out string[] arrTableName);
        bool IsTableExistInDataBase(string strTableName);
        /// <summary>
        /// Builds the database in strDBPath from the schema's Table elements with their Field,
        /// PrimaryKey and Index children. XML comments between tables are accepted, and a null
        /// document returns -1.
        /// </summary>
        int CreateDataBaseFromXmlFile(XmlDocument xmlDoc, string strDBPath);
        int CreateRoutePropertiesTables(XmlDocument xmlDoc, string strDBPath);
        /// <summary>
        /// Creates only the schema tables the open database lacks, so rows in existing tables stay.
        /// It returns 0 on success and -1 when SQLite refuses a definition, for example
        /// AUTOINCREMENT on a TEXT key.
        /// </summary>
        int CreateUnExistDataBaseTable(XmlDocument xmlDoc);
        int CreateTable(string strTableName, [MarshalAs(UnmanagedType.LPArray)] string[] ColumnNames);
        int DropTable(string strTableName);
        int InsertColumns(string strTableName, [MarshalAs(UnmanagedType.LPArray)] string[] newColumnNames);
        int DeleteColumns(string strTableName, [MarshalAs(UnmanagedType.LPArray)] string[] delColumnNames);
        /// <summary>
        /// Values pair with column names by position. The callers shown get 1 back after inserting
        /// one row.
        /// </summary>
        int InsertOneRowData(string strTableName, [MarshalAs(UnmanagedType.LPArray)] string[] arrColumnName, [MarshalAs(UnmanagedType.LPArray)] string[] arrRowValue);
        int UpdateOneRowData(string strTableName, [MarshalAs(UnmanagedType.LPArray)] string[] arrConditionColumn, [MarshalAs(UnmanagedType.LPArray)] string[] arrConditionValue,
            [MarshalAs(UnmanagedType.LPArray)]string[] arrColumnName, [MarshalAs(UnmanagedType.LPArray)] string[] arrRowValue);
        int DeleteRowsData(string strTableName, [MarshalAs(UnmanagedType.LPArray)] string[] arrConditionColumn, [MarshalAs(UnmanagedType.LPArray)] string[] arrConditionValue);
        int GetTableRowsAndColumnsCount(out int iRowCount, out int iColumnCount, string strSQL);
        int GetTableOneRowData(int iRowIndex, int iColumnCount, [MarshalAs(UnmanagedType.LPArray)] out string[] columns);
        DataTable GetLeftJoinDataTable(string strTableName1, string strTableName2, [MarshalAs(UnmanagedType.LPArray)] string[] arrTable1Field, [MarshalAs(UnmanagedType.LPArray)] string[] arrTable2Fild);
        DataTable GetTableData(string strTableName);
        DataTable GetTableData(string strTableName, [MarshalAs(UnmanagedType.LPArray)] string[] arrConditionColumn, [MarshalAs(UnmanagedType.LPArray)] string[] arrConditionValue);
        /// <summary>
        /// Writes a filled DataSet's added, changed and deleted rows back for each named table in a
        /// single call.
        /// </summary>
        int UpdateDataSet(DataSet dsSrcData, [MarshalAs(UnmanagedType.LPArray)] string[] arrTableName);
        /// <summary>
        /// Writes back only the listed columns of one table; the callers include ID in the list,
        /// and an unknown column name gives -1.
        /// </summary>
        int UpdateDataSet(DataSet dsSrcData, string strTableName, string[] arrColumn);
        int FillDataSet(ref DataSet dsSrcData, [MarshalAs(UnmanagedType.LPArray)] string[] arrTableName);
        /// <summary>
        /// Starts an in-memory table with these columns. InsertDataTableOneRowToDataSet then places
        /// values at iRowIndex, and CommitToDB writes the table to the database table of the same
        /// name. Inserting into a table that was never added gives -1.
        /// </summary>
        int AddDataTableToDataSet(string strTableName, [MarshalAs(UnmanagedType.LPArray)] string[] arrColumnName);
        int InsertDataTableOneRowToDataSet(string strTableName, int iRowIndex, [MarshalAs(UnmanagedType.LPArray)] string[] arrRowValue);
        int CommitToDB(string strTableName);
        /// <summary>
        /// Counts the components that pass every enabled filter: a nonzero arrFilter entry enables
        /// the filter whose value is the string at the same index. The type value is a user name
        /// stored in Component_Type, such as "Pipe user".
        /// </summary>
        int SearchComponentsNumber([MarshalAs(UnmanagedType.SafeArray)] int[] arrFilter, [MarshalAs(UnmanagedType.SafeArray)]string[] arrStrFilter);
        int SearchComponentsPath([MarshalAs(UnmanagedType.SafeArray)] int[] arrFilter, [MarshalAs(UnmanagedType.SafeArray)] string[] arrStrFilter, [MarshalAs(UnmanagedType.SafeArray)] out string[] arrCompName, [MarshalAs(UnmanagedType.SafeArray)] out string[] arrCompPath);
        int SearchConfigListFromCompName([MarshalAs(UnmanagedType.SafeArray)] int[] arrFilter, [MarshalAs(UnmanagedType.SafeArray)] string[] arrStrFilter, [MarshalAs(UnmanagedType.SafeArray)] out string[] arrConfigName);
        /// <summary>
        /// Lists spec names whose size range contains size after scaling, so 0.1 fell within 50–200
        /// and 0.03 within 0–80. Size 0 listed both specs in the callers shown.
        /// </summary>
        int GetAllRouteElbowTemplates([MarshalAs(UnmanagedType.R8)] double size, [MarshalAs(UnmanagedType.SafeArray)] out string[] arrSpecName);
        /// <summary>
        /// Returns parallel arrays with one entry per elbow of the spec, the default elbow before
        /// custom ones. A bend radius stays empty when no elbow configuration has that angle, and
        /// the coupling arrays held a single entry for a spec with three elbows.
        /// </summary>
        int GetRouteElbowTemplateData([MarshalAs(UnmanagedType.BStr)] string SpecName, [MarshalAs(UnmanagedType.BStr)] string size,
            [MarshalAs(UnmanagedType.SafeArray)] out string[] arrElbowPath, [MarshalAs(UnmanagedType.SafeArray)] out string[] arrElbowSchedule,
            [MarshalAs(UnmanagedType.SafeArray)] out string[] arrBendAngle, [MarshalAs(UnmanagedType.SafeArray)] out string[] arrElbowBendRadius,
            [MarshalAs(UnmanagedType.SafeArray)] out string[] arrPipePath, [MarshalAs(UnmanagedType.SafeArray)] out string[] arrPipeSchedule,
            [MarshalAs(UnmanagedType.SafeArray)] out string[] arrCouplingPath, [MarshalAs(UnmanagedType.SafeArray)] out string[] arrCouplingClass,
            [MarshalAs(UnmanagedType.SafeArray)] out string[] arrWeldGap, [MarshalAs(UnmanagedType.SafeArray)] out string[] arrStandardLength,
            [MarshalAs(UnmanagedType.SafeArray)] out string[] arrUseCoupling, [MarshalAs(UnmanagedType.SafeArray)] out int[] arrUseElbowOption,
            [MarshalAs(UnmanagedType.SafeArray)] out int[] arrFormBendOption, [MarshalAs(UnmanagedType.SafeArray)] out string[] arrSizeMin,
            [MarshalAs(UnmanagedType.SafeArray)] out string[] arrSizeMax, [MarshalAs(UnmanagedType.SafeArray)] out string[] arrUseSizeRange);
        /// <summary>
        /// Returns 0 and the configuration name on a match, otherwise -1 with an empty configName.
        /// The WithoutSch variants matched "40" and "SCH40" against a stored "SCH 40".
        /// </summary>
        int GetRouteElbowConfigName([MarshalAs(UnmanagedType.BStr)] string schedule, [MarshalAs(UnmanagedType.R8)]double size,
            [MarshalAs(UnmanagedType.R8)]double BendAngle, [MarshalAs(UnmanagedType.BStr)]string elbowPath, [MarshalAs(UnmanagedType.BStr)] out string configName);
        int GetRouteElbowConfigNameWithoutSch([MarshalAs(UnmanagedType.BStr)] string schedule, [MarshalAs(UnmanagedType.R8)]double size,
            [MarshalAs(UnmanagedType.R8)]double BendAngle, [MarshalAs(UnmanagedType.BStr)]string elbowPath, [MarshalAs(UnmanagedType.BStr)] out string configName);
        int GetRoutePipeConfigName([MarshalAs(UnmanagedType.BStr)] string schedule, [MarshalAs(UnmanagedType.R8)]double size,
            [MarshalAs(UnmanagedType.BStr)]string PipePath,[MarshalAs(UnmanagedType.BStr)] out string configName);
        int GetRoutePipeConfigNameWithoutSch([MarshalAs(UnmanagedType.BStr)] string schedule, [MarshalAs(UnmanagedType.R8)]double size,
            [MarshalAs(UnmanagedType.BStr)]string PipePath, [MarshalAs(UnmanagedType.BStr)] out string configName);
        int GetRouteSpecPipeData([MarshalAs(UnmanagedType.BStr)] string specName,[MarshalAs(UnmanagedType.BStr)] out string pipePath,
            [MarshalAs(UnmanagedType.BStr)] out string schedule, [MarshalAs(UnmanagedType.BStr)] out string couplingPath, [MarshalAs(UnmanagedType.BStr)] out string couplingClass,
            [MarshalAs(UnmanagedType.BStr)] out string useWeldGap, [MarshalAs(UnmanagedType.BStr)] out string standardLength, [MarshalAs(UnmanagedType.Bool)] out bool useCoupling, [MarshalAs(UnmanagedType.Bool)] out bool useSizeRange,
            [MarshalAs(UnmanagedType.BStr)] out string sizeMin, [MarshalAs(UnmanagedType.BStr)] out string sizeMax);
        int GetRouteSpecElbowData([MarshalAs(UnmanagedType.BStr)] string specName,
            [MarshalAs(UnmanagedType.SafeArray)] out string[] elbowPath,[MarshalAs(UnmanagedType.SafeArray)]  out string[] schedule, [MarshalAs(UnmanagedType.SafeArray)] out string[] bendAngle,
            [MarshalAs(UnmanagedType.SafeArray)] out int[] useElbowOption, [MarshalAs(UnmanagedType.SafeArray)] out int[] formBendOption);
        /// <summary>
        /// Unlike the other lookups it returns 1 on a match, and a couplingPath of "coupling" found
        /// the component stored at "/lib/coupling".
        /// </summary>
        int GetCouplingConfigFromRouteSpec([MarshalAs(UnmanagedType.BStr)] string couplingPath, [MarshalAs(UnmanagedType.BStr)] string couplingClass,
            [MarshalAs(UnmanagedType.R8)] double couplingSize,[MarshalAs(UnmanagedType.BStr)] out string couplingConfig);
        /// <summary>
        /// Returns 1 when the spec is added; an empty weldGap is read back as "0".
        /// </summary>
        int AddNewRouteProperty([MarshalAs(UnmanagedType.BStr)] string specName, [MarshalAs(UnmanagedType.BStr)] string pipePath,
            [MarshalAs(UnmanagedType.BStr)] string pipeSchedule, [MarshalAs(UnmanagedType.BStr)] string couplingName,
            [MarshalAs(UnmanagedType.BStr)] string couplingClass, [MarshalAs(UnmanagedType.BStr)] string weldGap, [MarshalAs(UnmanagedType.BStr)] string stdLength,
            [MarshalAs(UnmanagedType.Bool)] bool useSizeRange, [MarshalAs(UnmanagedType.BStr)] string sizeMin, [MarshalAs(UnmanagedType.BStr)] string sizeMax,
            [MarshalAs(UnmanagedType.Bool)] bool useCoupling, [MarshalAs(UnmanagedType.I4)] int useElbowOption, [MarshalAs(UnmanagedType.BStr)] string defaultElbowName,
            [MarshalAs(UnmanagedType.BStr)] string bendAngle, [MarshalAs(UnmanagedType.I4)] int formBendOption, [MarshalAs(UnmanagedType.BStr)] string elbowSchedule);
        int AddNewCustomElbow([MarshalAs(UnmanagedType.BStr)] string specName, [MarshalAs(UnmanagedType.BStr)] string customElbowName,
            [MarshalAs(UnmanagedType.BStr)] string customElbowSchedule, [MarshalAs(UnmanagedType.BStr)] string customBendAngle,
            [MarshalAs(UnmanagedType.I4)] int useCustomElbowOption, [MarshalAs(UnmanagedType.I4)] int formBendOption);
        int DeleteRouteProperty([MarshalAs(UnmanagedType.BStr)] string specName);
        /// <summary>
        /// StartCommit opens a transaction that DataRollBack discards and EndCommit keeps; searches
        /// and DataSet updates made in between run inside it.
        /// </summary>
        int StartCommit();
        int DataRollBack();
        int EndCommit();
        int ClearAllTablesData([MarshalAs(UnmanagedType.LPArray)] string[] arrTableName);
        /// <summary>
        /// A type's number comes from its value attribute, and subtypes are numbered in document
        /// order across all types. User names are read from static string properties, named by
        /// ResStrId, on the first type in ResLib.
        /// </summary>
        int FillComponentTypeTable(XmlDocument xmlDoc,Assembly ResLib);
        int GetStringComponentUserType(int iCompType,[MarshalAs(UnmanagedType.BStr)] out string strCompType);
        int GetStringCompTypeFittingDescription(int iCompType,[MarshalAs(UnmanagedType.BStr)] out string strTypeFitDesp);
        int GetStringCompSubTypeFittingDescription(int iCompType, int iCompSubType, [MarshalAs(UnmanagedType.BStr)] out string strSubTypeFitDesp);
        int GetStringComponentUserSubType(int iCompType, int iCompSubType, [MarshalAs(UnmanagedType.BStr)] out string strCompSubType);
        /// <summary>
        /// Fitting descriptions are the XML Name attributes, while user names are the resource
        /// strings. Name lookups return 0 when nothing matches.
        /// </summary>
        int GetEnumTypeAndSubTypeFromFitDesp(string strTypeFitDesp, string strSubTypeFitDesp, out int iType, out int iSubType);
        int GetEnumComponentTypeFromUserName( [MarshalAs(UnmanagedType.BStr)] string strUserType);
        int GetEnumCompSubTypeFromUserName(int iCompType, string strSubTypeUserName);
        DataTable GetComponentTypeTable();
        DataTable GetComponentsTable();
        DataTable GetComponentSubTypeTable();
        DataTable GetCompSubTypeTableForDataGrid();
        /// <summary>
        /// Returns false and drops both the type and subtype tables when the subtype table has no
        /// rows.
        /// </summary>
        bool IsComponentTypeTableExist(string strDBPath);
        DataTable GetUserAddedCompSubType();
        DataTable GetConfigDataTableMergedCompDataTable(string strTabbleName);
    }
}
