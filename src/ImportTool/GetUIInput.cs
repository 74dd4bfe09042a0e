using System;

namespace ImportTool
{
    /// <summary>
    /// The values that CImport.Import reads, filled from the form's controls.
    /// </summary>
    public class GetUIInput
    {
        public string LogName;
        public string EventType;
        public string MachineName;
        public DateTime FromDate;
        public DateTime ToDate;
        public int MaxEntries;
        public string ServerName;
        public string DbName;
        public string TableName;
        public bool chkSQLAuth;
        public string Domain;
        public string UserName;
        public string Password;
    }
}
