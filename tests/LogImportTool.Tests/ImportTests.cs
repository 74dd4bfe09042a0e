using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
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
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + folder);
            EventLog.CreateEventSource("LogImportTests", LogName);
            EventLog.WriteEntry("LogImportTests", "disk full", EventLogEntryType.Error, 1);
            EventLog.WriteEntry("LogImportTests", "low memory", EventLogEntryType.Warning, 2);
            EventLog.WriteEntry("LogImportTests", "disk still full", EventLogEntryType.Error, 3);
        }

        [Fact]
        public void FavouritesAreAddedOnceAndListed()
        {
            string file = Application.StartupPath + @"\MachineList.xml";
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

            DataTable errors = parser.Parse(LogName, "Error", "anyhost", now.AddHours(-1), now.AddHours(1), 100);
            Assert.Equal(new[] { "disk full", "disk still full" }, errors.Rows.Cast<DataRow>().Select(r => (string)r["Message"]));
            Assert.Equal("Error", errors.Rows[1]["EntryType"]);
            Assert.Equal("3", errors.Rows[1]["Id"]);
            Assert.IsType<DateTime>(errors.Rows[1]["EntryDate"]);

            Assert.Equal(3, parser.Parse(LogName, "All", "anyhost", now.AddHours(-1), now.AddHours(1), 100).Rows.Count);
            Assert.Equal(1, parser.Parse(LogName, "All", "anyhost", now.AddHours(-1), now.AddHours(1), 1).Rows.Count);
            Assert.Equal(0, parser.Parse(LogName, "All", "anyhost", now.AddHours(1), now.AddHours(2), 100).Rows.Count);
        }
    }
}
