namespace NVRClient
{
    partial class SetupUser
    {
        /// <summary> 
        /// 필수 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private AdvancedDataGridView.TreeGridColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private AdvancedDataGridView.TreeGridColumn treeGridColumn1;

        /// <summary> 
        /// 사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 구성 요소 디자이너에서 생성한 코드

        /// <summary> 
        /// 디자이너 지원에 필요한 메서드입니다.
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
        /// </summary>
        private void InitializeComponent()
        {
            this.Column1 = new AdvancedDataGridView.TreeGridColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.treeGridColumn1 = new AdvancedDataGridView.TreeGridColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelUserPermission = new System.Windows.Forms.Panel();
            this.treeViewUser = new System.Windows.Forms.TreeView();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.labelSubUserPermission = new System.Windows.Forms.Label();
            this.panelUserSetting = new System.Windows.Forms.Panel();
            this.textBoxUserPW = new System.Windows.Forms.TextBox();
            this.button_Delete = new System.Windows.Forms.Button();
            this.textBoxUserPWConfirm = new System.Windows.Forms.TextBox();
            this.button_Edit = new System.Windows.Forms.Button();
            this.labelConfirm = new System.Windows.Forms.Label();
            this.button_Add = new System.Windows.Forms.Button();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textBoxUserID = new System.Windows.Forms.TextBox();
            this.labelUserName = new System.Windows.Forms.Label();
            this.panelUserList = new System.Windows.Forms.Panel();
            this.dataGridViewUser = new System.Windows.Forms.DataGridView();
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelSubUserSetting = new System.Windows.Forms.Label();
            this.labelSubUserList = new System.Windows.Forms.Label();
            this.panelUserPermission.SuspendLayout();
            this.panelUserSetting.SuspendLayout();
            this.panelUserList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewUser)).BeginInit();
            this.SuspendLayout();
            // 
            // Column1
            // 
            this.Column1.DefaultNodeImage = null;
            this.Column1.HeaderText = "Column1";
            this.Column1.Name = "Column1";
            this.Column1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column2
            // 
            this.Column2.HeaderText = "Column2";
            this.Column2.Name = "Column2";
            this.Column2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // treeGridColumn1
            // 
            this.treeGridColumn1.DefaultNodeImage = null;
            this.treeGridColumn1.HeaderText = "Column1";
            this.treeGridColumn1.Name = "treeGridColumn1";
            this.treeGridColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "Column2";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // panelUserPermission
            // 
            this.panelUserPermission.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.panelUserPermission.BackColor = System.Drawing.Color.Transparent;
            this.panelUserPermission.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelUserPermission.Controls.Add(this.treeViewUser);
            this.panelUserPermission.Controls.Add(this.buttonRefresh);
            this.panelUserPermission.Location = new System.Drawing.Point(504, 93);
            this.panelUserPermission.Name = "panelUserPermission";
            this.panelUserPermission.Size = new System.Drawing.Size(296, 528);
            this.panelUserPermission.TabIndex = 25;
            // 
            // treeViewUser
            // 
            this.treeViewUser.Location = new System.Drawing.Point(6, 11);
            this.treeViewUser.Name = "treeViewUser";
            this.treeViewUser.Size = new System.Drawing.Size(285, 469);
            this.treeViewUser.TabIndex = 0;
            this.treeViewUser.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeViewUser_AfterCheck);
            this.treeViewUser.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeViewUser_NodeMouseClick);
            this.treeViewUser.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewUser_BeforeCheck);
            this.treeViewUser.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewUser_BeforeSelect);
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.Location = new System.Drawing.Point(6, 486);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(285, 31);
            this.buttonRefresh.TabIndex = 7;
            this.buttonRefresh.Text = "Tree Refresh";
            this.buttonRefresh.UseVisualStyleBackColor = true;
            this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            // 
            // labelSubUserPermission
            // 
            this.labelSubUserPermission.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelSubUserPermission.AutoSize = true;
            this.labelSubUserPermission.BackColor = System.Drawing.Color.Transparent;
            this.labelSubUserPermission.Font = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSubUserPermission.Location = new System.Drawing.Point(521, 67);
            this.labelSubUserPermission.Name = "labelSubUserPermission";
            this.labelSubUserPermission.Size = new System.Drawing.Size(142, 16);
            this.labelSubUserPermission.TabIndex = 3;
            this.labelSubUserPermission.Text = "User Permission";
            // 
            // panelUserSetting
            // 
            this.panelUserSetting.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.panelUserSetting.BackColor = System.Drawing.Color.Transparent;
            this.panelUserSetting.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelUserSetting.Controls.Add(this.textBoxUserPW);
            this.panelUserSetting.Controls.Add(this.button_Delete);
            this.panelUserSetting.Controls.Add(this.textBoxUserPWConfirm);
            this.panelUserSetting.Controls.Add(this.button_Edit);
            this.panelUserSetting.Controls.Add(this.labelConfirm);
            this.panelUserSetting.Controls.Add(this.button_Add);
            this.panelUserSetting.Controls.Add(this.labelPassword);
            this.panelUserSetting.Controls.Add(this.textBoxUserID);
            this.panelUserSetting.Controls.Add(this.labelUserName);
            this.panelUserSetting.Location = new System.Drawing.Point(40, 431);
            this.panelUserSetting.Name = "panelUserSetting";
            this.panelUserSetting.Size = new System.Drawing.Size(458, 189);
            this.panelUserSetting.TabIndex = 26;
            // 
            // textBoxUserPW
            // 
            this.textBoxUserPW.Location = new System.Drawing.Point(105, 70);
            this.textBoxUserPW.Name = "textBoxUserPW";
            this.textBoxUserPW.PasswordChar = '*';
            this.textBoxUserPW.Size = new System.Drawing.Size(121, 21);
            this.textBoxUserPW.TabIndex = 2;
            this.textBoxUserPW.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxUserPW_KeyPress);
            // 
            // button_Delete
            // 
            this.button_Delete.Location = new System.Drawing.Point(313, 124);
            this.button_Delete.Name = "button_Delete";
            this.button_Delete.Size = new System.Drawing.Size(119, 27);
            this.button_Delete.TabIndex = 6;
            this.button_Delete.Text = "User Delete";
            this.button_Delete.UseVisualStyleBackColor = true;
            this.button_Delete.Click += new System.EventHandler(this.button_Delete_Click);
            // 
            // textBoxUserPWConfirm
            // 
            this.textBoxUserPWConfirm.Location = new System.Drawing.Point(311, 70);
            this.textBoxUserPWConfirm.Name = "textBoxUserPWConfirm";
            this.textBoxUserPWConfirm.PasswordChar = '*';
            this.textBoxUserPWConfirm.Size = new System.Drawing.Size(121, 21);
            this.textBoxUserPWConfirm.TabIndex = 3;
            this.textBoxUserPWConfirm.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxUserPWConfirm_KeyPress);
            // 
            // button_Edit
            // 
            this.button_Edit.Location = new System.Drawing.Point(166, 124);
            this.button_Edit.Name = "button_Edit";
            this.button_Edit.Size = new System.Drawing.Size(119, 27);
            this.button_Edit.TabIndex = 5;
            this.button_Edit.Text = "User Edit";
            this.button_Edit.UseVisualStyleBackColor = true;
            this.button_Edit.Click += new System.EventHandler(this.button_Edit_Click);
            // 
            // labelConfirm
            // 
            this.labelConfirm.AutoSize = true;
            this.labelConfirm.Location = new System.Drawing.Point(246, 74);
            this.labelConfirm.Name = "labelConfirm";
            this.labelConfirm.Size = new System.Drawing.Size(61, 12);
            this.labelConfirm.TabIndex = 0;
            this.labelConfirm.Text = "Confirm : ";
            // 
            // button_Add
            // 
            this.button_Add.Location = new System.Drawing.Point(20, 124);
            this.button_Add.Name = "button_Add";
            this.button_Add.Size = new System.Drawing.Size(119, 27);
            this.button_Add.TabIndex = 4;
            this.button_Add.Text = "User Add";
            this.button_Add.UseVisualStyleBackColor = true;
            this.button_Add.Click += new System.EventHandler(this.button_Add_Click);
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(18, 74);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(74, 12);
            this.labelPassword.TabIndex = 0;
            this.labelPassword.Text = "Password : ";
            // 
            // textBoxUserID
            // 
            this.textBoxUserID.Location = new System.Drawing.Point(105, 34);
            this.textBoxUserID.Name = "textBoxUserID";
            this.textBoxUserID.Size = new System.Drawing.Size(327, 21);
            this.textBoxUserID.TabIndex = 1;
            this.textBoxUserID.TextChanged += new System.EventHandler(this.textBoxUserID_TextChanged);
            this.textBoxUserID.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxUserID_KeyPress);
            // 
            // labelUserName
            // 
            this.labelUserName.AutoSize = true;
            this.labelUserName.Location = new System.Drawing.Point(18, 37);
            this.labelUserName.Name = "labelUserName";
            this.labelUserName.Size = new System.Drawing.Size(81, 12);
            this.labelUserName.TabIndex = 0;
            this.labelUserName.Text = "User Name : ";
            // 
            // panelUserList
            // 
            this.panelUserList.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.panelUserList.BackColor = System.Drawing.Color.Transparent;
            this.panelUserList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelUserList.Controls.Add(this.dataGridViewUser);
            this.panelUserList.Location = new System.Drawing.Point(40, 93);
            this.panelUserList.Name = "panelUserList";
            this.panelUserList.Size = new System.Drawing.Size(458, 306);
            this.panelUserList.TabIndex = 27;
            // 
            // dataGridViewUser
            // 
            this.dataGridViewUser.AllowUserToDeleteRows = false;
            this.dataGridViewUser.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.dataGridViewUser.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dataGridViewUser.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewUser.Location = new System.Drawing.Point(9, 10);
            this.dataGridViewUser.Name = "dataGridViewUser";
            this.dataGridViewUser.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dataGridViewUser.RowTemplate.Height = 23;
            this.dataGridViewUser.Size = new System.Drawing.Size(441, 290);
            this.dataGridViewUser.TabIndex = 0;
            this.dataGridViewUser.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewUser_ColumnHeaderMouseClick);
            this.dataGridViewUser.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewUser_CellClick);
            this.dataGridViewUser.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewUser_DataError);
            // 
            // labelTitle
            // 
            this.labelTitle.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelTitle.AutoSize = true;
            this.labelTitle.BackColor = System.Drawing.Color.Transparent;
            this.labelTitle.Font = new System.Drawing.Font("굴림", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTitle.Location = new System.Drawing.Point(63, 26);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(57, 19);
            this.labelTitle.TabIndex = 2;
            this.labelTitle.Text = "User ";
            // 
            // labelSubUserSetting
            // 
            this.labelSubUserSetting.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelSubUserSetting.AutoSize = true;
            this.labelSubUserSetting.BackColor = System.Drawing.Color.Transparent;
            this.labelSubUserSetting.Font = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSubUserSetting.Location = new System.Drawing.Point(59, 406);
            this.labelSubUserSetting.Name = "labelSubUserSetting";
            this.labelSubUserSetting.Size = new System.Drawing.Size(109, 16);
            this.labelSubUserSetting.TabIndex = 3;
            this.labelSubUserSetting.Text = "User Setting";
            // 
            // labelSubUserList
            // 
            this.labelSubUserList.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelSubUserList.AutoSize = true;
            this.labelSubUserList.BackColor = System.Drawing.Color.Transparent;
            this.labelSubUserList.Font = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSubUserList.Location = new System.Drawing.Point(59, 67);
            this.labelSubUserList.Name = "labelSubUserList";
            this.labelSubUserList.Size = new System.Drawing.Size(82, 16);
            this.labelSubUserList.TabIndex = 3;
            this.labelSubUserList.Text = "User List";
            // 
            // SetupUser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelSubUserSetting);
            this.Controls.Add(this.labelSubUserPermission);
            this.Controls.Add(this.labelSubUserList);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.panelUserPermission);
            this.Controls.Add(this.panelUserSetting);
            this.Controls.Add(this.panelUserList);
            this.Name = "SetupUser";
            this.Size = new System.Drawing.Size(850, 655);
            this.panelUserPermission.ResumeLayout(false);
            this.panelUserSetting.ResumeLayout(false);
            this.panelUserSetting.PerformLayout();
            this.panelUserList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewUser)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.Panel panelUserPermission;
        private System.Windows.Forms.TreeView treeViewUser;
        private System.Windows.Forms.Label labelSubUserPermission;
        private System.Windows.Forms.Panel panelUserSetting;
        private System.Windows.Forms.Button buttonRefresh;
        private System.Windows.Forms.Panel panelUserList;
        private System.Windows.Forms.DataGridView dataGridViewUser;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Label labelSubUserSetting;
        private System.Windows.Forms.Label labelSubUserList;
        private System.Windows.Forms.TextBox textBoxUserPW;
        private System.Windows.Forms.Button button_Delete;
        private System.Windows.Forms.TextBox textBoxUserPWConfirm;
        private System.Windows.Forms.Button button_Edit;
        private System.Windows.Forms.Label labelConfirm;
        private System.Windows.Forms.Button button_Add;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox textBoxUserID;
        private System.Windows.Forms.Label labelUserName;

    }
}
