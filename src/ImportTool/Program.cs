/*
 * Stores a list of machine favourites in an XML file beside the executable and copies Windows
 * event log entries into a SQL Server table. CheckFavourites, PopulateCombo and AddToFavourites
 * each reload that file from disk, so nothing is cached between calls; the two private recursive
 * walkers search the loaded tree by element name and "name" attribute. Import runs in a fixed
 * order: parse the log, connect (under impersonation for Windows authentication), check whether
 * the table exists, ask the user how to handle an existing table, create the table if needed, then
 * insert row by row. Errors are written through writeLog and reported as a return value rather
 * than thrown.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Text;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Security.Principal;

namespace ImportTool
{
    public class CImport
    {
        public const string NODE_PARENT = "Machines";
        /// <summary>
        /// The leading backslash is needed because Application.StartupPath has no trailing
        /// separator; the full path is always built by concatenating the two.
        /// </summary>
        private const string FilePath = @"\MachineList.xml";
        /// <summary>
        /// Written when PopulateCombo finds no file, so later loads see an empty Machines root
        /// instead of failing.
        /// </summary>
        private const string XML_TEMPLATE = "<?xml version='1.0' encoding='utf-8'?><Machines></Machines>";

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            frmImport m = new frmImport();
            // The form's Load handler is attached here, before Application.Run, so it fires when
            // the form is first shown.
            m.Load += new EventHandler(m.frmImport_OnLoad);

            Application.Run(m);
        }
 
        /// <summary>
        /// Returns true when an element named type with a "name" attribute equal to s exists
        /// anywhere below the root. A missing or malformed file goes to the catch and yields false,
        /// so "no file" and "not found" look the same to callers.
        /// </summary>
        public bool CheckFavourites(string s, string type)
        {

            XmlTextReader xmlreader = null;
            try
            {
                xmlreader = new XmlTextReader(File.OpenRead(Application.StartupPath.ToString() + FilePath));
                xmlreader.WhitespaceHandling = WhitespaceHandling.None;
                // Setting the resolver to null stops the reader from fetching external DTDs or
                // entities while loading.
                xmlreader.XmlResolver = null;
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.Load(xmlreader);
                // The reader is closed straight after Load so the file handle is released before
                // the tree is searched; the catch closes it only when Load threw first.
                xmlreader.Close();

                XmlNode nodo = xmldoc.DocumentElement;

                if (this.CheckChildren(s,type, nodo, 1))
                {
                    return true;
                    
                }
                return false;

            }
            catch
            {
                if (xmlreader != null)
                    xmlreader.Close();
                return false;

            }
        }

        /// <summary>
        /// The combo is filled by appending items, not by clearing it, so calling this twice lists
        /// each favourite twice. Returns false on any load error, leaving the combo unchanged.
        /// </summary>
        public bool PopulateCombo(ref ComboBox m, string type)
        {
               XmlTextReader xmlreader = null;
               try
               {
                    //if the xml file aint found then create a new one and write to it
                    if (!File.Exists(Application.StartupPath.ToString() + FilePath))
                    {
                         File.WriteAllText(Application.StartupPath.ToString() + FilePath, XML_TEMPLATE);
                    }

                    xmlreader = new XmlTextReader(File.OpenRead(Application.StartupPath.ToString() + FilePath));
                    xmlreader.WhitespaceHandling = WhitespaceHandling.None;
                    xmlreader.XmlResolver = null;
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.Load(xmlreader);
                    xmlreader.Close();

                    XmlNode nodo = xmldoc.DocumentElement;
                    
                    AddWithChildren(ref m, type, nodo, 1);

                    return true;

               }
              catch
              {
                   if (xmlreader != null)
                        xmlreader.Close();
                   return false;
      
              }

         }

        /// <summary>
        /// The name attribute of xnod is added once for each of its child nodes. AddToFavourites
        /// gives each favourite exactly one text child (its timestamp), so a favourite written by
        /// it is listed once, while an element with no children is never listed.
        /// </summary>
        private void AddWithChildren(ref ComboBox m, string type, XmlNode xnod, Int32 intLevel)
        {
            if (xnod.NodeType == XmlNodeType.Element)
            {
                if (xnod.HasChildNodes)
                {
                    XmlNode xnodWorking = xnod.FirstChild;

                    while (xnodWorking != null)
                    {
                        // Recursion happens before the attribute check, so entries nested deeper
                        // are added before their parent's name.
                        AddWithChildren(ref m, type, xnodWorking, intLevel + 1);

                        if (xnod.Attributes.Count > 0)
                        {
                            if (xnod.Name.ToString() == type)
                            {
                                m.Items.Add(xnod.Attributes.GetNamedItem("name").Value.ToString());
                            }
                        }

                        xnodWorking = xnodWorking.NextSibling;


                    }
                }
            }

        }

        /// <summary>
        /// Appends a new element of the given type, named s and holding the current time, under the
        /// Machines root, then rewrites the whole file. It adds the entry without checking for an
        /// existing one; CheckFavourites does that lookup.
        /// </summary>
        public bool AddToFavourites(string s, string type)
        {
           
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                XmlDocument xmldocTemp = new XmlDocument();
                
                string sLine;

                //read the original file into a single string, trimming each line
                StreamReader sr = new StreamReader(Application.StartupPath.ToString() + FilePath);
                StringBuilder sb = new StringBuilder();

               
                while ((sLine = sr.ReadLine()) != null)
                {
                    // Trimming and joining the lines removes indentation and line breaks, so they
                    // don't load as whitespace text nodes that would become extra children for the
                    // walkers to loop over.
                    sb.Append(sLine.Trim()); 
                }

                //now create a new xmlreader based on the string we created 
                StringReader strmreader = new StringReader(sb.ToString());
                XmlTextReader xmlreader = new XmlTextReader(strmreader);
                xmlreader.XmlResolver = null;

                sr.Close();

                //now load the string into the document
                xmldocTemp.Load(xmlreader);
                xmlreader.Close();

                //create the new elemnt
                XmlElement oEl = xmldocTemp.CreateElement(type);

                //name the element
                XmlAttribute oAttr = xmldocTemp.CreateAttribute("name");
                oAttr.Value = s;
                oEl.SetAttributeNode(oAttr);

                //add the date/time the entry was added
                oEl.InnerText = DateTime.Now.ToString();

                //append the element to the doc
                XmlNode root = xmldocTemp.GetElementsByTagName(NODE_PARENT)[0];
                string tag = root.Name;
                if (tag != NODE_PARENT)
                {
                        return false;
                }
                root.AppendChild(oEl);

                //reset the file pointers and save it back to the original location	
                FileStream s2 = new FileStream(Application.StartupPath.ToString() + FilePath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                xmldocTemp.Save(s2);
                s2.Close();


            }
            catch (Exception ex)
            {
                writeLog(ex.Message.ToString() + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return false;

            }
            return true;
        }

        /// <summary>
        /// "log.txt" is a relative path, so it resolves against the current working directory
        /// rather than StartupPath. Failures while logging are only printed to the console and
        /// never reach the caller.
        /// </summary>
        public void writeLog(string message)
        {
            try
            {
                string _LogFile;

               _LogFile = "log.txt";
                

                StreamWriter sw = null;
                if (File.Exists(_LogFile))
                {
                    sw = File.AppendText(_LogFile);
                }
                else
                {
                    sw = File.CreateText(_LogFile);
                }
                sw.WriteLine(DateTime.Now.ToString() + " " + message);
                sw.Close();
            }
            catch (Exception ex)
            {
                Console.Out.WriteLine("Error in writing log :" + ex.Message);
            }
        }
       
        //check if the machine has already been added
        private bool CheckChildren(string s, string type, XmlNode xnod, Int32 intLevel)
        {
            if (xnod.NodeType == XmlNodeType.Element)
            {
                if (xnod.HasChildNodes)
                {
                    XmlNode xnodWorking = xnod.FirstChild;

                    while (xnodWorking != null)
                    {
                        if (CheckChildren(s, type, xnodWorking, intLevel + 1))
                        {
                            return true;

                        }
                        if (xnod.Attributes.Count > 0)
                        {
                            if (xnod.Name.ToString() == type)
                            {
                                if (s.ToString() == xnod.Attributes.GetNamedItem("name").Value.ToString())
                                {
                                    return true;

                                }
                            }
                        }
                        xnodWorking = xnodWorking.NextSibling;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Wraps a name in brackets and doubles any closing bracket inside it, so "a]b" becomes
        /// "[a]]b]" and null becomes "[]".
        /// </summary>
        private static string QuoteName(string name)
        {
            return "[" + (name ?? "").Replace("]", "]]") + "]";
        }
      
        /// <summary>
        /// Returns -1 on any failure or cancellation, 0 when the log query matched no entries, and
        /// 1 after every row has been inserted. An empty result returns before any connection or
        /// impersonation is attempted.
        /// </summary>
        public Int32 Import(GetUIInput t)
        {
              
               
                DataTable dt = new DataTable();
                EventLogParser logParser = new EventLogParser();
                try
                {
                    dt = logParser.Parse(t.LogName, t.EventType, t.MachineName, t.FromDate, t.ToDate, t.MaxEntries);
                }
                catch (Exception ex)
                {
                    writeLog("Failed to read the event log: " + ex.Message);
                    return -1;
                }
                if (dt.Rows.Count == 0)
                {
                    return 0;
                }
                
                string connectionString = "";
                // Impersonation is only started on the Windows-authentication path, yet every
                // later exit calls i.Undo() on both paths.
                ImpersonateUser i = new ImpersonateUser();
                SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder();
                csb.DataSource = t.ServerName ?? "";
                csb.InitialCatalog = t.DbName ?? "";
                //impersonate user
                if (!t.chkSQLAuth)
                {
                    try
                    {
                        // Impersonate signals success by returning the string "YES"; any other
                        // value or an exception closes the application's message loop and returns
                        // -1.
                        if (i.Impersonate(t.Domain, t.UserName, t.Password) != "YES")
                        {
                            Console.WriteLine("Error impersonating user.");
                            Application.Exit();
                            return -1;
                        }

                    }
                    catch
                    {
                        Console.WriteLine("Error impersonating user.");
                        Application.Exit();
                        return -1;

                    }

                    // With integrated security the connection opens as the impersonated account,
                    // so impersonation has to succeed before the connection string is used.
                    csb.IntegratedSecurity = true;
                    connectionString = csb.ConnectionString;
                }
                else
                {
                   csb.UserID = t.UserName ?? "";
                   csb.Password = t.Password ?? "";
                   connectionString = csb.ConnectionString;
                }
 

                string fieldnames = "";
                string insertFieldnames = "";
                string tmpStr = "";
                bool newTable = true;
                int tableExists = 0;

                SqlConnection sqlConn = new SqlConnection(connectionString);
                // The table name is passed as a parameter here, so this existence check needs no
                // quoting; the query always returns a single int, 1 or 0, which the cast below
                // relies on.
                SqlCommand sqlCmd = new SqlCommand("IF EXISTS (SELECT 1 FROM sysobjects WHERE name = @name) BEGIN SELECT 1 END ELSE BEGIN SELECT 0 END", sqlConn);
                sqlCmd.Parameters.AddWithValue("@name", t.TableName ?? "");
                
                try
                {
                    if (sqlConn != null && sqlConn.State != ConnectionState.Open)
                    {
                        sqlConn.Open();

                    }
                    tableExists = (int)sqlCmd.ExecuteScalar();
                }
                catch (SqlException ex)
                {
                    i.Undo();

                    sqlConn.Close();
                    writeLog("There was a SQL exception: " + ex.Message);
                    return -1;
                }
                catch (Exception ex)
                {

                    i.Undo();

                    sqlConn.Close();
                    writeLog("Failed to check if table exists: " + ex.Message);
                    return -1;
                }

                try
                {
                     //prompt the user to import to the existing table or to create a new table
                     if (tableExists == 1)
                     {

                          // Yes keeps the existing table and skips CREATE. No offers a new table,
                          // and Cancel at any prompt logs the cancellation and returns -1. When
                          // the table does not exist, no prompt appears and newTable stays true.
                          switch (MessageBox.Show("The specified table '" + t.TableName + "' already exists. Would you like to import to this table?", "Table options", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                          {
                               case DialogResult.No:
                                    DialogResult dr = MessageBox.Show("Would you like to create a new table to import the data to?", "Table options", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                                    if (dr == DialogResult.OK)
                                    {
                                         // The new name is the old one followed by the current
                                         // time with slashes and colons removed and spaces turned
                                         // into underscores; its exact text depends on the current
                                         // culture's date format.
                                         t.TableName = t.TableName + DateTime.Now.ToString().Replace("/", "").Replace(":", "").Replace(" ", "_").ToString();
                                         dr = MessageBox.Show("Data will be imported to this table: " + t.TableName, "Table options", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
                                         if (dr == DialogResult.Cancel)
                                         {
                                              newTable = false;
                                              writeLog("User cancelled");

                                              i.Undo();
                                              sqlConn.Close();
                                              return -1;
                                         }
                                    }
                                    else
                                    {
                                         writeLog("User cancelled");

                                         i.Undo();
                                         sqlConn.Close();
                                         return -1;
                                    }
                                    break;
                               case DialogResult.Yes:
                                    newTable = false;
                                    break;
                               case DialogResult.Cancel:
                                    writeLog("User cancelled");

                                    i.Undo();
                                    sqlConn.Close();
                                    return -1;
                     }       }

                    //Most imports will have duplictaed for example EventLog and Id therefore
                    //if an identitiy column is specified will never have duplicates
                    tmpStr = "CREATE TABLE " + QuoteName(t.TableName) + "(" + QuoteName(t.TableName + "ID") + " INT IDENTITY(1,1) NOT NULL, ";

                    // m and p track the column position: commas go between columns, and ")" closes
                    // the statement after the last one. With columns A and B and table T this
                    // gives "CREATE TABLE [T]([TID] INT IDENTITY(1,1) NOT NULL, [A]
                    // VARCHAR(500),[B] VARCHAR(500))" and fieldnames "[A],[B]".
                    int m = dt.Columns.Count;
                    int p = 0;
                    foreach (DataColumn c in dt.Columns)
                    {
                         if (c.ColumnName != "EntryDate")
                         {
                              tmpStr = tmpStr + "[" + c.ColumnName + "] VARCHAR(500)";
                         }
                         else
                              tmpStr = tmpStr + "[" + c.ColumnName + "] DATETIME";

                         // fieldnames is built even when an existing table is reused, because
                         // every INSERT below needs it in the same column order.
                         fieldnames = fieldnames + "[" + c.ColumnName + "]";

                         p++;
                         if (p < m)
                         {
                              tmpStr = tmpStr + ",";
                              fieldnames = fieldnames + ",";
                         }
                         else
                              tmpStr = tmpStr + ")";

                    }

                    if (newTable)
                    {
                         sqlCmd = new SqlCommand(tmpStr, sqlConn);
                         sqlCmd.ExecuteNonQuery();
                    }


                }
                catch (Exception ex)
                {

                    i.Undo();
                    sqlConn.Close();
                    writeLog(ex.Message);
                    return -1;

                }
               
                foreach (DataRow r in dt.Rows)
                {

                    // Each row gets a fresh command whose parameters @p0, @p1, … line up with
                    // fieldnames by position.
                    tmpStr = "INSERT INTO " + QuoteName(t.TableName) + " (" + fieldnames + ") VALUES (";

                    int p = 0;
                    insertFieldnames = "";
                    sqlCmd = new SqlCommand();
                    sqlCmd.Connection = sqlConn;

                    foreach (DataColumn c in dt.Columns)
                    {
                        if (p > 0)
                        {
                            insertFieldnames = insertFieldnames + ",";
                        }


                        insertFieldnames = insertFieldnames + "@p" + p;
                        // Every value is sent as a string, so SQL Server converts the EntryDate
                        // text into the DATETIME column.
                        sqlCmd.Parameters.AddWithValue("@p" + p, r[c].ToString());
                        p++;
                    }
                    tmpStr = tmpStr + insertFieldnames + ")";

                    sqlCmd.CommandText = tmpStr;

                    try
                    {
                        // Rows are inserted one at a time with no transaction, so a failure
                        // part-way leaves the earlier rows in the table.
                        sqlCmd.ExecuteNonQuery();
                    }
                    catch (SqlException ex)
                    {
                        //failed and no more going further, undo User Impersonate
                        i.Undo();
                        sqlConn.Close();
                        writeLog("Error inserting row, " + ex.Message + ": " + tmpStr);
                        return -1;
                    }
                }
             
               // On success the impersonation is undone before the connection is closed, the same
               // order used on every error path.
               i.Undo();
               sqlConn.Close();
               return 1;

        }
    }
}
