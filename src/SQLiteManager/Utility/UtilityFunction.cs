/*
 * Searches and edits a SQLite component catalogue through SQLiteHelper, using only static methods
 * and no shared state. The filter searches take a flag array and a value array with matching
 * positions, and a flag of exactly 1 turns on the value at the same index. When a component type
 * is given, its user name is resolved through Component_Type to one configuration table, and that
 * table is joined to Components. When no type is given but a diameter or schedule is, one query
 * runs per table from GetAllConfigTableName, and the results are added up or concatenated.
 * MakeSqlStringWithDiameter appends the size condition, the Get...List helpers flatten "myTable"
 * results column by column, and the route spec methods read, insert and delete RouteSpec_SpecData
 * and RouteSpec_ElbowData rows by SpecName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLiteManager.ComDB;
using System.Data;
using System.IO;
using System.Xml.XPath;
using System.Globalization;




namespace SQLiteManager.Utility
{
    /// <summary>
    /// Holds no fields and every method is static, so nothing carries over between calls; every
    /// query is sent through SQLiteHelper's static methods.
    /// </summary>
    public class UtilityFunction
    {
        /// <summary>
        /// Returns true only when some sqlite_master row of type 'table' has a name equal to
        /// strTableName under ordinal, case-sensitive comparison, so "components" does not find a
        /// table stored as "Components". A null DataSet, a missing result table or any exception in
        /// the query or the loop all give false, so a false result covers both "absent" and "query
        /// failed".
        /// </summary>
        public static bool IsTableExistInDataBase(string strTableName)
        {
            bool blnRetValue = false;

            try
            {
                // The ORDER BY does not change the result, because the loop below stops at the
                // first equal name.
                string strSql = "SELECT name FROM sqlite_master WHERE type='table' ORDER BY name;";

                // The second argument names the DataTable inside the returned DataSet, which is
                // why the table is looked up below as ds.Tables["sqlite_master"].
                DataSet ds = SQLiteHelper.ExecuteDataset(strSql, "sqlite_master");
                if (ds == null)
                {
                    return false;
                }

                DataTable dt = ds.Tables["sqlite_master"];
                if (dt == null)
                {
                    return false;
                }


                int nRowCount = dt.Rows.Count;
                for (int i = 0; i < nRowCount; i++)
                {

                    // A NULL name would become "" through ToString on DBNull and so never equal a
                    // real table name.
                    string strValue = dt.Rows[i]["name"].ToString();

                    if (strValue.Equals(strTableName))
                    {
                        blnRetValue = true;
                        break;
                    }

                }

            }
            catch
            {
            }
            

            return blnRetValue;
        }

        /// <summary>
        /// This returns 0 when the table was dropped, or -1 when the DROP failed, such as when
        /// the table does not exist.
        /// </summary>
        public static int DropTable(string strTableName)
        {
            int nRetValue = 0;

            try
            {
                // QuoteSqlIdentifier wraps the name in double quotes and doubles any inner double
                // quote, so a name such as my"tab becomes "my""tab", and spaces or keywords in the
                // name stay part of the identifier.
                string strSql = "DROP TABLE " + QuoteSqlIdentifier(strTableName) + ";";

                // For a DROP the count ExecuteNonQuery gives is not a row count, so only its
                // failure code -1 is passed on.
                nRetValue = SQLiteHelper.ExecuteNonQuery(strSql) == -1 ? -1 : 0;

            }
            catch
            {
                // An exception from SQLiteHelper gives the same -1 as a failed DROP, so callers
                // see a single failure value.
                nRetValue = -1;
            }

            return nRetValue;
        }

        /// <summary>
        /// Length units used by ConvertTo and ConvertToMeter; the values run 0 to 3 in declaration
        /// order, and every conversion passes through meters.
        /// </summary>
        public enum e_UnitType
        {
            e_Inch = 0,
            e_Millimeter,
            e_Centimeter,
            e_Meter,
        }

        /// <summary>
        /// Counts components matching up to six filters, indexed 0 type, 1 subtype, 2 diameter, 3
        /// schedule, 4 route type, 5 route subtype. arrFilter is read at all six indices, so it
        /// needs six entries, and arrStrFilter needs a non-null entry at each flagged index because
        /// that entry is trimmed. Returns -1 when the type resolves to no configuration table, 0
        /// when there is no type, diameter or schedule, and otherwise the count.
        /// </summary>
        public static int SearchComponentNumber(int[] arrFilter, string[] arrStrFilter)
        {
            // Stays 0 when no query runs and when a scalar result can't be converted.
            int nRetValue = 0;

            string strCompType = null;
            // Only a flag of exactly 1 enables a filter; 0, 2 or any other value leaves it off.
            // Values are trimmed, so " SCH 40 " is matched as "SCH 40".
            if (arrFilter[0] == 1)
            {
                strCompType = arrStrFilter[0].Trim();
            }

            string strCompSubType = null;
            if (arrFilter[1] == 1)
            {
                strCompSubType = arrStrFilter[1].Trim();
            }

            string strDiameter = null;
            if (arrFilter[2] == 1)
            {
                strDiameter = arrStrFilter[2].Trim();
            }

            string strSch = null;
            if (arrFilter[3] == 1)
            {
                strSch = arrStrFilter[3].Trim();
            }

            string strDecipline = null;
            if (arrFilter[4] == 1)
            {
                strDecipline = arrStrFilter[4].Trim();
            }

            string strSubDecipline = null;
            if (arrFilter[5] == 1)
            {
                strSubDecipline = arrStrFilter[5].Trim();
            }
           


            if (strCompType != null)
            {
                // Two lookups: user type name to Type number through Component_Type, then Type
                // number to table name. An unmatched name or number ends as "", which returns -1
                // here.
                string strConfigTable = GetConfigDataBaseTableNameByCompType(strCompType);
                if (strConfigTable.Equals(""))
                {
                    return -1;
                }


                // The left join keeps components that have no configuration row, but any condition
                // on strConfigTable columns added below drops those rows again, because their
                // columns are NULL. count(distinct Components.ID) counts a component once even
                // when several of its configuration rows match, so a pipe with configurations for
                // sizes 2 and 4 counts 1 under a schedule-only filter.
                string strSql = "select count(distinct Components.ID) from Components left join " + strConfigTable + " ON Components.ID ="+ strConfigTable+".ComponentID where Components.ID > 0";

              

                if (strCompType != null)
                {
        
                    // Type and subtype compare whole strings; escaping turns a quote inside the
                    // value into two quotes, so the SQL literal stays closed.
                    strSql = strSql + " and Components.ComponentType = '" + EscapeSqlValue(strCompType) + "'";
                }

                if (strCompSubType != null)
                {

                    strSql = strSql + " and Components.ComponentSubType = '" + EscapeSqlValue(strCompSubType) + "'";
                }

                if (strDiameter != null)
                {
                    // strSql is passed by ref: the helper appends an " and ..." clause chosen by
                    // strConfigTable, and leaves strSql unchanged for a table its switch doesn't
                    // list.
                    MakeSqlStringWithDiameter(ref strSql, strConfigTable, strDiameter);
                }


                if (strSch != null)
                {

                    // The schedule is a substring match, so a filter of "40" matches any
                    // ComponentSchedule that contains "40", such as "SCH 40".
                    strSql = strSql + " and "+ strConfigTable+ ".ComponentSchedule like '%" + EscapeSqlValue(strSch) + "%'";
                }

                if (strDecipline != null)
                {

                    strSql = strSql + " and Components.RouteType = '" + EscapeSqlValue(strDecipline) + "'";
                }
                if (strSubDecipline != null)
                {

                    strSql = strSql + " and Components.RouteSubType = '" + EscapeSqlValue(strSubDecipline) + "'";
                }

                strSql = strSql + ";";


                // A null result, or one that Convert.ToInt32 rejects, leaves nRetValue at 0; the
                // inner catch only swallows conversion errors.
                object objRet = SQLiteHelper.ExecuteScalar(strSql);
                if (objRet != null)
                {
                    try
                    {
                        nRetValue = Convert.ToInt32(objRet);
                        
                    }
                    catch
                    {
                          
                    }
                }

                

            }
            else
            {
                // Without a type, only diameter and schedule are applied, and subtype and route
                // filters set in the arrays have no effect here. With neither diameter nor
                // schedule, no query runs and 0 is returned.
                if (strDiameter != null || strSch != null)
                {
                    List<string> arrConfigTables = GetAllConfigTableName();
                    for (int i = 0; i < arrConfigTables.Count; i++)
                    {
                        string strConfigTable = arrConfigTables[i];

                        // Each table is counted on its own distinct ComponentID values, and the
                        // per-table counts are added across the 15 tables. "ID > 0" gives the
                        // statement the WHERE clause that the appended " and ..." conditions
                        // extend.
                        string strSql = "select Count(distinct("+strConfigTable+".ComponentID)) from " + strConfigTable + " where " + strConfigTable + ".ID > 0";

                        if (strDiameter != null)
                        {
                            MakeSqlStringWithDiameter(ref strSql, strConfigTable, strDiameter);
                        }
                        if (strSch != null)
                        {

                            strSql = strSql + " and " + strConfigTable + ".ComponentSchedule like '%" + EscapeSqlValue(strSch) + "%'";
                        }

                       

                        strSql = strSql + ";";

                        object objRet = SQLiteHelper.ExecuteScalar(strSql);
                        if (objRet != null)
                        {
                            try
                            {
                                // For example, 3 matching pipe components plus 2 matching elbow
                                // components give 5.
                                nRetValue = nRetValue + Convert.ToInt32(objRet);

                            }
                            catch
                            {

                            }
                        }



                    }
                }
            }

            return nRetValue;
        }

        /// <summary>
        /// Lists the names and paths of components matching the same six filters as
        /// SearchComponentNumber, in two arrays where index i of each comes from one result row.
        /// Returns -1 when the type resolves to no table, and 0 otherwise. When there is no type,
        /// diameter or schedule, both outputs stay null rather than empty.
        /// </summary>
        public static int SearchComponentPathName(int[] arrFilter, string[] arrStrFilter, out string[] arrCompName, out string[] arrCompPath)
        {
            DataSet ds = null;
            // Both outputs start null and stay null on the -1 return and when no query branch
            // runs.
            arrCompName = null;
            arrCompPath = null;

            string strCompType = null;
            if (arrFilter[0] == 1)
            {
                strCompType = arrStrFilter[0].Trim();
            }

            string strCompSubType = null;
            if (arrFilter[1] == 1)
            {
                strCompSubType = arrStrFilter[1].Trim();
            }

            string strDiameter = null;
            if (arrFilter[2] == 1)
            {
                strDiameter = arrStrFilter[2].Trim();
            }

            string strSch = null;
            if (arrFilter[3] == 1)
            {
                strSch = arrStrFilter[3].Trim();
            }

            string strDecipline = null;
            if (arrFilter[4] == 1)
            {
                strDecipline = arrStrFilter[4].Trim();
            }

            string strSubDecipline = null;
            if (arrFilter[5] == 1)
            {
                strSubDecipline = arrStrFilter[5].Trim();
            }
           
            if (strCompType != null)
            {
                string strConfigTable = GetConfigDataBaseTableNameByCompType(strCompType);
                if (strConfigTable.Equals(""))
                {
                    return -1;
                }

                // The aliases compname and comppath are the column names GetCompNameAndPath reads,
                // so the two must stay in step.
                string strSql = "select distinct Components.ComponentName compname,Components.Path comppath from Components left join " + strConfigTable + " ON Components.ID = " + strConfigTable + ".ComponentID where Components.ID > 0";

                if (strCompType != null)
                {

                    strSql = strSql + " and Components.ComponentType = '" + EscapeSqlValue(strCompType) + "'";
                }

                if (strCompSubType != null)
                {

                    strSql = strSql + " and Components.ComponentSubType = '" + EscapeSqlValue(strCompSubType) + "'";
                }

                if (strDiameter != null)
                {
                    MakeSqlStringWithDiameter(ref strSql, strConfigTable, strDiameter);
                }


                if (strSch != null)
                {

                    strSql = strSql + " and " + strConfigTable + ".ComponentSchedule like '%" + EscapeSqlValue(strSch) + "%'";
                }


                if (strDecipline != null)
                {

                    strSql = strSql + " and Components.RouteType = '" + EscapeSqlValue(strDecipline) + "'";
                }
                if (strSubDecipline != null)
                {

                    strSql = strSql + " and Components.RouteSubType = '" + EscapeSqlValue(strSubDecipline) + "'";
                }
                strSql = strSql + ";";

                // The result is requested under the table name "myTable", the only name that
                // GetCompNameAndPath looks for.
                ds = SQLiteHelper.ExecuteDataset(strSql, "myTable");



                List<string> arrNames = null;
                List<string> arrPaths = null;
                // The helper always hands back lists, which are empty when the DataSet or its
                // table is missing, so the ToArray calls below give empty arrays when a query
                // returns nothing.
                GetCompNameAndPath(ds, out arrNames, out arrPaths);

                arrCompName = arrNames.ToArray();
                arrCompPath = arrPaths.ToArray();

            }
            else
            {
                if (strDiameter != null || strSch != null)
                {
                    List<string> arrConfigTables = GetAllConfigTableName();
                    

                    List<string> arrNames = new List<string>();
                    List<string> arrPaths = new List<string>();
                    for (int i = 0; i < arrConfigTables.Count; i++)
                    {
                        string strConfigTable = arrConfigTables[i];

                        // Here the configuration table drives the join, and "Components.ID > 0"
                        // drops configuration rows with no matching component. DISTINCT works
                        // within one table only, so a component found in two tables appears twice
                        // in the combined arrays.
                        string strSql = "select distinct Components.ComponentName compname,Components.Path comppath from " + strConfigTable + " left join Components on "+ strConfigTable + ".ComponentID == Components.ID where Components.ID > 0";

                        if (strDiameter != null)
                        {
                            MakeSqlStringWithDiameter(ref strSql, strConfigTable, strDiameter);
                        }
                        if (strSch != null)
                        {

                            strSql = strSql + " and " + strConfigTable + ".ComponentSchedule like '%" + EscapeSqlValue(strSch) + "%'";
                        }

                        strSql = strSql + ";";

                        ds = SQLiteHelper.ExecuteDataset(strSql, "myTable");



                        List<string> arrTempNames = null;
                        List<string> arrTempPaths = null;
                        GetCompNameAndPath(ds, out arrTempNames, out arrTempPaths);

                        // Names and paths are appended in the same step, so the two output arrays
                        // stay aligned by index.
                        for (int j = 0; j < arrTempNames.Count; j++)
                        {
                            arrNames.Add(arrTempNames[j]);
                            arrPaths.Add(arrTempPaths[j]);
                        }



                    }

                    arrCompName = arrNames.ToArray();
                    arrCompPath= arrPaths.ToArray();
                }
            }

            return 0;
        }

        /// <summary>
        /// Lists configuration names from all configuration tables, using its own filter layout:
        /// index 0 diameter, 1 schedule, 2 component-name substring, so arrFilter needs three
        /// entries. It always queries every table and returns 0, and arrConfigName is an empty
        /// array when nothing matches. Names are distinct within a table but may repeat across
        /// tables.
        /// </summary>
        public static int SearchConfigListFromCompName(int[] arrFilter, string[] arrStrFilter, out string[] arrConfigName)
        {

            string strDiameter = null;
            if (arrFilter[0] == 1)
            {
                strDiameter = arrStrFilter[0].Trim();
            }

            string strSch = null;
            if (arrFilter[1] == 1)
            {
                strSch = arrStrFilter[1].Trim();
            }

            string strCompName = null;
            if (arrFilter[2] == 1)
            {
                strCompName = arrStrFilter[2].Trim();
            }
            // The list is the fixed set of 15 tables, so every call runs 15 queries.
            List<string> arrConfigTables = GetAllConfigTableName();

            List<string> arrConfigNameList = new List<string>();

            for (int i = 0; i < arrConfigTables.Count; i++)
            {
                string strConfigTable = arrConfigTables[i];

                string strSql = "";
                if (strCompName != null)
                {
                    // A name filter needs the Components join, and like '%...%' matches the text
                    // anywhere in ComponentName, so "Elb" finds "Elbow 90".
                    strSql = "select distinct "+ strConfigTable + ".ConfigName configname from " + strConfigTable + " left join Components on "+ strConfigTable + ".ComponentID == Components.ID where Components.ComponentName like '%" + EscapeSqlValue(strCompName) + "%'";

                }
                else
                {
                    // Without a name filter the table is read on its own, and "ID > 0" supplies
                    // the WHERE clause that the appended conditions extend.
                    strSql = "select distinct " + strConfigTable + ".ConfigName configname from " + strConfigTable + " where " + strConfigTable + ".ID > 0";
                }

                if (strDiameter != null)
                {
                    MakeSqlStringWithDiameter(ref strSql, strConfigTable, strDiameter);
                }
                if (strSch != null)
                {

                    strSql = strSql + " and " + strConfigTable + ".ComponentSchedule like '%" + EscapeSqlValue(strSch) + "%'";
                }

                strSql = strSql + ";";

                DataSet ds = SQLiteHelper.ExecuteDataset(strSql, "myTable");

                List<string> arrTempNames = null;
                // GetConfigNameList reads the alias configname given in the select lists above.
                GetConfigNameList(ds, out arrTempNames);
                for (int j = 0; j < arrTempNames.Count; j++)
                {
                    arrConfigNameList.Add(arrTempNames[j]);
                }


            }

            // The order of the names follows the table order of GetAllConfigTableName, then the
            // row order of each query.
            arrConfigName = arrConfigNameList.ToArray();

            return 0;
        }





        /// <summary>
        /// Appends to strSrcSql a size condition that fits the configuration table's columns, and
        /// always returns 0. strDiameter holds one size, or several sizes joined by lowercase 'x'
        /// for multi-port parts; an uppercase 'X' is not treated as a separator. Every caller here
        /// checks strDiameter for null before calling, since Contains is called on it below.
        /// </summary>
        static private int MakeSqlStringWithDiameter(ref string strSrcSql, string strConfigTableName, string strDiameter)
        {
            if (strDiameter != null)
            {
                // Each part between the 'x' separators becomes a number literal or a quoted
                // string, and the parts are joined again with 'x': " 4 x 2.50" becomes "4x2.5",
                // and "2x DN" becomes "2x'DN'". The later splits therefore see the normalized
                // parts.
                strDiameter = string.Join("x", strDiameter.Split(new char[] { 'x' }).Select(ToSqlNumberLiteral).ToArray());
            }

            // Tables with one size column compare a value with 'x' as quoted text, which keeps the
            // SQL valid and matches no numeric size.
            string strSingleSize = strDiameter.Contains("x") ? "'" + EscapeSqlValue(strDiameter) + "'" : strDiameter;

            // The table name picks how the diameter is matched. Single-size tables compare Size1,
            // and multi-port tables compare the CPn_Size1 columns. A table name not listed here
            // adds no diameter condition, so the filter is silently ignored.
            switch (strConfigTableName)//推荐根据TableName来写SQL的操作，不然每一个Filter根据Component的种类类型的不同不同来设定不  同的SQL是非常繁琐的
            {
                case "Configurations_Pipe":
                case "Configurations_Support":
                case "Configurations_Hanger":
                case "Configurations_Tube":
                    strSrcSql = strSrcSql + " and " + strConfigTableName + ".Size1 = " + strSingleSize;
                    break;
                case "Configurations_Elbow":
                case "Configurations_Gasket":
                case "Configurations_Reducer":
                case "Configurations_Adapter": 
                case "Configurations_Valves":
                    // Two-port tables: "4x2" becomes (CP1=4 and CP2=2) or (CP1=2 and CP2=4), so
                    // port order doesn't matter. A value with three or more parts adds no
                    // condition at all.
                    if (strDiameter.Contains("x"))
                    {
                        string[] sDiameters = strDiameter.Split(new char[] { 'x' });
                        if (sDiameters.Length == 2)
                        {
                            strSrcSql = strSrcSql + " and ((" + strConfigTableName + ".CP1_Size1 = " + sDiameters[0] + " and " + strConfigTableName + ".CP2_Size1 =" + sDiameters[1] + ")";

                            strSrcSql = strSrcSql + " or (" + strConfigTableName + ".CP1_Size1 = " + sDiameters[1] + " and " + strConfigTableName + ".CP2_Size1 =" + sDiameters[0] + "))";
                        }


                    }
                    else
                    {
                        // A single size matches when either port has it, so 4 finds both a 4x2
                        // reducer and a 4x4 elbow.
                        strSrcSql = strSrcSql + " and (" + strConfigTableName + ".CP1_Size1 = " + strDiameter + " or " + strConfigTableName + ".CP2_Size1=" + strDiameter + ")";
                    }
                    break;
                // Tee: a three-part value is tried in all six orders over CP1 to CP3, so "4x4x2"
                // matches a tee with the 2 on any port. A value with two or four parts adds
                // nothing.
                case "Configurations_Tee":
                    
                    if (strDiameter.Contains("x"))
                    {
                        string[] sDiameters = strDiameter.Split(new char[] { 'x' });
                        if (sDiameters.Length == 3)
                        {
                            strSrcSql = strSrcSql + " and ((" + strConfigTableName + ".CP1_Size1 = " + sDiameters[0] + " and " + strConfigTableName + ".CP2_Size1 =" + sDiameters[1] + " and " + strConfigTableName + ".CP3_Size1 =" + sDiameters[2] + ")";

                            strSrcSql = strSrcSql + " or (" + strConfigTableName + ".CP1_Size1 = " + sDiameters[0] + " and " + strConfigTableName + ".CP2_Size1 =" + sDiameters[2] + " and " + strConfigTableName + ".CP3_Size1 =" + sDiameters[1] + ")";

                            strSrcSql = strSrcSql + " or (" + strConfigTableName + ".CP1_Size1 = " + sDiameters[1] + " and " + strConfigTableName + ".CP2_Size1 =" + sDiameters[0] + " and " + strConfigTableName + ".CP3_Size1 =" + sDiameters[2] + ")";

                            strSrcSql = strSrcSql + " or (" + strConfigTableName + ".CP1_Size1 = " + sDiameters[1] + " and " + strConfigTableName + ".CP2_Size1 =" + sDiameters[2] + " and " + strConfigTableName + ".CP3_Size1 =" + sDiameters[0] + ")";

                            strSrcSql = strSrcSql + " or (" + strConfigTableName + ".CP1_Size1 = " + sDiameters[2] + " and " + strConfigTableName + ".CP2_Size1 =" + sDiameters[0] + " and " + strConfigTableName + ".CP3_Size1 =" + sDiameters[1] + ")";

                            strSrcSql = strSrcSql + " or (" + strConfigTableName + ".CP1_Size1 = " + sDiameters[2] + " and " + strConfigTableName + ".CP2_Size1 =" + sDiameters[1] + " and " + strConfigTableName + ".CP3_Size1 =" + sDiameters[0] + "))";
                        }


                    }
                    else
                    {
                        // A single size matches a tee when any of its three ports has it.
                        strSrcSql = strSrcSql + " and (" + strConfigTableName + ".CP1_Size1 = " + strDiameter + " or " + strConfigTableName + ".CP2_Size1=" + strDiameter + " or " + strConfigTableName + ".CP3_Size1=" + strDiameter + ")";
                    }

                    break;
                // Flange and olet compare only CP1_Size1, and a multi-part value goes through
                // strSingleSize as quoted text.
                case "Configurations_Flange":
                case "Configurations_Olet":
                    
                    strSrcSql = strSrcSql + " and (" + strConfigTableName + ".CP1_Size1 = " + strSingleSize + ")";

                    break;
                // Cross: a four-part value produces all 24 orderings of CP1 to CP4, so "4x4x2x2"
                // matches whichever ports carry the 2s. Any other number of parts adds nothing.
                case "Configurations_Cross":
                    if (strDiameter.Contains("x"))
                    {
                        string[] sDiameters = strDiameter.Split(new char[] { 'x' });
                        if (sDiameters.Length == 4)
                        {
                            strSrcSql = strSrcSql + " and ((" + strConfigTableName + ".CP1_Size1 = " + sDiameters[0] + " and " + strConfigTableName + ".CP2_Size1 =" + sDiameters[1] + " and " + strConfigTableName + ".CP3_Size1 =" + sDiameters[2] + " and " + strConfigTableName + ".CP4_Size1 =" + sDiameters[3] + ")";

                            strSrcSql = strSrcSql + " or (" + strConfigTableName + ".CP1_Size1 = " + sDiameters[0] + " and " + strConfigTableName + ".CP2_Size1 =" + sDiameters[1] + " and " + strConfigTableName + ".CP3_Size1 =" + sDiameters[3] + " and " + strConfigTableName + ".CP4_Size1 =" + sDiameters[2] + ")";

                            strSrcSql = strSrcSql + " or (" + strConfigTableName + ".CP1_Size1 = " + sDiameters[0] + " and " + strConfigTableName + ".CP2_Size1 =" + sDiameters[2] + " and " + strConfigTableName + ".CP3_Size1 =" + sDiameters[1] + " and " + strConfigTableName + ".CP4_Size1 =" + sDiameters[3] + ")";

                            strSrcSql = strSrcSql + " or (" + strConfigTableName + ".CP1_Size1 = " + sDiameters[0] + " and " + strConfigTableName + ".CP2_Size1 =" + sDiameters[2] + " and " + strConfigTableName + ".CP3_Size1 =" + sDiameters[3] + " and " + strConfigTableName + ".CP4_Size1 =" + sDiameters[1] + ")";

                            strSrcSql = strSrcSql + " or (" + strConfigTableName + ".CP1_Size1 = " + sDiameters[0] + " and " + strConfigTableName + ".CP2_Size1 =" + sDiameters[3] + " and " + strConfigTableName + ".CP3_Size1 =" + sDiameters[1] + " and " + strConfigTableName + ".CP4_Size1 =" + sDiameters[2] + ")";

                            strSrcSql = strSrcSql + " or (" + strConfigTableName + ".CP1_Size1 = " + sDiameters[0] + " and " + strConfigTableName + ".CP2_Size1 =" + sDiameters[3] + " and " + strConfigTableName + ".CP3_Size1 =" + sDiameters[2] + " and " + strConfigTableName + ".CP4_Size1 =" + sDiameters[1] + ")";

                            strSrcSql = strSrcSql + " or (" + strConfigTableName + ".CP1_Size1 = " + sDiameters[1] + " and " + strConfigTableName + ".CP2_Size1 =" + sDiameters[0] + " and " + strConfigTableName + ".CP3_Size1 =" + sDiameters[2] + " and " + strConfigTableName + ".CP4_Size1 =" + sDiameters[3] + ")";

                            strSrcSql = strSrcSql + " or (" + strConfigTableName + ".CP1_Size1 = " + sDiameters[1] + " and " + strConfigTableName + ".CP2_Size1 =" + sDiameters[0] + " and " + strConfigTableName + ".CP3_Size1 =" + sDiameters[3] + " and " + strConfigTableName + ".CP4_Size1 =" + sDiameters[2] + ")";

                            strSrcSql = strSrcSql + " or (" + strConfigTableName + ".CP1_Size1 = " + sDiameters[1] + " and " + strConfigTableName + ".CP2_Size1 =" + sDiameters[2] + " and " + strConfigTableName + ".CP3_Size1 =" + sDiameters[0] + " and " + strConfigTableName + ".CP4_Size1 =" + sDiameters[3] + ")";

                            strSrcSql = strSrcSql + " or (" + strConfigTableName + ".CP1_Size1 = " + sDiameters[1] + " and " + strConfigTableName + ".CP2_Size1 =" + sDiameters[2] + " and " + strConfigTableName + ".CP3_Size1 =" + sDiameters[3] + " and " + strConfigTableName + ".CP4_Size1 =" + sDiameters[0] + ")";

                            strSrcSql = strSrcSql + " or (" + strConfigTableName + ".CP1_Size1 = " + sDiameters[1] + " and " + strConfigTableName + ".CP2_Size1 =" + sDiameters[3] + " and " + strConfigTableName + ".CP3_Size1 =" + sDiameters[0] + " and " + strConfigTableName + ".CP4_Size1 =" + sDiameters[2] + ")";

                            strSrcSql = strSrcSql + " or (" + strConfigTableName + ".CP1_Size1 = " + sDiameters[1] + " and " + strConfigTableName + ".CP2_Size1 =" + sDiameters[3] + " and " + strConfigTableName + ".CP3_Size1 =" + sDiameters[2] + " and " + strConfigTableName + ".CP4_Size1 =" + sDiameters[0] + ")";

                            strSrcSql = strSrcSql + " or (" + strConfigTableName + ".CP1_Size1 = " + sDiameters[2] + " and " + strConfigTableName + ".CP2_Size1 =" + sDiameters[0] + " and " + strConfigTableName + ".CP3_Size1 =" + sDiameters[1] + " and " + strConfigTableName + ".CP4_Size1 =" + sDiameters[3] + ")";

                            strSrcSql = strSrcSql + " or (" + strConfigTableName + ".CP1_Size1 = " + sDiameters[2] + " and " + strConfigTableName + ".CP2_Size1 =" + sDiameters[0] + " and " + strConfigTableName + ".CP3_Size1 =" + sDiameters[3] + " and " + strConfigTableName + ".CP4_Size1 =" + sDiameters[1] + ")";

                            strSrcSql = strSrcSql + " or (" + strConfigTableName + ".CP1_Size1 = " + sDiameters[2] + " and " + strConfigTableName + ".CP2_Size1 =" + sDiameters[1] + " and " + strConfigTableName + ".CP3_Size1 =" + sDiameters[0] + " and " + strConfigTableName + ".CP4_Size1 =" + sDiameters[3] + ")";

                            strSrcSql = strSrcSql + " or (" + strConfigTableName + ".CP1_Size1 = " + sDiameters[2] + " and " + strConfigTableName + ".CP2_Size1 =" + sDiameters[1] + " and " + strConfigTableName + ".CP3_Size1 =" + sDiameters[3] + " and " + strConfigTableName + ".CP4_Size1 =" + sDiameters[0] + ")";

                            strSrcSql = strSrcSql + " or (" + strConfigTableName + ".CP1_Size1 = " + sDiameters[2] + " and " + strConfigTableName + ".CP2_Size1 =" + sDiameters[3] + " and " + strConfigTableName + ".CP3_Size1 =" + sDiameters[0] + " and " + strConfigTableName + ".CP4_Size1 =" + sDiameters[1] + ")";

                            strSrcSql = strSrcSql + " or (" + strConfigTableName + ".CP1_Size1 = " + sDiameters[2] + " and " + strConfigTableName + ".CP2_Size1 =" + sDiameters[3] + " and " + strConfigTableName + ".CP3_Size1 =" + sDiameters[1] + " and " + strConfigTableName + ".CP4_Size1 =" + sDiameters[0] + ")";

                            strSrcSql = strSrcSql + " or (" + strConfigTableName + ".CP1_Size1 = " + sDiameters[3] + " and " + strConfigTableName + ".CP2_Size1 =" + sDiameters[0] + " and " + strConfigTableName + ".CP3_Size1 =" + sDiameters[1] + " and " + strConfigTableName + ".CP4_Size1 =" + sDiameters[2] + ")";

                            strSrcSql = strSrcSql + " or (" + strConfigTableName + ".CP1_Size1 = " + sDiameters[3] + " and " + strConfigTableName + ".CP2_Size1 =" + sDiameters[0] + " and " + strConfigTableName + ".CP3_Size1 =" + sDiameters[2] + " and " + strConfigTableName + ".CP4_Size1 =" + sDiameters[1] + ")";

                            strSrcSql = strSrcSql + " or (" + strConfigTableName + ".CP1_Size1 = " + sDiameters[3] + " and " + strConfigTableName + ".CP2_Size1 =" + sDiameters[1] + " and " + strConfigTableName + ".CP3_Size1 =" + sDiameters[0] + " and " + strConfigTableName + ".CP4_Size1 =" + sDiameters[2] + ")";

                            strSrcSql = strSrcSql + " or (" + strConfigTableName + ".CP1_Size1 = " + sDiameters[3] + " and " + strConfigTableName + ".CP2_Size1 =" + sDiameters[1] + " and " + strConfigTableName + ".CP3_Size1 =" + sDiameters[2] + " and " + strConfigTableName + ".CP4_Size1 =" + sDiameters[0] + ")";

                            strSrcSql = strSrcSql + " or (" + strConfigTableName + ".CP1_Size1 = " + sDiameters[3] + " and " + strConfigTableName + ".CP2_Size1 =" + sDiameters[2] + " and " + strConfigTableName + ".CP3_Size1 =" + sDiameters[0] + " and " + strConfigTableName + ".CP4_Size1 =" + sDiameters[1] + ")";


                            strSrcSql = strSrcSql + " or (" + strConfigTableName + ".CP1_Size1 = " + sDiameters[3] + " and " + strConfigTableName + ".CP2_Size1 =" + sDiameters[2] + " and " + strConfigTableName + ".CP3_Size1 =" + sDiameters[1] + " and " + strConfigTableName + ".CP4_Size1 =" + sDiameters[0] + "))";
                        }


                    }
                    else
                    {
                        // A single size matches a cross when any of its four ports has it.
                        strSrcSql = strSrcSql + " and (" + strConfigTableName + ".CP1_Size1 = " + strDiameter + " or " + strConfigTableName + ".CP2_Size1=" + strDiameter + " or " + strConfigTableName + ".CP3_Size1=" + strDiameter + " or " + strConfigTableName + ".CP4_Size1=" + strDiameter + ")";
                    }

                    break;
                // Fittings use the same Size1 comparison as the single-size group above.
                case "Configurations_Fitting":
                    strSrcSql = strSrcSql + " and " + strConfigTableName + ".Size1 = " + strSingleSize;

                    break;

                case "Configurations_Equipment":
                    strSrcSql = strSrcSql + " and " + strConfigTableName + ".Size1 = " + strSingleSize;

                    break;
                  


            }

            

            return 0;
        }

        /// <summary>
        /// Looks up Component_Type by the whole, escaped UserName and returns its Type column only
        /// when exactly one row matches. No row, several rows, a missing result table or any
        /// exception all give 0.
        /// </summary>
        public static int GetEnumComponentTypeFromUserName(string strUserType)
        {
            int nRetValue = 0;
            try
            {
                string strSql = "select * from Component_Type where UserName = '" + EscapeSqlValue(strUserType) + "';";

                DataSet ds = SQLiteHelper.ExecuteDataset(strSql, "Component_Type");

                if (ds != null)
                {
                    DataTable dt = ds.Tables["Component_Type"];

                    if (dt.Rows.Count == 1)
                    {
                        nRetValue = Convert.ToInt32(dt.Rows[0]["Type"]);


                    }
                }
              
            }
            catch
            {
            }
            return nRetValue;
        }
        /// <summary>
        /// Maps a user-facing type name to its configuration table name, for example a name whose
        /// Component_Type row holds the Type value of e_DBPipe gives "Configurations_Pipe".
        /// </summary>
        private static string GetConfigDataBaseTableNameByCompType(string strCompType)
        {
            //从User Definde to 系统定义的
            int nType = GetEnumComponentTypeFromUserName(strCompType);



            // nType is an int, so this call resolves to the public int overload, not back to this
            // string overload.
            string strConfigDataBaseName = GetConfigDataBaseTableNameByCompType(nType);

            return strConfigDataBaseName;
        }

        /// <summary>
        /// Casts the number to e_DataBaseCompTypes and maps it to its configuration table. Both
        /// cross kinds share Configurations_Cross, and a number with no case returns "", which the
        /// search methods turn into -1.
        /// </summary>
        public static string GetConfigDataBaseTableNameByCompType(int compType)
        {
            string strConfigDataBaseName = "";

            switch ((e_DataBaseCompTypes)compType)
            {
                case e_DataBaseCompTypes.e_DBPipe:
                    strConfigDataBaseName = "Configurations_Pipe";
                    break;
                case e_DataBaseCompTypes.e_DBTube:
                    strConfigDataBaseName = "Configurations_Tube";
                    break;
                case e_DataBaseCompTypes.e_DBElbow:
                    strConfigDataBaseName = "Configurations_Elbow";
                    break;
                case e_DataBaseCompTypes.DBTee:
                    strConfigDataBaseName = "Configurations_Tee";
                    break;
                case e_DataBaseCompTypes.e_DBReducer:
                    strConfigDataBaseName = "Configurations_Reducer";
                    break;
                case e_DataBaseCompTypes.e_DBFlange:
                   
                    strConfigDataBaseName = "Configurations_Flange";
                    break;
                case e_DataBaseCompTypes.e_DBCross:
                   
                    strConfigDataBaseName = "Configurations_Cross";
                    break;
                case e_DataBaseCompTypes.e_DBReducingCross:
                    strConfigDataBaseName = "Configurations_Cross";
                    break;
                case e_DataBaseCompTypes.e_DBSupport:
                    strConfigDataBaseName = "Configurations_Support";
                    break;
                case e_DataBaseCompTypes.e_DBHanger:
                    strConfigDataBaseName = "Configurations_Hanger";
                    break;
                case e_DataBaseCompTypes.e_DBOlet:
                    strConfigDataBaseName = "Configurations_Olet";
                    break;
                case e_DataBaseCompTypes.e_DBOtherFittings:
                    strConfigDataBaseName = "Configurations_Fitting";
                    break;
                case e_DataBaseCompTypes.e_DBValves:
                    strConfigDataBaseName = "Configurations_Valves";
                    break;
                case e_DataBaseCompTypes.e_DBEquipment:
                    strConfigDataBaseName = "Configurations_Equipment";
                    break;
                case e_DataBaseCompTypes.e_DBGasket:
                    strConfigDataBaseName = "Configurations_Gasket";
                    break;
                case e_DataBaseCompTypes.e_DBAdapter:
                    strConfigDataBaseName = "Configurations_Adapter";
                    break;
            }

            return strConfigDataBaseName;
        }

        /// <summary>
        /// Collects the configname column of "myTable" as strings. A null DataSet or a missing
        /// table gives an empty list, never null, while a missing column makes the DataRow indexer
        /// throw.
        /// </summary>
        private static int GetConfigNameList(DataSet ds, out List<string> arrConfigName)
        {
            arrConfigName = new List<string>();

            if (ds != null)
            {
                if (ds.Tables["myTable"] != null)
                {
                    DataTable dt = ds.Tables["myTable"];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        string strTemp = dt.Rows[i]["configname"].ToString();
                        arrConfigName.Add(strTemp);
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// Fills both lists row by row from the compname and comppath columns, so index i of each
        /// refers to the same row. The lists are empty, not null, when the DataSet or its "myTable"
        /// is missing.
        /// </summary>
        private static int GetCompNameAndPath(DataSet ds, out List<string> arrCompName, out List<string> arrCompPath)
        {
            arrCompName = new List<string>();
            arrCompPath = new List<string>();

            if (ds != null)
            {
                if (ds.Tables["myTable"] != null)
                {
                    DataTable dt = ds.Tables["myTable"];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        string strCompName = dt.Rows[i]["compname"].ToString();
                        string strCompPath = dt.Rows[i]["comppath"].ToString();

                        arrCompName.Add(strCompName);
                        arrCompPath.Add(strCompPath);
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns a new list on each call holding the 15 configuration tables searched when no
        /// type is given. Every name here has a case in MakeSqlStringWithDiameter, and the list
        /// order sets the order of the combined search results.
        /// </summary>
        private static List<string> GetAllConfigTableName()
        {
            List<string> arrRet = new List<string>();

            arrRet.Add("Configurations_Cross");
            arrRet.Add("Configurations_Elbow");
            arrRet.Add("Configurations_Equipment");
            arrRet.Add("Configurations_Fitting");
            arrRet.Add("Configurations_Valves");
            arrRet.Add("Configurations_Flange");
            arrRet.Add("Configurations_Olet");
            arrRet.Add("Configurations_Pipe");
            arrRet.Add("Configurations_Reducer");
          
            arrRet.Add("Configurations_Support");
            arrRet.Add("Configurations_Tee");
    
            arrRet.Add("Configurations_Gasket");
            arrRet.Add("Configurations_Hanger");
            arrRet.Add("Configurations_Adapter");
            arrRet.Add("Configurations_Tube");

            return arrRet;
        }



         #region Route Spec,Elbow,Config模块
       
        //add template作用1.检索满足当前管道长度的管线规格名称；
        public static int GetAllRouteElbowTemplates(double size, out string[] arrSpecName)
        {
            // 1.…get value…
            string strSql = "Select * from RouteSpec_SpecData";
            // 2.后缀
            strSql = strSql + ";";
            // Reads every spec row and returns its SpecName values, dropping the rows whose size
            // range excludes size. The range loop assumes the SpecName, SizeMin and SizeMax lists
            // have equal length, which holds because all three come from this one DataSet.
            DataSet ds = SQLiteHelper.ExecuteDataset(strSql, "myTable");

            //SpecName的数量=SizeMin的数量=SizeMax的数量
            List<string> arrNames = null;
            GetFieldNameList(ds, "SpecName", out arrNames);

            List<string> arrNamesResult = new List<string>();
            for (int i = 0; i < arrNames.Count; i++)
            {
                arrNamesResult.Add(arrNames[i]);
            }

            //作用1.检索满足当前管道长度的管线规格名称；
            //检查是否SIZE Range满足，A.如果符合条件，什么也不做，如果B.如果不符合，把当前项目删除掉
            if (0 != size)
            {
                // This block runs only for a nonzero size, and a size of 0 returns every spec
                // name. size is in meters and becomes millimeters with five-decimal rounding, so
                // 0.05 becomes "0.05" and then 50.
                string strSize = size.ToString();
                strSize = ConvertTo(strSize, e_UnitType.e_Meter, e_UnitType.e_Millimeter);
                size = Convert.ToDouble(strSize);


                List<string> arrSizeMin = null;
                List<string> arrSizeMax = null;

                GetFieldNameList(ds, "SizeMin", out arrSizeMin);
                GetFieldNameList(ds, "SizeMax", out arrSizeMax);

                List<string> strNamesDeleted = new List<string>();
                for (int i = 0; i < arrSizeMin.Count; i++)
                {
                    // Parse uses the current culture, so the stored bounds must be numeric text in
                    // that culture; an empty or non-numeric bound throws out of the method.
                    double dSizeMin = Double.Parse(arrSizeMin[i]);
                    double dSizeMax = Double.Parse(arrSizeMax[i]);

                    // A bound of 0 means no limit on that side: with SizeMin 25 and SizeMax 0, a
                    // size of 50 is kept and a size of 10 is dropped.
                    if (dSizeMin != 0)
                    {
                        if (size < dSizeMin)
                        {
                            strNamesDeleted.Add(arrNamesResult[i]);
                            // continue records each row at most once, even if it fails both
                            // checks.
                            continue;
                        }
                    }


                    if (dSizeMax != 0)
                    {
                        if (size > dSizeMax)
                        {
                            strNamesDeleted.Add(arrNamesResult[i]);
                            continue;
                        }
                    }

                }

                while (strNamesDeleted.Count > 0)
                {
                    // Names are removed by value after the loop, not by index during it, so the
                    // indexes stay aligned with arrSizeMin while checking. List.Remove drops the
                    // first entry equal to the name, one entry for each recorded name.
                    arrNamesResult.Remove(strNamesDeleted[0]);
                    strNamesDeleted.RemoveAt(0);
                }

            }


            arrSpecName = arrNamesResult.ToArray();

            return 0;
        }

        
        /// <summary>
        /// This returns a spec's elbow rows and spec rows. Elbow arrays line up by row index;
        /// arrElbowBendRadius holds "" for an elbow row whose radius is not found.
        /// </summary>
        public static int GetRouteElbowTemplateData(string SpecName, string size, out string[] arrElbowPath, out string[] arrElbowSchedule, out string[] arrBendAngle, out string[] arrElbowBendRadius, out string[] arrPipePath, out string[] arrPipeSchedule, out string[] arrCouplingPath, out string[] arrCouplingClass, out string[] arrWeldGap, out string[] arrStandardLength, out string[] arrUseCoupling, out int[] arrUseElbowOption, out int[] arrFormBendOption, out string[] arrSizeMin, out string[] arrSizeMax, out string[] arrUseSizeRange)
        {


            // 1.…get value…弯头表
            string strSql = "Select * from RouteSpec_ElbowData where SpecName = '" + EscapeSqlValue(SpecName) + "'";
            // 2.后缀
            strSql = strSql + ";";
            // Every elbow output array is built from this one DataSet, so all of them share its
            // row order and length.
            DataSet ds = SQLiteHelper.ExecuteDataset(strSql, "myTable");

            List<string> arrNames = null;
            GetFieldNameList(ds, "ElbowPath", out arrNames);
            List<string> arrArrElbowPath = new List<string>();
            int i = 0;
            for (i = 0; i < arrNames.Count; i++)
            {
                arrArrElbowPath.Add(arrNames[i]);
            }
            arrElbowPath = arrArrElbowPath.ToArray();

            arrNames.Clear();
            GetFieldNameList(ds, "UseElbowOption", out arrNames);
            List<int> arrArrUseElbowOption = new List<int>();
            int j = 0;
            for (j = 0; j < arrNames.Count; j++)
            {
                // Convert.ToInt16 parses the text in the current culture and the value is widened
                // to int; empty or non-integer text throws.
                arrArrUseElbowOption.Add(Convert.ToInt16(arrNames[j]));
            }
            arrUseElbowOption = arrArrUseElbowOption.ToArray();

            arrNames.Clear();
            GetFieldNameList(ds, "FormBendOption", out arrNames);
            List<int> arrArrFormBendOption = new List<int>();
            int k = 0;
            for (k = 0; k < arrNames.Count; k++)
            {
                arrArrFormBendOption.Add(Convert.ToInt16(arrNames[k]));
            }
            arrFormBendOption = arrArrFormBendOption.ToArray();

            arrNames.Clear();
            GetFieldNameList(ds, "BendAngle", out arrNames);
            List<string> arrArrBendAngle = new List<string>();
            int l = 0;
            for (l = 0; l < arrNames.Count; l++)
            {
                arrArrBendAngle.Add(arrNames[l]);
            }
            arrBendAngle = arrArrBendAngle.ToArray();


            List<string> arrArrElbowSchedule = new List<string>();
            List<string> arrArrElbowBendRadius = new List<string>();

            arrNames.Clear();
            GetFieldNameList(ds, "Schedule", out arrNames);
            // arrBendAngle[m] pairs each schedule with the bend angle of the same row, which
            // relies on both lists coming from ds.
            for (int m = 0; m < arrNames.Count; m++)
            {
                string strSch = arrNames[m];
                arrArrElbowSchedule.Add(strSch);

                //修正strSch，如果包含SCH，去掉
                int n = strSch.IndexOf("sch", StringComparison.InvariantCultureIgnoreCase);
                // The first "sch", ignoring case, is removed wherever it stands, so "SCH 40",
                // "SCH40" and "40 SCH" all give "40" after trimming.
                if (-1 != n)
                {
                    strSch = strSch.Remove(n, 3);
                }
                strSch = strSch.Trim();


                // 1.…get value…
                string strSqll = "Select BendRadius from Configurations_Elbow where ComponentSchedule = '" + EscapeSqlValue(strSch) + "' and Size1 = '" + EscapeSqlValue(size) + "' and BendAngle = '" + EscapeSqlValue(arrBendAngle[m]) + "'";
                // 2.后缀
                strSqll = strSqll + ";";
                // One lookup runs per elbow row: the cleaned schedule, size as passed and the
                // row's bend angle are compared as quoted strings, and only the first BendRadius
                // found is used.
                DataSet dsl = SQLiteHelper.ExecuteDataset(strSqll, "myTable");


                List<string> arrBendRadius = null;
                GetFieldNameList(dsl, "BendRadius", out arrBendRadius);

                // An elbow row with no matching configuration gets an empty radius, so the radius
                // array stays aligned with the other elbow arrays.
                arrArrElbowBendRadius.Add(arrBendRadius.Count > 0 ? arrBendRadius[0] : "");
              

            }
            arrElbowSchedule = arrArrElbowSchedule.ToArray();
            arrElbowBendRadius = arrArrElbowBendRadius.ToArray();


			// 1.…get value…管线规格规格表
            string strSql1 = "Select * from RouteSpec_SpecData where SpecName = '" + EscapeSqlValue(SpecName) + "'";
            // 2.后缀
            strSql1 = strSql1 + ";";
            // The spec table is read separately, so its arrays align with each other by row, not
            // with the elbow arrays.
            DataSet dsRes = SQLiteHelper.ExecuteDataset(strSql1, "myTable");

  
            //PipePath
            arrNames.Clear();
            GetFieldNameList(dsRes, "PipePath", out arrNames);
            List<string> arrArrPipePath = new List<string>();
            for (i = 0; i < arrNames.Count; i++)
            {
                arrArrPipePath.Add(arrNames[i]);
            }
            arrPipePath = arrArrPipePath.ToArray();

            //PipeSchedule
            arrNames.Clear();
            GetFieldNameList(dsRes, "PipeSchedule", out arrNames);
            List<string> arrArrPipeSchedule = new List<string>();
            for (i = 0; i < arrNames.Count; i++)
            {
                arrArrPipeSchedule.Add(arrNames[i]);
            }
            arrPipeSchedule = arrArrPipeSchedule.ToArray();

            //CouplingPath
            arrNames.Clear();
            GetFieldNameList(dsRes, "CouplingPath", out arrNames);
            List<string> arrArrCouplingPath = new List<string>();
            for (i = 0; i < arrNames.Count; i++)
            {
                arrArrCouplingPath.Add(arrNames[i]);
            }
            arrCouplingPath = arrArrCouplingPath.ToArray();

            //CouplingClass
            arrNames.Clear();
            GetFieldNameList(dsRes, "CouplingClass", out arrNames);
            List<string> arrArrCouplingClass = new List<string>();
            for (i = 0; i < arrNames.Count; i++)
            {
                arrArrCouplingClass.Add(arrNames[i]);
            }
            arrCouplingClass = arrArrCouplingClass.ToArray();

            //WeldGap
            arrNames.Clear();
            GetFieldNameList(dsRes, "WeldGap", out arrNames);
            List<string> arrArrWeldGap = new List<string>();
            for (i = 0; i < arrNames.Count; i++)
            {
                arrArrWeldGap.Add(arrNames[i]);
            }
            arrWeldGap = arrArrWeldGap.ToArray();

            //StandardLength
            arrNames.Clear();
            GetFieldNameList(dsRes, "StandardLength", out arrNames);
            List<string> arrArrStandardLength = new List<string>();
            for (i = 0; i < arrNames.Count; i++)
            {
                arrArrStandardLength.Add(arrNames[i]);
            }
            arrStandardLength = arrArrStandardLength.ToArray();

            //UseCoupling
            arrNames.Clear();
            GetFieldNameList(dsRes, "UseCoupling", out arrNames);
            List<string> arrArrUseCoupling = new List<string>();
            for (i = 0; i < arrNames.Count; i++)
            {
                arrArrUseCoupling.Add(arrNames[i]);
            }
            arrUseCoupling = arrArrUseCoupling.ToArray();

            //SizeMin
            arrNames.Clear();
            GetFieldNameList(dsRes, "SizeMin", out arrNames);
            List<string> arrArrSizeMin = new List<string>();
            for (i = 0; i < arrNames.Count; i++)
            {
                arrArrSizeMin.Add(arrNames[i]);
            }
            arrSizeMin = arrArrSizeMin.ToArray();

            //SizeMax
            arrNames.Clear();
            GetFieldNameList(dsRes, "SizeMax", out arrNames);
            List<string> arrArrSizeMax = new List<string>();
            for (i = 0; i < arrNames.Count; i++)
            {
                arrArrSizeMax.Add(arrNames[i]);
            }
            arrSizeMax = arrArrSizeMax.ToArray();

            //SizeRange
            arrNames.Clear();
            GetFieldNameList(dsRes, "SizeRange", out arrNames);
            List<string> arrArrUseSizeRange = new List<string>();
            for (i = 0; i < arrNames.Count; i++)
            {
                arrArrUseSizeRange.Add(arrNames[i]);
            }
            arrUseSizeRange = arrArrUseSizeRange.ToArray();

            
            return 0;
        }



        //下面方法有潜在的bug，可能会搜索出一条以上的数据，后处理，前两条数据
        public static int GetRouteElbowConfigName(string schedule, double size, double BendAngle, string elbowPath, out string configName)
        {
            configName = "";
            // size.ToString() follows the current culture, and the conversion turns "1,5" under a
            // comma-decimal culture into "1.5" before it enters the SQL as a quoted string.
            string strSize = convertDecimalValueToEnglishLanguageDecimalValue(size.ToString());
            // BendAngle is formatted with the invariant culture, so a '.' separator reaches the SQL.
            string strSql = string.Format(@"Select * from Configurations_Elbow as a, Components as b where a.ComponentSchedule = '{0}' and a.Size1 = '{1}' and a.BendAngle = {2} and b.Path = '{3}' and a.ComponentID = b.ID", EscapeSqlValue(schedule), strSize, BendAngle.ToString(CultureInfo.InvariantCulture), EscapeSqlValue(elbowPath));

            // 2.后缀
            strSql = strSql + ";";
            DataSet ds = SQLiteHelper.ExecuteDataset(strSql, "myTable");

            List<string> arrNames = null;
            GetFieldNameList(ds, "ConfigName", out arrNames);

            // Only the first ConfigName is returned: 0 on a match, otherwise -1 with configName
            // left at "".
            if (arrNames.Count > 0)
            {
                configName = arrNames[0];

                return 0;
            }
            else
            {
                return -1;
            }
        }

        //下面方法有潜在的bug，可能会搜索出一条以上的数据，后处理，前两条数据
        public static int GetRouteElbowConfigNameWithoutSch(string schedule, double size, double BendAngle, string elbowPath, out string configName)
        {
            configName = "";
            string strSize = convertDecimalValueToEnglishLanguageDecimalValue(size.ToString());
            // Same as GetRouteElbowConfigName except that schedule matches as a substring of
            // ComponentSchedule, so "40" finds "SCH 40".
            string strSql = string.Format(@"Select * from Configurations_Elbow as a, Components as b where a.ComponentSchedule like '%{0}%' and a.Size1 = '{1}' and a.BendAngle = {2} and b.Path = '{3}' and a.ComponentID = b.ID", EscapeSqlValue(schedule), strSize, BendAngle.ToString(CultureInfo.InvariantCulture), EscapeSqlValue(elbowPath));

            // 2.后缀
            strSql = strSql + ";";
            DataSet ds = SQLiteHelper.ExecuteDataset(strSql, "myTable");

            List<string> arrNames = null;
            GetFieldNameList(ds, "ConfigName", out arrNames);

            if (arrNames.Count > 0)
            {
                configName = arrNames[0];

                return 0;
            }
            else
            {
                return -1;
            }
        }


        /// <summary>
        /// Finds the first pipe configuration whose schedule equals schedule and whose component's
        /// Path equals PipePath. Returns 0 with configName set, or -1 with "".
        /// </summary>
        public static int GetRoutePipeConfigName(string schedule, double size,  string PipePath, out string configName)
        {
            configName = "";
            // The size is written with the invariant culture. It is compared numerically against
            // NominalDiameter, not against Size1.
            string strSql = "Select * from Configurations_Pipe as a, Components as b where a.ComponentSchedule = '" + EscapeSqlValue(schedule) + "' and a.NominalDiameter = " + size.ToString(CultureInfo.InvariantCulture) + " and b.Path = '" + EscapeSqlValue(PipePath) + "' and a.ComponentID = b.ID";

            // 2.后缀
            strSql = strSql + ";";
            DataSet ds = SQLiteHelper.ExecuteDataset(strSql, "myTable");

            List<string> arrNames = null;
            GetFieldNameList(ds, "ConfigName", out arrNames);

            if (arrNames.Count > 0)
            {
                configName = arrNames[0];

                return 0;
            }
            else
            {
                return -1;
            }
        }

        public static int GetRoutePipeConfigNameWithoutSch(string schedule, double size, string PipePath, out string configName)
        {
            configName = "";
            // Unlike GetRoutePipeConfigName, the schedule text is searched for inside ConfigName,
            // not ComponentSchedule.
            string strSql = "Select * from Configurations_Pipe as a, Components as b where a.ConfigName like '%" + EscapeSqlValue(schedule) + "%' and a.NominalDiameter = " + size.ToString(CultureInfo.InvariantCulture) + " and b.Path = '" + EscapeSqlValue(PipePath) + "' and a.ComponentID = b.ID";

            // 2.后缀
            strSql = strSql + ";";
            DataSet ds = SQLiteHelper.ExecuteDataset(strSql, "myTable");

            List<string> arrNames = null;
            GetFieldNameList(ds, "ConfigName", out arrNames);

            if (arrNames.Count > 0)
            {
                configName = arrNames[0];

                return 0;
            }
            else
            {
                return -1;
            }
        }


        /// <summary>
        /// Reads the first RouteSpec_SpecData row for specName into single values. Outputs start
        /// empty or false and keep those defaults when no row exists. Returns 1 when at least one
        /// row exists and -1 otherwise.
        /// </summary>
        public static int GetRouteSpecPipeData(string specName, out string pipePath, out string schedule, out string couplingPath, out string couplingClass, out string useWeldGap, out string standardLength, out bool useCoupling, out bool useSizeRange, out string sizeMin, out string sizeMax)
        {
            pipePath = string.Empty;
            schedule = string.Empty;
            couplingPath = string.Empty;
            couplingClass = string.Empty;
            useWeldGap = string.Empty;
            standardLength = string.Empty;
            useCoupling = false;
            useSizeRange = false;
            sizeMin = string.Empty;
            sizeMax = string.Empty;

            // nRet stays -1 unless a PipePath value is found.
            int nRet = -1;


            // 1.…get value…管线规格规格表
            string strSql = "Select * from RouteSpec_SpecData where SpecName = '" + EscapeSqlValue(specName) + "'";

            DataSet dsRes = SQLiteHelper.ExecuteDataset(strSql, "myTable");


            //PipePath
            List<string> arrNames = null;
            GetFieldNameList(dsRes, "PipePath", out arrNames);
            if (arrNames.Count > 0)
            {
                pipePath = arrNames[0];
                // Success is decided by PipePath alone. GetFieldNameList adds one entry per row
                // for every column, so one row found means each later column also has a value.
                nRet = 1;
            }

            //PipeSchedule
            arrNames.Clear();
            GetFieldNameList(dsRes, "PipeSchedule", out arrNames);
            if (arrNames.Count > 0)
            {
                schedule = arrNames[0];
            }

            //CouplingPath
            arrNames.Clear();
            GetFieldNameList(dsRes, "CouplingPath", out arrNames);
            if (arrNames.Count > 0)
            {
                couplingPath = arrNames[0];
            }

            //CouplingClass
            arrNames.Clear();
            GetFieldNameList(dsRes, "CouplingClass", out arrNames);
            if (arrNames.Count > 0)
            {
                couplingClass = arrNames[0];
            }

            //WeldGap
            arrNames.Clear();
            GetFieldNameList(dsRes, "WeldGap", out arrNames);
            if (arrNames.Count > 0)
            {
                useWeldGap = arrNames[0];
            }

            //StandardLength
            arrNames.Clear();
            GetFieldNameList(dsRes, "StandardLength", out arrNames);
            if (arrNames.Count > 0)
            {
                standardLength = arrNames[0];
            }

            //UseCoupling
            arrNames.Clear();
            GetFieldNameList(dsRes, "UseCoupling", out arrNames);
            if (arrNames.Count > 0)
            {
                // Convert.ToBoolean on a string accepts only "True" or "False", ignoring case and
                // surrounding white space; other text such as "1" throws FormatException.
                useCoupling = Convert.ToBoolean(arrNames[0]);
            }

            //SizeRange
            arrNames.Clear();
            GetFieldNameList(dsRes, "SizeRange", out arrNames);
            if (arrNames.Count > 0)
            {
                useSizeRange = Convert.ToBoolean(arrNames[0]);
            }

            //SizeMin
            arrNames.Clear();
            GetFieldNameList(dsRes, "SizeMin", out arrNames);
            if (arrNames.Count > 0)
            {
                sizeMin = arrNames[0];
            }

            //SizeMax
            arrNames.Clear();
            GetFieldNameList(dsRes, "SizeMax", out arrNames);
            if (arrNames.Count > 0)
            {
                sizeMax = arrNames[0];
            }

            return nRet;
        }

        /// <summary>
        /// Returns every elbow row of the spec as arrays aligned by row: 1 when at least one row
        /// exists and -1 otherwise. After the query the outputs are arrays, empty when no row
        /// matched, not null.
        /// </summary>
        public static int GetRouteSpecElbowData(string specName, out string[] elbowPath, out string[] schedule, out string[] bendAngle, out int[] useElbowOption, out int[] formBendOption)
        {
            elbowPath = null;
            schedule = null;
            bendAngle = null;
            useElbowOption = null;
            formBendOption = null;
            int nRet = -1;

            // 1.…get value…弯头表
            string strSql = "Select * from RouteSpec_ElbowData where SpecName = '" + EscapeSqlValue(specName) + "'";

            DataSet dsRes = SQLiteHelper.ExecuteDataset(strSql, "myTable");
         
            //ElbowPath
            List<string> arrNames = null;
            GetFieldNameList(dsRes, "ElbowPath", out arrNames);
            List<string> arrTempStrs = new List<string>();
            for (int i = 0; i < arrNames.Count; i++)
            {
                arrTempStrs.Add(arrNames[i]);
                // Set inside the loop, so nRet becomes 1 only when at least one ElbowPath value
                // exists.
                nRet = 1;
            }
            elbowPath = arrTempStrs.ToArray();

            //Schedule
            arrNames.Clear();
            GetFieldNameList(dsRes, "Schedule", out arrNames);
            List<string> arrTempStrs1 = new List<string>();
            for (int i = 0; i < arrNames.Count; i++)
            {
                arrTempStrs1.Add(arrNames[i]);
            }
            schedule = arrTempStrs1.ToArray();


            //BendAngle
            arrNames.Clear();
            GetFieldNameList(dsRes, "BendAngle", out arrNames);
            List<string> arrTempStrs2 = new List<string>();
            for (int i = 0; i < arrNames.Count; i++)
            {
                arrTempStrs2.Add(arrNames[i]);
            }
            bendAngle = arrTempStrs2.ToArray();


            //UseElbowOption
            arrNames.Clear();
            GetFieldNameList(dsRes, "UseElbowOption", out arrNames);
            List<int> arrTempInts = new List<int>();
            for (int i = 0; i < arrNames.Count; i++)
            {
                // Convert.ToInt32 parses in the current culture; non-integer text throws.
                arrTempInts.Add(Convert.ToInt32(arrNames[i]));
            }
            useElbowOption = arrTempInts.ToArray();

            //FormBendOption
            arrNames.Clear();
            GetFieldNameList(dsRes, "FormBendOption", out arrNames);
            List<int> arrTempInts1 = new List<int>();
            for (int i = 0; i < arrNames.Count; i++)
            {
                arrTempInts1.Add(Convert.ToInt32(arrNames[i]));
            }
            formBendOption = arrTempInts1.ToArray();

        

            return nRet;
        }
        
        public static int GetCouplingConfigFromRouteSpec(string couplingPath, string couplingClass, double couplingSize, out string couplingConfig)
        {
            int nRet = -1;
            couplingConfig = string.Empty;

            // The size is written with the invariant culture and compared as quoted text against
            // Size1.
            string strSql = "Select b.ConfigName from Components as a, Configurations_Fitting as b where a.Path like '%" + EscapeSqlValue(couplingPath) + "%' and b.ComponentClass = '" + EscapeSqlValue(couplingClass) + "' and b.Size1 = '" + couplingSize.ToString(CultureInfo.InvariantCulture) + "' and a.ID = b.ComponentID";

            // The path matches as a substring and the class exactly. The first ConfigName found
            // sets couplingConfig and returns 1; otherwise couplingConfig stays "" and -1 is
            // returned.
            DataSet dsRes = SQLiteHelper.ExecuteDataset(strSql, "myTable");
            
            //配置名
            List<string> arrNames = null;
            GetFieldNameList(dsRes, "ConfigName", out arrNames);
            if (arrNames.Count > 0)
            {
                couplingConfig = arrNames[0];
                nRet = 1;
            }

            return nRet;
        }

        /// <summary>
        /// Inserts one RouteSpec_SpecData row and one RouteSpec_ElbowData row for specName, storing
        /// the two flags as 0 or 1 and an empty weldGap or stdLength as "0". No existing row is
        /// checked, so a second call with the same name adds a second pair. Returns 1 once both
        /// statements have run; an exception from SQLiteHelper leaves the method before that.
        /// </summary>
        public static int AddNewRouteProperty(string specName, string pipePath, string pipeSchedule, string couplingName, string couplingClass, string weldGap, string stdLength, bool useSizeRange, string sizeMin, string sizeMax, bool useCoupling, int useElbowOption, string defaultElbowName, string bendAngle, int formBendOption, string elbowSchedule)
        {
            int nRet = -1;

            int bCoupling = 0;
            if (useCoupling)
            {
                bCoupling = 1;
            }

            int bSizeRange = 0;
            if (useSizeRange)
            {
                bSizeRange = 1;
            }

            if (weldGap == string.Empty)
            {
                weldGap = "0";
            }

            if (stdLength == string.Empty)
            {
                stdLength = "0";
            }

            string strSql = "Insert into RouteSpec_SpecData (SpecName, PipePath, PipeSchedule, CouplingPath, CouplingClass, WeldGap, StandardLength, UseCoupling, SizeMin, SizeMax, SizeRange) values ('" + EscapeSqlValue(specName) + "','" + EscapeSqlValue(pipePath) + "','" + EscapeSqlValue(pipeSchedule) + "','" + EscapeSqlValue(couplingName) + "','" + EscapeSqlValue(couplingClass) + "','" + EscapeSqlValue(weldGap) + "','" + EscapeSqlValue(stdLength) + "'," + bCoupling + ",'" + EscapeSqlValue(sizeMin) + "','" + EscapeSqlValue(sizeMax) + "'," + bSizeRange + ")";
            // The insert is sent through ExecuteDataset, and its result is not read.
            SQLiteHelper.ExecuteDataset(strSql, "myTable");


            // useElbowOption and formBendOption are ints, so they are spliced in unquoted while
            // the text values are quoted and escaped.
            string strSql1 = "Insert into RouteSpec_ElbowData (SpecName,ElbowPath,Schedule,BendAngle,UseElbowOption,FormBendOption) values ('" + EscapeSqlValue(specName) + "','" + EscapeSqlValue(defaultElbowName) + "','" + EscapeSqlValue(elbowSchedule) + "','" + EscapeSqlValue(bendAngle) + "'," + useElbowOption + "," + formBendOption + ")";
            SQLiteHelper.ExecuteDataset(strSql1, "myTable");
           
            nRet = 1;

            return nRet;
        }
    
        /// <summary>
        /// Adds one more elbow row under specName without touching RouteSpec_SpecData, and returns
        /// 1 once the insert call returns.
        /// </summary>
        public static int AddNewCustomElbow(string specName, string customElbowName, string customElbowSchedule, string customBendAngle, int useCustomElbowOption, int formBendOption)
        {
            int nRet = -1;

            string strSql1 = "Insert into RouteSpec_ElbowData (SpecName,ElbowPath,Schedule,BendAngle,UseElbowOption,FormBendOption) values ('" + EscapeSqlValue(specName) + "','" + EscapeSqlValue(customElbowName) + "','" + EscapeSqlValue(customElbowSchedule) + "','" + EscapeSqlValue(customBendAngle) + "'," + useCustomElbowOption + "," + formBendOption + ")";
            SQLiteHelper.ExecuteDataset(strSql1, "myTable");

            nRet = 1;

            return nRet;
        }



        /// <summary>
        /// Deletes all rows for specName from both tables, spec rows first, and returns 1 even when
        /// no row matched.
        /// </summary>
        public static int DeleteRouteProperty(string specName)
        {
            int nRet = -1;

            // 1.…get value…
            string strSql = "Delete from RouteSpec_SpecData where SpecName = '" + EscapeSqlValue(specName) + "'";

            SQLiteHelper.ExecuteDataset(strSql, "myTable");

            strSql = "Delete from RouteSpec_ElbowData where SpecName = '" + EscapeSqlValue(specName) + "'";

            SQLiteHelper.ExecuteDataset(strSql, "myTable");
          

            nRet = 1;

            return nRet;
        }

        /// <summary>
        /// Reads column fieldName from every row of the "myTable" result as text, with DBNull
        /// becoming "" through ToString. A null DataSet or missing table gives an empty list, and a
        /// missing column throws from the DataRow indexer. The route-spec methods call it once per
        /// column on the same DataSet, so the lists line up by row.
        /// </summary>
        static private int GetFieldNameList(DataSet ds, string fieldName, out List<string> arrFieldValue)
        {
            arrFieldValue = new List<string>();

            if (ds != null)
            {
                if (ds.Tables["myTable"] != null)
                {
                    DataTable dt = ds.Tables["myTable"];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        string strTemp = dt.Rows[i][fieldName].ToString();
                        arrFieldValue.Add(strTemp);
                    }
                }
            }
            return 0;
        }
       

        #endregion

        #region 单位转换
        /// <summary>
        /// Converts a numeric string between units through meters and rounds to five decimals:
        /// scale by 100000, add 0.5, truncate to int and divide back. So 0.05 m to millimeters
        /// gives 50, and 1 inch to centimeters gives 2.54. Blank input returns "" without parsing;
        /// parsing and the returned text both use the current culture.
        /// </summary>
        static private string ConvertTo(string strSrcValue, e_UnitType eSrcType, e_UnitType eDesType)
        {
            if (strSrcValue == null || strSrcValue.Trim().Equals(""))
            {
                return strSrcValue.Trim();
            }


            //1,先转化为Meter
            double dSrcValue = Convert.ToDouble(strSrcValue);
            double dMeterValue = ConvertToMeter(dSrcValue, eSrcType);

            // The unrounded meter value is returned only for a unit value outside the four cases
            // below.
            double dRetValue = dMeterValue;
            switch (eDesType)
            {
                case e_UnitType.e_Centimeter:
                    // Truncating after adding 0.5 rounds halves up for positive values, for
                    // example 0.0123456 m becomes 1.23456 cm.
                    dRetValue = (int)(dMeterValue * 100 * 100000 + 0.5) / 100000.0;
                    break;
                case e_UnitType.e_Inch:
                    dRetValue = (int)(dMeterValue / 0.0254 * 100000 + 0.5) / 100000.0;
                    break;
                case e_UnitType.e_Millimeter:
                    dRetValue = (int)(dMeterValue * 1000 * 100000 + 0.5) / 100000.0;
                    break;
                case e_UnitType.e_Meter:
                    dRetValue = (int)(dMeterValue * 100000 + 0.5) / 100000.0;
                    break;

            }


            return dRetValue.ToString();
        }

        /// <summary>
        /// Scales to meters: centimeters by 0.01, inches by 0.0254, millimeters by 0.001. e_Meter
        /// matches no case and is returned as is.
        /// </summary>
        static private double ConvertToMeter(double dSrcValue, e_UnitType eSrcType)
        {

            double dMeterValue = dSrcValue;

            switch (eSrcType)
            {
                case e_UnitType.e_Centimeter:
                    dMeterValue = dSrcValue * 0.01;
                    break;
                case e_UnitType.e_Inch:
                    dMeterValue = dSrcValue * 0.0254;
                    break;
                case e_UnitType.e_Millimeter:
                    dMeterValue = dSrcValue * 0.001;
                    break;

            }

            return dMeterValue;
        }
        #endregion

        /// <summary>
        /// Parses the text as a decimal in the current culture and writes it back in en-US "G"
        /// format, so "1,5" under a comma-decimal culture becomes "1.5". Text that doesn't parse
        /// comes back unchanged, and decimal keeps trailing zeros, so "2.50" stays "2.50".
        /// </summary>
        public static string convertDecimalValueToEnglishLanguageDecimalValue(string inputString)
        {
            CultureInfo englishCultureInfo = new CultureInfo("en-US", false);
            decimal rawDecimalValue;
            string strResult = inputString;
            if(decimal.TryParse(inputString,out rawDecimalValue))
            { 
                strResult = rawDecimalValue.ToString("G",englishCultureInfo); 
            }

            return strResult;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside '...' in SQL, so it's becomes
        /// it''s. null returns null, which string concatenation turns into empty text between the
        /// quotes.
        /// </summary>
        private static string EscapeSqlValue(string strValue)
        {
            if (strValue == null)
            {
                return null;
            }

            return strValue.Replace("'", "''");
        }

        /// <summary>
        /// Called for each size part. Text that parses as an invariant floating number (sign,
        /// decimal point and exponent allowed, no thousands separator) becomes its round-trip form,
        /// so "2.50" becomes 2.5 and "1e2" becomes 100. Anything else becomes a quoted, escaped
        /// string such as 'DN50'.
        /// </summary>
        private static string ToSqlNumberLiteral(string strValue)
        {
            double dValue;
            string strTrimmed = strValue.Trim();
            if (double.TryParse(strTrimmed, NumberStyles.Float, CultureInfo.InvariantCulture, out dValue))
            {
                return dValue.ToString("R", CultureInfo.InvariantCulture);
            }

            return "'" + EscapeSqlValue(strTrimmed) + "'";
        }

        /// <summary>
        /// Quotes a name as a SQLite identifier by wrapping it in double quotes and doubling any
        /// inner ones; null returns null.
        /// </summary>
        private static string QuoteSqlIdentifier(string strName)
        {
            if (strName == null)
            {
                return null;
            }

            return "\"" + strName.Replace("\"", "\"\"") + "\"";
        }
    
    
    }

   
    
}
