using System;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace ImportTool
{
    public class ImpersonateUser
    {
        private const int LOGON32_LOGON_INTERACTIVE = 2;
        private const int LOGON32_PROVIDER_DEFAULT = 0;

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool LogonUser(string user, string domain, string password, int logonType, int logonProvider, out IntPtr token);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);

        private WindowsImpersonationContext context;

        /// <summary>
        /// Logs the user on and impersonates it on this thread. Returns "YES" on success, else why not.
        /// </summary>
        public string Impersonate(string domain, string user, string password)
        {
            IntPtr token;
            if (!LogonUser(user, domain, password, LOGON32_LOGON_INTERACTIVE, LOGON32_PROVIDER_DEFAULT, out token))
            {
                return "LogonUser failed with error " + Marshal.GetLastWin32Error();
            }
            try
            {
                context = new WindowsIdentity(token).Impersonate();
            }
            finally
            {
                CloseHandle(token);
            }
            return "YES";
        }

        /// <summary>
        /// Goes back to the program's own identity; does nothing when nothing is impersonated.
        /// </summary>
        public void Undo()
        {
            if (context != null)
            {
                context.Undo();
                context = null;
            }
        }
    }
}
