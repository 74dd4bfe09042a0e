using System;
using System.Data;
using System.Diagnostics;

namespace ImportTool
{
    public class EventLogParser
    {
        /// <summary>
        /// One row per entry of the log whose type is eventType ("All" keeps every type) and that
        /// was generated from fromDate to toDate, at most maxEntries rows.
        /// </summary>
        public DataTable Parse(string logName, string eventType, string machineName, DateTime fromDate, DateTime toDate, int maxEntries)
        {
            DataTable dt = new DataTable(logName);
            dt.Columns.Add("EventLog");
            dt.Columns.Add("Id");
            dt.Columns.Add("EntryType");
            dt.Columns.Add("EntryDate", typeof(DateTime));
            dt.Columns.Add("Source");
            dt.Columns.Add("Category");
            dt.Columns.Add("UserName");
            dt.Columns.Add("MachineName");
            dt.Columns.Add("Message");

            EventLog log = new EventLog(logName, machineName);
            foreach (EventLogEntry e in log.Entries)
            {
                if (dt.Rows.Count >= maxEntries)
                {
                    break;
                }
                if ((eventType == "All" || e.EntryType.ToString() == eventType) && e.TimeGenerated >= fromDate && e.TimeGenerated <= toDate)
                {
                    dt.Rows.Add(logName, e.InstanceId, e.EntryType, e.TimeGenerated, e.Source, e.Category, e.UserName, e.MachineName, e.Message);
                }
            }
            log.Close();
            return dt;
        }
    }
}
