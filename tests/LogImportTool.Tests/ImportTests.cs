/*
 * xUnit tests for the favourites list, the log parser and the import. The static constructor
 * points Mono's event log at a new temp folder and writes three entries once, before any test
 * runs, so every test reads the same TestLog. The import tests either talk to a python SQL Server
 * stub or aim at a loopback port where nothing listens. Several tests delete and then read log.txt
 * in the working directory, so they share that file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using ImportTool;
using Xunit;

namespace LogImportTool.Tests
{
    public class ImportTests
    {
        private const string LogName = "TestLog";

        static ImportTests()
        {
            // Mono's own event log, in a folder of this run's.
            string folder = Path.Combine(Path.GetTempPath(), "LogImportTool.Tests." + Guid.NewGuid());
            // This must be set before the first EventLog call below. A new folder each run means
            // the log holds only the three entries written here.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + folder);
            EventLog.CreateEventSource("LogImportTests", LogName);
            // The instance ids 1, 2 and 3 follow the write order, which the parser and import
            // assertions rely on.
            EventLog.WriteEntry("LogImportTests", "disk full", EventLogEntryType.Error, 1);
            EventLog.WriteEntry("LogImportTests", "low memory", EventLogEntryType.Warning, 2);
            EventLog.WriteEntry("LogImportTests", "disk still full", EventLogEntryType.Error, 3);
        }

        [Fact]
        public void FavouritesAreAddedOnceAndListed()
        {
            string file = Application.StartupPath + @"\MachineList.xml";
            // Deleting the file first lets the test check that PopulateCombo still succeeds, with
            // no items, when no favourites exist.
            File.Delete(file);
            CImport import = new CImport();
            ComboBox combo = new ComboBox();
            try
            {
                Assert.True(import.PopulateCombo(ref combo, "Machine"));
                Assert.Empty(combo.Items);
                Assert.False(import.CheckFavourites("SRV01", "Machine"));

                Assert.True(import.AddToFavourites("SRV01", "Machine"));
                Assert.True(import.CheckFavourites("SRV01", "Machine"));

                // A fresh combo keeps this second listing apart from the first call's items, so
                // exactly one "SRV01" is expected.
                combo = new ComboBox();
                Assert.True(import.PopulateCombo(ref combo, "Machine"));
                Assert.Equal(new object[] { "SRV01" }, combo.Items.Cast<object>());
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ParseFiltersByTypeDatesAndMaxEntries()
        {
            EventLogParser parser = new EventLogParser();
            DateTime now = DateTime.Now;

            // A window of one hour on either side of now covers the entries the static constructor
            // wrote.
            DataTable errors = parser.Parse(LogName, "Error", "anyhost", now.AddHours(-1), now.AddHours(1), 100);
            Assert.Equal(new[] { "disk full", "disk still full" }, errors.Rows.Cast<DataRow>().Select(r => (string)r["Message"]));
            Assert.Equal("Error", errors.Rows[1]["EntryType"]);
            // Untyped columns hold text, so the instance id comes back as "3" and the entry type
            // as "Error". Only EntryDate keeps its DateTime type.
            Assert.Equal("3", errors.Rows[1]["Id"]);
            Assert.IsType<DateTime>(errors.Rows[1]["EntryDate"]);

            Assert.Equal(3, parser.Parse(LogName, "All", "anyhost", now.AddHours(-1), now.AddHours(1), 100).Rows.Count);
            // A limit of 1 stops the loop after the first matching row, even though three entries
            // match.
            Assert.Equal(1, parser.Parse(LogName, "All", "anyhost", now.AddHours(-1), now.AddHours(1), 1).Rows.Count);
            // A window that starts an hour from now excludes all three entries.
            Assert.Equal(0, parser.Parse(LogName, "All", "anyhost", now.AddHours(1), now.AddHours(2), 100).Rows.Count);
        }

        [Fact]
        public void ImportCreatesTheTableAndInsertsARowPerEntry()
        {
            using (SqlServerStub stub = new SqlServerStub())
            {
                Assert.Equal(1, new CImport().Import(Input(stub.ServerName, "All")));

                List<string> messages = new List<string>();
                using (SqlConnection c = new SqlConnection("Data Source=" + stub.ServerName + ";Initial Catalog=Events;User ID=sa;Password=pw"))
                {
                    c.Open();
                    SqlDataReader r = new SqlCommand("SELECT [ImportedID], [Message] FROM [Imported] ORDER BY [ImportedID]", c).ExecuteReader();
                    while (r.Read())
                    {
                        messages.Add(r.GetInt32(0) + " " + r.GetString(1));
                    }
                }
                // ImportedID is expected to count from 1 in log order.
                Assert.Equal(new[] { "1 disk full", "2 low memory", "3 disk still full" }, messages);
            }
        }

        [Fact]
        public void ImportReturnsZeroWhenNoEntryMatches()
        {
            // No entry is a FailureAudit, and nothing listens on port 1, so a result of 0 means
            // Import returns before it tries to connect.
            Assert.Equal(0, new CImport().Import(Input("localhost,1", "FailureAudit")));
        }

        [Fact]
        public void ImportFailsAndLogsWhenNoServerListens()
        {
            File.Delete("log.txt");

            // Every entry matches, so Import has to connect, and the free port makes the
            // connection fail.
            Assert.Equal(-1, new CImport().Import(Input("localhost," + FreePort(), "All")));
            Assert.Contains("There was a SQL exception", File.ReadAllText("log.txt"));
        }

        [Fact]
        public void ImportFailsAndLogsWhenTheLogCannotBeRead()
        {
            File.Delete("log.txt");
            GetUIInput t = Input("localhost," + FreePort(), "All");
            // An empty machine name is expected to make reading the log fail, which is logged
            // under its own message.
            t.MachineName = "";

            Assert.Equal(-1, new CImport().Import(t));
            Assert.Contains("Failed to read the event log", File.ReadAllText("log.txt"));
        }

        [Fact]
        public void ImportStopsWhenImpersonationFails()
        {
            // There is no advapi32 here, so impersonation always fails.
            File.Delete("log.txt");
            GetUIInput t = Input("localhost," + FreePort(), "All");
            // Clearing the flag selects the path that impersonates the given Windows user instead
            // of sending SQL credentials.
            t.chkSQLAuth = false;

            Assert.Equal(-1, new CImport().Import(t));
            // No connection was tried under the program's own identity, so none failed.
            Assert.False(File.Exists("log.txt"));
        }

        /// <summary>
        /// Port 0 lets the OS choose an unused port, which is read back and then released. It is
        /// only likely, not certain, to still be free when it is used.
        /// </summary>
        private static int FreePort()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            return port;
        }

        /// <summary>
        /// The baseline input uses SQL authentication as sa, database Events, table Imported, a
        /// one-hour window around now and at most 100 rows. Tests change single fields from here.
        /// </summary>
        private static GetUIInput Input(string serverName, string eventType)
        {
            GetUIInput t = new GetUIInput();
            t.LogName = LogName;
            t.EventType = eventType;
            t.MachineName = "anyhost";
            t.FromDate = DateTime.Now.AddHours(-1);
            t.ToDate = DateTime.Now.AddHours(1);
            t.MaxEntries = 100;
            t.ServerName = serverName;
            t.DbName = "Events";
            t.TableName = "Imported";
            t.chkSQLAuth = true;
            t.UserName = "sa";
            t.Password = "pw";
            return t;
        }

        /// <summary>
        /// stubs/sqlserver_stub.py on a free loopback port, with a new data folder.
        /// </summary>
        private class SqlServerStub : IDisposable
        {
            private readonly Process process;
            public readonly string ServerName;

            public SqlServerStub()
            {
                string root = AppDomain.CurrentDomain.BaseDirectory;
                // The loop climbs from the test binaries' folder until it reaches the folder that
                // contains stubs/sqlserver_stub.py.
                while (!File.Exists(Path.Combine(root, "stubs", "sqlserver_stub.py")))
                {
                    root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
                }
                int port = FreePort();
                string data = Path.Combine(Path.GetTempPath(), "LogImportTool.Tests." + Guid.NewGuid());
                // The stub gets the port and a fresh data folder. Standard output is redirected so
                // that the ReadLine below blocks until the stub reports that it is listening.
                process = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(root, "stubs", "sqlserver_stub.py") + "\" " + port + " \"" + data + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
                ServerName = "localhost," + port;
                // It says it listens once it does.
                process.StandardOutput.ReadLine();
            }

            /// <summary>
            /// Killing the stub and waiting for it to exit ends the process before the next test
            /// starts its own stub.
            /// </summary>
            public void Dispose()
            {
                process.Kill();
                process.WaitForExit();
            }
        }
    }
}
