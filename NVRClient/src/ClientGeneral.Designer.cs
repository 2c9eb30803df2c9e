namespace NVRClient
{
    partial class ClientGeneral
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lbGeneralSetup = new System.Windows.Forms.Label();
            this.ckAutoLogin = new System.Windows.Forms.CheckBox();
            this.lbUserID = new System.Windows.Forms.Label();
            this.panelGeneral = new System.Windows.Forms.Panel();
            this.btnApply = new System.Windows.Forms.Button();
            this.cbSavedDays = new System.Windows.Forms.ComboBox();
            this.cbAutoLoginUser = new System.Windows.Forms.ComboBox();
            this.ckLogDelete = new System.Windows.Forms.CheckBox();
            this.lbLogSavedDay = new System.Windows.Forms.Label();
            this.panelGeneral.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbGeneralSetup
            // 
            this.lbGeneralSetup.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lbGeneralSetup.AutoSize = true;
            this.lbGeneralSetup.BackColor = System.Drawing.Color.Transparent;
            this.lbGeneralSetup.Font = new System.Drawing.Font("Gulim", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbGeneralSetup.Location = new System.Drawing.Point(27, 17);
            this.lbGeneralSetup.Name = "lbGeneralSetup";
            this.lbGeneralSetup.Size = new System.Drawing.Size(219, 16);
            this.lbGeneralSetup.TabIndex = 29;
            this.lbGeneralSetup.Text = "NVRClient General Setting";
            // 
            // ckAutoLogin
            // 
            this.ckAutoLogin.AutoSize = true;
            this.ckAutoLogin.Location = new System.Drawing.Point(22, 20);
            this.ckAutoLogin.Name = "ckAutoLogin";
            this.ckAutoLogin.Size = new System.Drawing.Size(88, 16);
            this.ckAutoLogin.TabIndex = 30;
            this.ckAutoLogin.Text = "자동 로그인";
            this.ckAutoLogin.UseVisualStyleBackColor = true;
            this.ckAutoLogin.CheckedChanged += new System.EventHandler(this.ckAutoLogin_CheckedChanged);
            // 
            // lbUserID
            // 
            this.lbUserID.AutoSize = true;
            this.lbUserID.Location = new System.Drawing.Point(149, 21);
            this.lbUserID.Name = "lbUserID";
            this.lbUserID.Size = new System.Drawing.Size(56, 12);
            this.lbUserID.TabIndex = 31;
            this.lbUserID.Text = "사용자 ID";
            // 
            // panelGeneral
            // 
            this.panelGeneral.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.panelGeneral.BackColor = System.Drawing.Color.Transparent;
            this.panelGeneral.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelGeneral.Controls.Add(this.btnApply);
            this.panelGeneral.Controls.Add(this.cbSavedDays);
            this.panelGeneral.Controls.Add(this.cbAutoLoginUser);
            this.panelGeneral.Controls.Add(this.ckLogDelete);
            this.panelGeneral.Controls.Add(this.lbLogSavedDay);
            this.panelGeneral.Controls.Add(this.ckAutoLogin);
            this.panelGeneral.Controls.Add(this.lbUserID);
            this.panelGeneral.Location = new System.Drawing.Point(30, 47);
            this.panelGeneral.Name = "panelGeneral";
            this.panelGeneral.Size = new System.Drawing.Size(664, 453);
            this.panelGeneral.TabIndex = 33;
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(370, 45);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 23);
            this.btnApply.TabIndex = 34;
            this.btnApply.Text = "적용";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // cbSavedDays
            // 
            this.cbSavedDays.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSavedDays.FormattingEnabled = true;
            this.cbSavedDays.Items.AddRange(new object[] {
            "7",
            "15",
            "30",
            "60",
            "90",
            "180",
            "365"});
            this.cbSavedDays.Location = new System.Drawing.Point(228, 47);
            this.cbSavedDays.Name = "cbSavedDays";
            this.cbSavedDays.Size = new System.Drawing.Size(121, 20);
            this.cbSavedDays.TabIndex = 33;
            this.cbSavedDays.SelectedIndexChanged += new System.EventHandler(this.cbSavedDays_SelectedIndexChanged);
            // 
            // cbAutoLoginUser
            // 
            this.cbAutoLoginUser.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAutoLoginUser.FormattingEnabled = true;
            this.cbAutoLoginUser.Location = new System.Drawing.Point(228, 18);
            this.cbAutoLoginUser.Name = "cbAutoLoginUser";
            this.cbAutoLoginUser.Size = new System.Drawing.Size(121, 20);
            this.cbAutoLoginUser.TabIndex = 33;
            this.cbAutoLoginUser.SelectedIndexChanged += new System.EventHandler(this.cbAutoLoginUser_SelectedIndexChanged);
            // 
            // ckLogDelete
            // 
            this.ckLogDelete.AutoSize = true;
            this.ckLogDelete.Location = new System.Drawing.Point(22, 49);
            this.ckLogDelete.Name = "ckLogDelete";
            this.ckLogDelete.Size = new System.Drawing.Size(76, 16);
            this.ckLogDelete.TabIndex = 30;
            this.ckLogDelete.Text = "로그 삭제";
            this.ckLogDelete.UseVisualStyleBackColor = true;
            this.ckLogDelete.CheckedChanged += new System.EventHandler(this.ckLogDelete_CheckedChanged);
            // 
            // lbLogSavedDay
            // 
            this.lbLogSavedDay.AutoSize = true;
            this.lbLogSavedDay.Location = new System.Drawing.Point(148, 49);
            this.lbLogSavedDay.Name = "lbLogSavedDay";
            this.lbLogSavedDay.Size = new System.Drawing.Size(57, 12);
            this.lbLogSavedDay.TabIndex = 31;
            this.lbLogSavedDay.Text = "보관 일수";
            // 
            // ClientGeneral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.panelGeneral);
            this.Controls.Add(this.lbGeneralSetup);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Name = "ClientGeneral";
            this.Size = new System.Drawing.Size(716, 517);
            this.Load += new System.EventHandler(this.ClientGeneral_Load);
            this.panelGeneral.ResumeLayout(false);
            this.panelGeneral.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lbGeneralSetup;
        private System.Windows.Forms.CheckBox ckAutoLogin;
        private System.Windows.Forms.Label lbUserID;
        private System.Windows.Forms.Panel panelGeneral;
        private System.Windows.Forms.ComboBox cbAutoLoginUser;
        private System.Windows.Forms.ComboBox cbSavedDays;
        private System.Windows.Forms.CheckBox ckLogDelete;
        private System.Windows.Forms.Label lbLogSavedDay;
        private System.Windows.Forms.Button btnApply;
    }
}
