namespace ImportTool
{
    partial class frmImport
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblMachine = new System.Windows.Forms.Label();
            this.cboMachine = new System.Windows.Forms.ComboBox();
            this.btnAddFavourite = new System.Windows.Forms.Button();
            this.lblLogName = new System.Windows.Forms.Label();
            this.cboLogName = new System.Windows.Forms.ComboBox();
            this.lblEventType = new System.Windows.Forms.Label();
            this.cboEventType = new System.Windows.Forms.ComboBox();
            this.lblFromDate = new System.Windows.Forms.Label();
            this.dtpFromDate = new System.Windows.Forms.DateTimePicker();
            this.lblToDate = new System.Windows.Forms.Label();
            this.dtpToDate = new System.Windows.Forms.DateTimePicker();
            this.lblMaxEntries = new System.Windows.Forms.Label();
            this.nudMaxEntries = new System.Windows.Forms.NumericUpDown();
            this.lblServer = new System.Windows.Forms.Label();
            this.txtServer = new System.Windows.Forms.TextBox();
            this.lblDatabase = new System.Windows.Forms.Label();
            this.txtDatabase = new System.Windows.Forms.TextBox();
            this.lblTable = new System.Windows.Forms.Label();
            this.txtTable = new System.Windows.Forms.TextBox();
            this.chkSQLAuth = new System.Windows.Forms.CheckBox();
            this.lblDomain = new System.Windows.Forms.Label();
            this.txtDomain = new System.Windows.Forms.TextBox();
            this.lblUserName = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.btnImport = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxEntries)).BeginInit();
            this.SuspendLayout();
            // 
            // lblMachine
            // 
            this.lblMachine.AutoSize = true;
            this.lblMachine.Location = new System.Drawing.Point(12, 15);
            this.lblMachine.Name = "lblMachine";
            this.lblMachine.TabIndex = 0;
            this.lblMachine.Text = "Machine:";
            // 
            // cboMachine
            // 
            this.cboMachine.Location = new System.Drawing.Point(110, 12);
            this.cboMachine.Name = "cboMachine";
            this.cboMachine.Size = new System.Drawing.Size(200, 20);
            this.cboMachine.TabIndex = 1;
            // 
            // btnAddFavourite
            // 
            this.btnAddFavourite.Location = new System.Drawing.Point(316, 11);
            this.btnAddFavourite.Name = "btnAddFavourite";
            this.btnAddFavourite.Size = new System.Drawing.Size(114, 23);
            this.btnAddFavourite.TabIndex = 2;
            this.btnAddFavourite.Text = "Add to favourites";
            this.btnAddFavourite.Click += new System.EventHandler(this.btnAddFavourite_Click);
            // 
            // lblLogName
            // 
            this.lblLogName.AutoSize = true;
            this.lblLogName.Location = new System.Drawing.Point(12, 42);
            this.lblLogName.Name = "lblLogName";
            this.lblLogName.TabIndex = 3;
            this.lblLogName.Text = "Log name:";
            // 
            // cboLogName
            // 
            this.cboLogName.Items.AddRange(new object[] {
            "Application",
            "System",
            "Security"});
            this.cboLogName.Location = new System.Drawing.Point(110, 39);
            this.cboLogName.Name = "cboLogName";
            this.cboLogName.Size = new System.Drawing.Size(320, 20);
            this.cboLogName.TabIndex = 4;
            // 
            // lblEventType
            // 
            this.lblEventType.AutoSize = true;
            this.lblEventType.Location = new System.Drawing.Point(12, 69);
            this.lblEventType.Name = "lblEventType";
            this.lblEventType.TabIndex = 5;
            this.lblEventType.Text = "Event type:";
            // 
            // cboEventType
            // 
            this.cboEventType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboEventType.Items.AddRange(new object[] {
            "All",
            "Error",
            "Warning",
            "Information",
            "SuccessAudit",
            "FailureAudit"});
            this.cboEventType.Location = new System.Drawing.Point(110, 66);
            this.cboEventType.Name = "cboEventType";
            this.cboEventType.Size = new System.Drawing.Size(320, 20);
            this.cboEventType.TabIndex = 6;
            // 
            // lblFromDate
            // 
            this.lblFromDate.AutoSize = true;
            this.lblFromDate.Location = new System.Drawing.Point(12, 96);
            this.lblFromDate.Name = "lblFromDate";
            this.lblFromDate.TabIndex = 7;
            this.lblFromDate.Text = "From date:";
            // 
            // dtpFromDate
            // 
            this.dtpFromDate.Location = new System.Drawing.Point(110, 93);
            this.dtpFromDate.Name = "dtpFromDate";
            this.dtpFromDate.Size = new System.Drawing.Size(320, 20);
            this.dtpFromDate.TabIndex = 8;
            // 
            // lblToDate
            // 
            this.lblToDate.AutoSize = true;
            this.lblToDate.Location = new System.Drawing.Point(12, 123);
            this.lblToDate.Name = "lblToDate";
            this.lblToDate.TabIndex = 9;
            this.lblToDate.Text = "To date:";
            // 
            // dtpToDate
            // 
            this.dtpToDate.Location = new System.Drawing.Point(110, 120);
            this.dtpToDate.Name = "dtpToDate";
            this.dtpToDate.Size = new System.Drawing.Size(320, 20);
            this.dtpToDate.TabIndex = 10;
            // 
            // lblMaxEntries
            // 
            this.lblMaxEntries.AutoSize = true;
            this.lblMaxEntries.Location = new System.Drawing.Point(12, 150);
            this.lblMaxEntries.Name = "lblMaxEntries";
            this.lblMaxEntries.TabIndex = 11;
            this.lblMaxEntries.Text = "Max entries:";
            // 
            // nudMaxEntries
            // 
            this.nudMaxEntries.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.nudMaxEntries.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudMaxEntries.Location = new System.Drawing.Point(110, 147);
            this.nudMaxEntries.Name = "nudMaxEntries";
            this.nudMaxEntries.Size = new System.Drawing.Size(320, 20);
            this.nudMaxEntries.TabIndex = 12;
            // 
            // lblServer
            // 
            this.lblServer.AutoSize = true;
            this.lblServer.Location = new System.Drawing.Point(12, 177);
            this.lblServer.Name = "lblServer";
            this.lblServer.TabIndex = 13;
            this.lblServer.Text = "SQL server:";
            // 
            // txtServer
            // 
            this.txtServer.Location = new System.Drawing.Point(110, 174);
            this.txtServer.Name = "txtServer";
            this.txtServer.Size = new System.Drawing.Size(320, 20);
            this.txtServer.TabIndex = 14;
            // 
            // lblDatabase
            // 
            this.lblDatabase.AutoSize = true;
            this.lblDatabase.Location = new System.Drawing.Point(12, 204);
            this.lblDatabase.Name = "lblDatabase";
            this.lblDatabase.TabIndex = 15;
            this.lblDatabase.Text = "Database:";
            // 
            // txtDatabase
            // 
            this.txtDatabase.Location = new System.Drawing.Point(110, 201);
            this.txtDatabase.Name = "txtDatabase";
            this.txtDatabase.Size = new System.Drawing.Size(320, 20);
            this.txtDatabase.TabIndex = 16;
            // 
            // lblTable
            // 
            this.lblTable.AutoSize = true;
            this.lblTable.Location = new System.Drawing.Point(12, 231);
            this.lblTable.Name = "lblTable";
            this.lblTable.TabIndex = 17;
            this.lblTable.Text = "Table:";
            // 
            // txtTable
            // 
            this.txtTable.Location = new System.Drawing.Point(110, 228);
            this.txtTable.Name = "txtTable";
            this.txtTable.Size = new System.Drawing.Size(320, 20);
            this.txtTable.TabIndex = 18;
            // 
            // chkSQLAuth
            // 
            this.chkSQLAuth.AutoSize = true;
            this.chkSQLAuth.Location = new System.Drawing.Point(12, 255);
            this.chkSQLAuth.Name = "chkSQLAuth";
            this.chkSQLAuth.TabIndex = 19;
            this.chkSQLAuth.Text = "SQL Server authentication";
            // 
            // lblDomain
            // 
            this.lblDomain.AutoSize = true;
            this.lblDomain.Location = new System.Drawing.Point(12, 285);
            this.lblDomain.Name = "lblDomain";
            this.lblDomain.TabIndex = 20;
            this.lblDomain.Text = "Domain:";
            // 
            // txtDomain
            // 
            this.txtDomain.Location = new System.Drawing.Point(110, 282);
            this.txtDomain.Name = "txtDomain";
            this.txtDomain.Size = new System.Drawing.Size(320, 20);
            this.txtDomain.TabIndex = 21;
            // 
            // lblUserName
            // 
            this.lblUserName.AutoSize = true;
            this.lblUserName.Location = new System.Drawing.Point(12, 312);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.TabIndex = 22;
            this.lblUserName.Text = "User name:";
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new System.Drawing.Point(110, 309);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(320, 20);
            this.txtUserName.TabIndex = 23;
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(12, 339);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.TabIndex = 24;
            this.lblPassword.Text = "Password:";
            // 
            // txtPassword
            // 
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Location = new System.Drawing.Point(110, 336);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(320, 20);
            this.txtPassword.TabIndex = 25;
            // 
            // btnImport
            // 
            this.btnImport.Location = new System.Drawing.Point(355, 363);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(75, 23);
            this.btnImport.TabIndex = 26;
            this.btnImport.Text = "Import";
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // frmImport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(442, 398);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtUserName);
            this.Controls.Add(this.lblUserName);
            this.Controls.Add(this.txtDomain);
            this.Controls.Add(this.lblDomain);
            this.Controls.Add(this.chkSQLAuth);
            this.Controls.Add(this.txtTable);
            this.Controls.Add(this.lblTable);
            this.Controls.Add(this.txtDatabase);
            this.Controls.Add(this.lblDatabase);
            this.Controls.Add(this.txtServer);
            this.Controls.Add(this.lblServer);
            this.Controls.Add(this.nudMaxEntries);
            this.Controls.Add(this.lblMaxEntries);
            this.Controls.Add(this.dtpToDate);
            this.Controls.Add(this.lblToDate);
            this.Controls.Add(this.dtpFromDate);
            this.Controls.Add(this.lblFromDate);
            this.Controls.Add(this.cboEventType);
            this.Controls.Add(this.lblEventType);
            this.Controls.Add(this.cboLogName);
            this.Controls.Add(this.lblLogName);
            this.Controls.Add(this.btnAddFavourite);
            this.Controls.Add(this.cboMachine);
            this.Controls.Add(this.lblMachine);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "frmImport";
            this.Text = "Log Import Tool";
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxEntries)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblMachine;
        private System.Windows.Forms.ComboBox cboMachine;
        private System.Windows.Forms.Button btnAddFavourite;
        private System.Windows.Forms.Label lblLogName;
        private System.Windows.Forms.ComboBox cboLogName;
        private System.Windows.Forms.Label lblEventType;
        private System.Windows.Forms.ComboBox cboEventType;
        private System.Windows.Forms.Label lblFromDate;
        private System.Windows.Forms.DateTimePicker dtpFromDate;
        private System.Windows.Forms.Label lblToDate;
        private System.Windows.Forms.DateTimePicker dtpToDate;
        private System.Windows.Forms.Label lblMaxEntries;
        private System.Windows.Forms.NumericUpDown nudMaxEntries;
        private System.Windows.Forms.Label lblServer;
        private System.Windows.Forms.TextBox txtServer;
        private System.Windows.Forms.Label lblDatabase;
        private System.Windows.Forms.TextBox txtDatabase;
        private System.Windows.Forms.Label lblTable;
        private System.Windows.Forms.TextBox txtTable;
        private System.Windows.Forms.CheckBox chkSQLAuth;
        private System.Windows.Forms.Label lblDomain;
        private System.Windows.Forms.TextBox txtDomain;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Button btnImport;
    }
}
