using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Xml;
using System.Reflection;
using SQLiteManager.ComDB;

namespace SQLiteManager.Utility
{
    /// <summary>
    /// Xml utility class.
    /// </summary>
    public class XmlUtility
    {
        public XmlUtility()
        { }

        /// <summary>
        /// Create datatable and data base file
        /// </summary>
        /// <param name="xmlDoc">Xml document parsed from rd.xml</param>
        /// <param name="strDBPath">Database file path</param>
        /// <returns>0 - Success; other - fail</returns>
        public int CreateDBFromXml(XmlDocument xmlDoc, string strDBPath)
        {
            int nRet = 0;

            try
            {
                if (null != xmlDoc)
                {
                    // Several PipingLibDB elements each get their own file under strDBPath; a
                    // document with none returns 0 without creating anything.
                    XmlNodeList dbNodes = xmlDoc.GetElementsByTagName("PipingLibDB");

                    foreach (XmlNode dbNode in dbNodes)
                    {
                        nRet = CreateDataBase(dbNode, strDBPath);
                        if (nRet != 0)
                        {
                            return nRet;
                        }

                        // Only element children are tables; comments and text nodes between
                        // them are skipped.
                        XmlNodeList tableNodes = dbNode.SelectNodes("*");

                        foreach (XmlNode tableNode in tableNodes)
                        {
                            nRet = CreateDBTable(tableNode);
                            if (nRet != 0)
                            {
                                return nRet;
                            }
                        }
                    }
                }
                else
                {
                    nRet = -1;
                }
            }
            catch
            {
                // Any exception, including a missing Name attribute on a table node, becomes -100,
                // and tables created before it stay in place.
                nRet = -100;
            }

            return nRet;
        }

        /// <summary>
        /// Create route properties tables from rd.xml
        /// </summary>
        /// <param name="xmlDoc">Xml document parsed from rd.xml</param>
        /// <param name="strDBPath">Database file path</param>
        /// <returns>0 - Success; other - fail</returns>
        public int CreateRoutePropertiesTablesFromXml(XmlDocument xmlDoc, string strDBPath)
        {
            int nRet = 0;

            try
            {
                if (null != xmlDoc)
                {
                    XmlNodeList dbNodes = xmlDoc.GetElementsByTagName("PipingLibDB");

                    foreach (XmlNode dbNode in dbNodes)
                    {
                        XmlNodeList tableNodes = dbNode.SelectNodes("*");

                        foreach (XmlNode tableNode in tableNodes)
                        {
                            try
                            {
                                // The inner catch makes a table node without attributes or without
                                // Name return -1 at once, instead of -100 from the outer catch.
                                string strTableName = tableNode.Attributes.GetNamedItem("Name").Value;
                                if (strTableName.Equals("RouteSpec_SpecData") || strTableName.Equals("RouteSpec_ElbowData"))
                                {
                                    /*
                                     * trigger route properties tables creation.
                                     * drop tables and create again for updating.
                                    */
                                    bool bIs = UtilityFunction.IsTableExistInDataBase(strTableName);
                                    // The table is dropped first so that it can be rebuilt from
                                    // the current XML; a failed drop stops the run before anything
                                    // is created.
                                    if (bIs)
                                    {
                                        nRet = UtilityFunction.DropTable(strTableName);
                                        if (nRet != 0)
                                        {
                                            return nRet;
                                        }
                                    }

                                    // A failed route table stops the run, so a later success
                                    // cannot hide it.
                                    nRet = CreateRoutePropertiesTable(tableNode);
                                    if (nRet != 0)
                                    {
                                        return nRet;
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                return -1;
                            }
                        }
                    }
                }
                else
                {
                    nRet = -1;
                }
            }
            catch
            {
                nRet = -100;
            }

            return nRet;
        }

        /// <summary>
        /// Create user defined tables from xml
        /// </summary>
        /// <param name="xmlDoc">Xml document which includes user defined tables information</param>
        /// <returns>0 - Success; Other - Fail</returns>
        public int CreateUnExistDataBaseTable(XmlDocument xmlDoc)
        {
            int nRet = 0;

            try
            {
                if (null != xmlDoc)
                {
                    XmlNodeList dbNodes = xmlDoc.GetElementsByTagName("PipingLibDB");
                    foreach (XmlNode dbNode in dbNodes)
                    {
                        XmlNodeList tableNodes = dbNode.SelectNodes("*");

                        foreach (XmlNode tableNode in tableNodes)
                        {
                            nRet = CreateUnExistDataBaseTable(tableNode);
                            if (nRet != 0)
                            {
                                return nRet;
                            }
                        }
                    }
                }
                else
                {
                    nRet = -1;
                }
            }
            catch
            {
                nRet = -100;
            }

            return nRet;
        }

        /// <summary>
        /// Filling "Component_Type" database table
        /// </summary>
        /// <param name="xmlDoc">Xml document which includes component type information</param>
        /// <param name="ResLib">Assembly for reading the resource string of component type</param>
        /// <returns>0 - Success; Other - Fail</returns>
        public int FillComponentTypeTable(XmlDocument xmlDoc, System.Reflection.Assembly ResLib)
        {
            // GetElementsByTagName searches the whole document, so ComponentType elements are
            // found at any depth.
            XmlNodeList nodeComponentType = xmlDoc.GetElementsByTagName("ComponentType");
            List<string> lstComponentName = new List<string>();
            for (int i = 0; i < nodeComponentType.Count; i++)
            {
                XmlNode tempNode = nodeComponentType[i];
                string strTypeName = tempNode.Attributes.GetNamedItem("Name").Value;
                string strValue = tempNode.Attributes.GetNamedItem("value").Value;
                string strResID = tempNode.Attributes.GetNamedItem("ResStrId").Value;
                // With a null ResLib this returns an empty string, and the UserName column is then
                // stored as empty text.
                string userName = LoadResource(strResID, ResLib);

                string[] arrColumnType = new string[3] { "Type", "FittingDescription", "UserName" };
                string[] arrValueType = new string[3] { strValue, strTypeName, userName };
                if (!lstComponentName.Contains(strTypeName))
                {
                    // A failed insert stops filling and returns -1.
                    if (-1 == InsertOneRow("Component_Type", arrColumnType, arrValueType))
                    {
                        return -1;
                    }
                    XmlNodeList subNodeList = tempNode.ChildNodes;
                    for (int j = 0; j < subNodeList.Count; j++)
                    {
                        XmlNode subNode = subNodeList[j];
                        if (subNode.Name.Equals("SubComponent"))
                        {
                            string strSubTypeName = subNode.Attributes.GetNamedItem("Name").Value;
                            string strResId = subNode.Attributes.GetNamedItem("ResStrId").Value;
                            string strVisioName = LoadResource(strResId, ResLib);

                            string[] arrColumnSubType = new string[5] { "Type", "FittingDescription", "UserName", "VisioName", "IsUserAdded" };
                            // The resource string is written to both UserName and VisioName;
                            // IsUserAdded "0" marks rows that came from the XML.
                            string[] arrValueSubType = new string[5] { strValue, strSubTypeName, strVisioName, strVisioName, "0" };

                            if (-1 == InsertOneRow("Component_SubType", arrColumnSubType, arrValueSubType))
                            {
                                return -1;
                            }
                        }
                    }
                    lstComponentName.Add(strTypeName);
                }
            }

            return 0;
        }

        #region Private Functions

        /// <summary>
        /// Load the resource from the Assembly
        /// </summary>
        /// <param name="strResource">Resource string to be load</param>
        /// <param name="ResLib">Resource assembly</param>
        /// <returns>Loaded resource string</returns>
        private string LoadResource(string strResource, System.Reflection.Assembly ResLib)
        {
            string strResult = "";

            if (null == ResLib)
            {
                return strResult;
            }

            // Takes the property from the first type the assembly defines, so the resource class
            // has to come first in GetTypes() order; a missing property leaves RSP null and the
            // following call throws.
            PropertyInfo RSP = ResLib.GetTypes()[0].GetProperty(strResource);
            // The assembly object is passed as the instance, so this works only for static
            // properties, whose instance argument is ignored.
            object tempObj = RSP.GetValue(ResLib, null);
            if (null != tempObj)
            {
                // A value that is not a string becomes null through "as", and null is then
                // returned rather than the initial empty string.
                strResult = tempObj as string;
            }

            return strResult;
        }

        /// <summary>
        /// Insert one row with match column name and row value
        /// </summary>
        /// <param name="strTableName">Table Name</param>
        /// <param name="arrColumnName">Column name array</param>
        /// <param name="arrRowValue">Row value array</param>
        /// <returns>-1 - Fail;Otherwise - the number of rows changed</returns>
        private int InsertOneRow(string strTableName, string[] arrColumnName, string[] arrRowValue)
        {
            int nRet = -1;

            try
            {
                // verify that the input pramaters are valid
                if (0 == arrRowValue.Length)
                {
                    return 0;
                }

                // construct SQL excute command
                string strExcute = "INSERT INTO [" + strTableName + "](";
                for (int i = 0; i < arrColumnName.Length; i++)
                {
                    if (i == (arrColumnName.Length - 1))
                    {
                        strExcute += "[" + arrColumnName[i] + "])";
                    }
                    else
                    {
                        strExcute += "[" + arrColumnName[i] + "],";
                    }
                }
                strExcute += " VALUES('";

                // process one row
                for (int i = 0; i < arrRowValue.Length; i++)
                {
                    // A null value is written as an empty string, and single quotes are doubled so
                    // they stay inside the literal.
                    string strRowValue = (arrRowValue[i] ?? "").Replace("'", "''");
                    if (i == (arrRowValue.Length - 1))
                    {
                        strExcute += strRowValue + "')";
                    }
                    else
                    {
                        strExcute += strRowValue + "','";
                    }
                }

                nRet = SQLiteHelper.ExecuteNonQuery(strExcute);
            }
            catch
            {
            }

            return nRet;
        }

        /// <summary>
        /// Create Data Table in Existing DataBase
        /// </summary>
        /// <param name="tableNode">Xml Table Node</param>
        /// <returns>0 - Success; other - fail</returns>
        private int CreateUnExistDataBaseTable(XmlNode tableNode)
        {
            int nRet = 0;

            try
            {
                string strTableName = tableNode.Attributes.GetNamedItem("Name").Value;
                bool isTableExist = UtilityFunction.IsTableExistInDataBase(strTableName);
                if (isTableExist)
                {
                    // An existing table counts as success and is not compared with its XML
                    // definition.
                    return nRet;
                }

                #region Process tables defined in <PABackendDB>
                if (strTableName.Equals("RouteSpec_SpecData") || strTableName.Equals("RouteSpec_ElbowData"))
                {
                    return CreateRoutePropertiesTable(tableNode);
                }
                #endregion

                #region process tables defined in xml only

                // first get the primary key field name
                // here we suppose that each table has one primary key field only
                // the "PipeLengthSoln" table does not have auto increment primary field
                string strPrimaryField = "";
                bool isAutoIncrement = false;
                // Only the first PrimaryKey element counts; with none, strPrimaryField stays empty
                // and no column gets PRIMARY KEY.
                foreach (XmlNode childNode in tableNode.ChildNodes)
                {
                    string strNodeName = childNode.Name;
                    if (0 == string.CompareOrdinal(strNodeName, "PrimaryKey"))
                    {
                        strPrimaryField = childNode.Attributes.GetNamedItem("FieldName").Value;

                        // if "PipeLengthSoln"(one table defined in rd.xml) is action,
                        // then many other tables data need deleted. it is hard to maintain. so here
                        // we make it fix primary key field.
                        string strAutoInc = childNode.Attributes.GetNamedItem("AutoIncrement").Value;
                        if (0 != string.CompareOrdinal(strAutoInc, "1"))
                        {
                            // this table(e.g. PipeLengthSoln) don't need auto increment
                            break;
                        }
                        isAutoIncrement = true;
                        break;
                    }
                }

                // second we process the field and index elements
                // create the whole create table statement
                string strCreTable = "CREATE TABLE " + "[" + strTableName + "]" + "(";
                List<string> strIndexFieldArray = new List<string>();
                List<string> strIndexname = new List<string>();
                // create table statement processes each child node in table node
                foreach (XmlNode childNode in tableNode.ChildNodes)
                {
                    string strNodeName = childNode.Name;
                    if (0 == string.CompareOrdinal(strNodeName, "Field"))
                    {
                        // process for field nodes
                        string strFieldName = childNode.Attributes.GetNamedItem("Name").Value;
                        string strFieldType = childNode.Attributes.GetNamedItem("DataType").Value;

                        string strNullable = childNode.Attributes.GetNamedItem("IsCanNull").Value;
                        // Any value other than "0", including an empty one, makes the column
                        // nullable.
                        bool isNullable = strNullable == "0" ? false : true;

                        strCreTable += "[" + strFieldName + "] ";

                        // for sqlite database, the column type don't have length infomation
                        // such as VARCHAR(255). if we want to store the length infor, we must
                        // have another column field to accomplish it.
                        strCreTable += strFieldType;

                        if (!isNullable)
                        {
                            strCreTable += " NOT NULL";
                        }

                        if (0 == string.CompareOrdinal(strFieldName, strPrimaryField))
                        {
                            strCreTable += " PRIMARY KEY";

                            // only primary key can have auto increment
                            if (isAutoIncrement)
                            {
                                // SQLite accepts AUTOINCREMENT only on an INTEGER PRIMARY KEY, so
                                // the DataType has to be INTEGER here or the CREATE fails.
                                strCreTable += " AUTOINCREMENT";
                            }
                        }

                        // If this is the last Field node, we don't add a colution
                        // after its definition
                        if (null == childNode.SelectSingleNode("following-sibling::Field"))
                        {
                            strCreTable += ")";
                            strCreTable += ";";
                        }
                        else
                        {
                            strCreTable += ",";
                        }
                        //end of processing field node
                    }
                    else if (0 == string.CompareOrdinal(strNodeName, "Index"))
                    {
                        // process for index node
                        // first get the necessary information from the node attribute
                        string strFieldName = childNode.Attributes.GetNamedItem("FieldName").Value;
                        strIndexFieldArray.Add(strFieldName);

                        string strIndexName = childNode.Attributes.GetNamedItem("IndexName").Value;
                        strIndexname.Add(strIndexName);
                        // end of processing index node
                    }
                }

                // create indexes for tables
                for (int nCountIndex = 0; nCountIndex < strIndexFieldArray.Count; ++nCountIndex)
                {
                    string strName = strIndexFieldArray[nCountIndex];
                    string strIndex = strIndexname[nCountIndex];
                    strCreTable += "\n";

                    strCreTable += "CREATE INDEX [" + strIndex + "] ON [" + strTableName + "](";
                    strCreTable += "[" + strName + "]" + ");";
                }

                // query the SQL
                nRet = SQLiteHelper.ExecuteNonQuery(strCreTable) == -1 ? -1 : 0;
                #endregion
            }
            catch
            {
                nRet = -100;
            }

            return nRet;
        }

        /// <summary>
        /// Create route properties tables
        /// </summary>
        /// <param name="tableNode">Xml Node</param>
        /// <returns>0 - Success; other - fail</returns>
        private int CreateRoutePropertiesTable(XmlNode tableNode)
        {
            int nRet = 0;

            try
            {
                string strTableName = tableNode.Attributes.GetNamedItem("Name").Value;

                string strPrimaryKeyName = "";
                string strUniqueKeyName = "";
                bool isUniqueKeySet, isPrimaryKeySet;
                isUniqueKeySet = isPrimaryKeySet = false;
                bool isAutoIncrement = false;

                foreach (XmlNode childNode in tableNode.ChildNodes)
                {
                    string strNodeName = childNode.Name;
                    if (!isPrimaryKeySet && 0 == string.CompareOrdinal(strNodeName, "PrimaryKey"))
                    {
                        strPrimaryKeyName = childNode.Attributes.GetNamedItem("FieldName").Value;
                        // this table(e.g. PipeLengthSoln) don't need auto increment
                        string strAutoInc = childNode.Attributes.GetNamedItem("AutoIncrement").Value;
                        if (0 == string.CompareOrdinal(strAutoInc, "1"))
                        {
                            isAutoIncrement = true;
                        }
                        isPrimaryKeySet = true;
                    }
                    else if (!isUniqueKeySet && 0 == string.CompareOrdinal(strNodeName, "UniqueKey"))
                    {
                        strUniqueKeyName = childNode.Attributes.GetNamedItem("FieldName").Value;
                        isUniqueKeySet = true;
                    }

                    // SpecData stops scanning once it has one primary key and one unique key;
                    // ElbowData stops at its primary key, so a UniqueKey after it is not recorded.
                    if (strTableName.Equals("RouteSpec_SpecData") && (false != isUniqueKeySet) && (false != isPrimaryKeySet))
                    {
                        break;
                    }

                    if (strTableName.Equals("RouteSpec_ElbowData") && (false != isPrimaryKeySet))
                    {
                        break;
                    }
                }

                string strCreTable = "CREATE TABLE " + "[" + strTableName + "]" + "(";

                // create table statement processes each child node in table node
                int nNodeIndex = 1;
                foreach (XmlNode childNode in tableNode.ChildNodes)
                {
                    string strNodeName = childNode.Name;
                    string strFieldName = "";
                    if (0 == string.CompareOrdinal(strNodeName, "Field"))
                    {
                        // process for field nodes
                        strFieldName = childNode.Attributes.GetNamedItem("Name").Value;
                        string strFieldType = childNode.Attributes.GetNamedItem("DataType").Value;

                        string strIsNull = childNode.Attributes.GetNamedItem("IsCanNull").Value;
                        bool bIsNull = strIsNull == "0" ? false : true;

                        // Every Field here must carry a DEFAULT attribute, empty when there is
                        // none; the text is inserted into the SQL unquoted, so string defaults
                        // need their quotes in the XML.
                        string strDefault = childNode.Attributes.GetNamedItem("DEFAULT").Value;

                        strCreTable += "[" + strFieldName + "] ";

                        strCreTable += strFieldType;
                        if (0 != strDefault.Length)
                        {
                            strCreTable += " DEFAULT " + strDefault;
                        }

                        if (!bIsNull)
                        {
                            strCreTable += " NOT NULL";
                        }
                    }
                    else if ((0 == string.CompareOrdinal(strNodeName, "PrimaryKey")) || (0 == string.CompareOrdinal(strNodeName, "UniqueKey")))
                    {
                        strFieldName = childNode.Attributes.GetNamedItem("FieldName").Value;
                        // A key element whose FieldName matches neither recorded key adds no
                        // column, but it still gets the separator, which leaves ",," in the
                        // statement.
                        if (0 == string.CompareOrdinal(strFieldName, strPrimaryKeyName))
                        {
                            //only process primary key
                            string strFieldType = childNode.Attributes.GetNamedItem("DataType").Value;

                            string strIsNull = childNode.Attributes.GetNamedItem("IsCanNull").Value;
                            bool bIsNull = strIsNull == "0" ? false : true;

                            strCreTable += "[" + strFieldName + "] ";

                            // for sqlite database, the column type don't have length infomation
                            // such as VARCHAR(255). if we want to store the length infor, we must
                            // have another column field to accomplish it.
                            strCreTable += strFieldType;

                            strCreTable += " PRIMARY KEY";

                            // only primary key can have auto increment
                            if (isAutoIncrement)
                            {
                                strCreTable += " AUTOINCREMENT";
                            }

                            if (!bIsNull)
                            {
                                strCreTable += " NOT NULL";
                            }
                        }
                        else if (0 == string.CompareOrdinal(strFieldName, strUniqueKeyName))
                        {
                            //only process unique key
                            string strFieldType = childNode.Attributes.GetNamedItem("DataType").Value;

                            string strNullable = childNode.Attributes.GetNamedItem("IsCanNull").Value;
                            bool isNullable = strNullable == "0" ? false : true;

                            strCreTable += "[" + strFieldName + "] ";

                            strCreTable += strFieldType;

                            strCreTable += " UNIQUE";

                            if (!isNullable)
                            {
                                strCreTable += " NOT NULL";
                            }
                        }
                    }
                    // If this is the las node, we don't add a colution
                    // after its definition
                    if (nNodeIndex == tableNode.ChildNodes.Count)
                    {
                        strCreTable += ")";
                        strCreTable += ";";
                        break;
                    }
                    else
                    {
                        strCreTable += ",";
                    }
                    ++nNodeIndex;
                } // End of For

                // query the SQL
                nRet = SQLiteHelper.ExecuteNonQuery(strCreTable) == -1 ? -1 : 0;
            }
            catch
            {
                nRet = -100;
            }

            return nRet;
        }

        /// <summary>
        /// Create SQLite database file
        /// </summary>
        /// <param name="dbNode">Xml node for the data base</param>
        /// <param name="strDBPath">Data base file path</param>
        /// <returns>0 - Success; Other - fail</returns>
        private int CreateDataBase(XmlNode dbNode, string strDBPath)
        {
            int nRet = 0;

            try
            {
                // first check if there is file already exist
                // we don't make sure the database file is real database file.
                // if there are anything in this name, we delete it and created again
                string strDatabaseName = dbNode.Attributes.GetNamedItem("Name").Value;
                // Plain concatenation with no separator, so strDBPath has to end in a directory
                // separator, as in "C:\\lib\\" + "p.db".
                string strFileExist = strDBPath + strDatabaseName;//User can set the database file in different directory, by modifing the variable strDBPath

                if (System.IO.File.Exists(strFileExist))
                {
                    System.IO.File.Delete(strFileExist);
                }

                // create new database file
                SQLiteConnection.CreateFile(strFileExist);
            }
            catch
            {
                nRet = -100;
            }

            return nRet;
        }

        /// <summary>
        /// Create SQLite database table
        /// </summary>
        /// <param name="tableNode">Xml node for data base table</param>
        /// <returns>0 - Success; Other - fail</returns>
        private int CreateDBTable(XmlNode tableNode)
        {
            int nRet = 0;

            try
            {
                string strTableName = tableNode.Attributes.GetNamedItem("Name").Value;

                #region Drop old tables
                bool isTableExist = UtilityFunction.IsTableExistInDataBase(strTableName);
                if (isTableExist)
                {
                    // First delete the old table
                    nRet = UtilityFunction.DropTable(strTableName);
                    if (nRet != 0)
                    {
                        return nRet;
                    }
                }
                #endregion

                #region Process tables defined in <PABackendDB>
                // Route tables go to their own builder after the drop, which follows the same
                // rebuild behaviour.
                if (strTableName.Equals("RouteSpec_SpecData") || strTableName.Equals("RouteSpec_ElbowData"))
                {
                    //trigger create route properties tables
                    return CreateRoutePropertiesTable(tableNode);
                }
                #endregion

                #region process tables defined in xml only

                // first get the primary key field name
                // here we suppose that each table has one primary key field only
                // the "PipeLengthSoln" table does not have auto increment primary field
                string strPrimaryField = "";
                bool isAutoIncrement = false;
                foreach (XmlNode childNode in tableNode.ChildNodes)
                {
                    string strNodeName = childNode.Name;
                    if (0 == string.CompareOrdinal(strNodeName, "PrimaryKey"))
                    {
                        strPrimaryField = childNode.Attributes.GetNamedItem("FieldName").Value;

                        // if "PipeLengthSoln"(one table defined in rd.xml) is action,
                        // then many other tables data need deleted. it is hard to maintain. so here
                        // we make it fix primary key field.
                        string strAutoInc = childNode.Attributes.GetNamedItem("AutoIncrement").Value;
                        if (0 != string.CompareOrdinal(strAutoInc, "1"))
                        {
                            // this table(e.g. PipeLengthSoln) don't need auto increment
                            break;
                        }
                        isAutoIncrement = true;
                        break;
                    }
                }

                // second we process the field and index elements
                // create the whole create table statement
                string strCreTable = "CREATE TABLE " + "[" + strTableName + "]" + "(";
                List<string> strIndexFieldArray = new List<string>();
                List<string> strIndexname = new List<string>();
                // create table statement processes each child node in table node
                foreach (XmlNode childNode in tableNode.ChildNodes)
                {
                    string strNodeName = childNode.Name;
                    if (0 == string.CompareOrdinal(strNodeName, "Field"))
                    {
                        // process for field nodes
                        string strFieldName = childNode.Attributes.GetNamedItem("Name").Value;
                        string strFieldType = childNode.Attributes.GetNamedItem("DataType").Value;

                        string strNullable = childNode.Attributes.GetNamedItem("IsCanNull").Value;
                        bool isNullable = strNullable == "0" ? false : true;

                        strCreTable += "[" + strFieldName + "] ";

                        // for sqlite database, the column type don't have length infomation
                        // such as VARCHAR(255). if we want to store the length infor, we must
                        // have another column field to accomplish it.
                        strCreTable += strFieldType;

                        if (!isNullable)
                        {
                            strCreTable += " NOT NULL";
                        }

                        if (0 == string.CompareOrdinal(strFieldName, strPrimaryField))
                        {
                            strCreTable += " PRIMARY KEY";

                            // only primary key can have auto increment
                            if (isAutoIncrement)
                            {
                                strCreTable += " AUTOINCREMENT";
                            }
                        }

                        // If this is the last Field node, we don't add a colution
                        // after its definition
                        if (null == childNode.SelectSingleNode("following-sibling::Field"))
                        {
                            strCreTable += ")";
                            strCreTable += ";";
                        }
                        else
                        {
                            strCreTable += ",";
                        }
                        //end of processing field node
                    }
                    else if (0 == string.CompareOrdinal(strNodeName, "Index"))
                    {
                        // process for index node
                        // first get the necessary information from the node attribute
                        string strFieldName = childNode.Attributes.GetNamedItem("FieldName").Value;
                        strIndexFieldArray.Add(strFieldName);

                        string strIndexName = childNode.Attributes.GetNamedItem("IndexName").Value;
                        strIndexname.Add(strIndexName);
                        // end of processing index node
                    }
                }

                // create indexes for tables
                for (int nCountIndex = 0; nCountIndex < strIndexFieldArray.Count; ++nCountIndex)
                {
                    string strName = strIndexFieldArray[nCountIndex];
                    string strIndex = strIndexname[nCountIndex];
                    strCreTable += "\n";

                    strCreTable += "CREATE INDEX [" + strIndex + "] ON [" + strTableName + "](";
                    strCreTable += "[" + strName + "]" + ");";
                }

                // query the SQL
                nRet = SQLiteHelper.ExecuteNonQuery(strCreTable) == -1 ? -1 : 0;
                #endregion
            }
            catch
            {
                nRet = -100;
            }

            return nRet;
        }
        #endregion
    }
}
