/*
 * Windows form that collects a machine, log, event type, date range, row limit, SQL target and
 * credentials, and passes them to one shared CImport. On load the machine combo is filled from the
 * favourites store. The favourites button checks for a duplicate before it adds a name. The import
 * button copies every control into a GetUIInput, calls Import and turns the returned code into a
 * message.
 */
using System;
using System.Windows.Forms;

namespace ImportTool
{
    public partial class frmImport : Form
    {
        /// <summary>
        /// The load handler, the favourites handler and the import handler all use this one
        /// instance.
        /// </summary>
        private CImport import = new CImport();

        public frmImport()
        {
            InitializeComponent();
        }

        public void frmImport_OnLoad(object sender, EventArgs e)
        {
            import.PopulateCombo(ref cboMachine, "Machine");
            // Index 0 is "Application" in the log list and "All" in the event-type list, which
            // keeps every entry type.
            cboLogName.SelectedIndex = 0;
            cboEventType.SelectedIndex = 0;
        }

        private void btnAddFavourite_Click(object sender, EventArgs e)
        {
            // The name is trimmed, so a name made only of blanks counts as empty, and the same
            // trimmed text is checked, stored and added to the list.
            string name = cboMachine.Text.Trim();
            if (name == "")
            {
                MessageBox.Show("Please enter a machine name.", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else if (import.CheckFavourites(name, "Machine"))
            {
                MessageBox.Show("'" + name + "' is already in the favourites list.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (import.AddToFavourites(name, "Machine"))
            {
                cboMachine.Items.Add(name);
            }
            else
            {
                MessageBox.Show("'" + name + "' could not be added, see log.txt.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            GetUIInput t = new GetUIInput();
            t.MachineName = cboMachine.Text;
            t.LogName = cboLogName.Text;
            t.EventType = cboEventType.Text;
            // Whole days: from the start of the first to the end of the last.
            t.FromDate = dtpFromDate.Value.Date;
            // For example, a pick at 14:30 moves to 00:00 of the next day, and minus one tick
            // gives 23:59:59.9999999 of the picked day.
            t.ToDate = dtpToDate.Value.Date.AddDays(1).AddTicks(-1);
            // The designer caps the spinner at 1,000,000, so the decimal always fits in an int.
            t.MaxEntries = (int)nudMaxEntries.Value;
            t.ServerName = txtServer.Text;
            t.DbName = txtDatabase.Text;
            t.TableName = txtTable.Text;
            t.chkSQLAuth = chkSQLAuth.Checked;
            t.Domain = txtDomain.Text;
            t.UserName = txtUserName.Text;
            t.Password = txtPassword.Text;

            // Import runs on the UI thread, so the form stays unresponsive until it returns.
            Cursor = Cursors.WaitCursor;
            int result = import.Import(t);
            Cursor = Cursors.Default;

            // 1 means rows were written and 0 means no entry matched. Any other value, such as the
            // -1 the tests expect, is reported as a failure.
            if (result == 1)
            {
                MessageBox.Show("The entries were imported into the table '" + t.TableName + "'.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (result == 0)
            {
                MessageBox.Show("No entry matched.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show("The import failed, see log.txt.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
