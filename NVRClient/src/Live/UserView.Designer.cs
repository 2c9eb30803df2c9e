namespace NVRClient.Live
{
    partial class UserView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserView));
            this.lbViewName = new System.Windows.Forms.Label();
            this.lbViewMode = new System.Windows.Forms.Label();
            this.lbCameraAllList = new System.Windows.Forms.Label();
            this.lbSelectedCameraList = new System.Windows.Forms.Label();
            this.lbAllCameras = new System.Windows.Forms.ListBox();
            this.lbSelectedCameras = new System.Windows.Forms.ListBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.tbViewName = new System.Windows.Forms.TextBox();
            this.cbViewMode = new System.Windows.Forms.ComboBox();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lbCameraInfo = new System.Windows.Forms.Label();
            this.tbCamInfo = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // lbViewName
            // 
            this.lbViewName.AutoSize = true;
            this.lbViewName.Location = new System.Drawing.Point(23, 24);
            this.lbViewName.Name = "lbViewName";
            this.lbViewName.Size = new System.Drawing.Size(71, 12);
            this.lbViewName.TabIndex = 0;
            this.lbViewName.Text = "View Name";
            // 
            // lbViewMode
            // 
            this.lbViewMode.AutoSize = true;
            this.lbViewMode.Location = new System.Drawing.Point(23, 57);
            this.lbViewMode.Name = "lbViewMode";
            this.lbViewMode.Size = new System.Drawing.Size(69, 12);
            this.lbViewMode.TabIndex = 0;
            this.lbViewMode.Text = "View Mode";
            this.lbViewMode.Visible = false;
            // 
            // lbCameraAllList
            // 
            this.lbCameraAllList.AutoSize = true;
            this.lbCameraAllList.Location = new System.Drawing.Point(28, 173);
            this.lbCameraAllList.Name = "lbCameraAllList";
            this.lbCameraAllList.Size = new System.Drawing.Size(99, 12);
            this.lbCameraAllList.TabIndex = 0;
            this.lbCameraAllList.Text = "All Cameras List";
            // 
            // lbSelectedCameraList
            // 
            this.lbSelectedCameraList.AutoSize = true;
            this.lbSelectedCameraList.Location = new System.Drawing.Point(393, 173);
            this.lbSelectedCameraList.Name = "lbSelectedCameraList";
            this.lbSelectedCameraList.Size = new System.Drawing.Size(127, 12);
            this.lbSelectedCameraList.TabIndex = 0;
            this.lbSelectedCameraList.Text = "Selected Camera List";
            // 
            // lbAllCameras
            // 
            this.lbAllCameras.AllowDrop = true;
            this.lbAllCameras.FormattingEnabled = true;
            this.lbAllCameras.HorizontalScrollbar = true;
            this.lbAllCameras.ItemHeight = 12;
            this.lbAllCameras.Location = new System.Drawing.Point(25, 190);
            this.lbAllCameras.Name = "lbAllCameras";
            this.lbAllCameras.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbAllCameras.Size = new System.Drawing.Size(280, 376);
            this.lbAllCameras.TabIndex = 1;
            this.lbAllCameras.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lbAllCameras_MouseDoubleClick);
            this.lbAllCameras.SelectedIndexChanged += new System.EventHandler(this.lbAllCameras_SelectedIndexChanged);
            this.lbAllCameras.DragDrop += new System.Windows.Forms.DragEventHandler(this.lbAllCameras_DragDrop);
            this.lbAllCameras.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lbAllCameras_MouseMove);
            this.lbAllCameras.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbAllCameras_MouseDown);
            this.lbAllCameras.DragEnter += new System.Windows.Forms.DragEventHandler(this.lbAllCameras_DragEnter);
            // 
            // lbSelectedCameras
            // 
            this.lbSelectedCameras.AllowDrop = true;
            this.lbSelectedCameras.FormattingEnabled = true;
            this.lbSelectedCameras.HorizontalScrollbar = true;
            this.lbSelectedCameras.ItemHeight = 12;
            this.lbSelectedCameras.Location = new System.Drawing.Point(391, 190);
            this.lbSelectedCameras.Name = "lbSelectedCameras";
            this.lbSelectedCameras.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbSelectedCameras.Size = new System.Drawing.Size(256, 376);
            this.lbSelectedCameras.TabIndex = 1;
            this.lbSelectedCameras.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lbSelectedCameras_MouseDoubleClick);
            this.lbSelectedCameras.SelectedIndexChanged += new System.EventHandler(this.lbSelectedCameras_SelectedIndexChanged);
            this.lbSelectedCameras.DragDrop += new System.Windows.Forms.DragEventHandler(this.lbSelectedCameras_DragDrop);
            this.lbSelectedCameras.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lbSelectedCameras_MouseMove);
            this.lbSelectedCameras.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbSelectedCameras_MouseDown);
            this.lbSelectedCameras.DragEnter += new System.Windows.Forms.DragEventHandler(this.lbSelectedCameras_DragEnter);
            // 
            // btnAdd
            // 
            this.btnAdd.Image = ((System.Drawing.Image)(resources.GetObject("btnAdd.Image")));
            this.btnAdd.Location = new System.Drawing.Point(311, 318);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Image = ((System.Drawing.Image)(resources.GetObject("btnRemove.Image")));
            this.btnRemove.Location = new System.Drawing.Point(311, 350);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(75, 23);
            this.btnRemove.TabIndex = 2;
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(572, 572);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(491, 572);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // tbViewName
            // 
            this.tbViewName.Location = new System.Drawing.Point(100, 19);
            this.tbViewName.MaxLength = 32;
            this.tbViewName.Name = "tbViewName";
            this.tbViewName.Size = new System.Drawing.Size(205, 21);
            this.tbViewName.TabIndex = 3;
            this.tbViewName.Text = "View1";
            // 
            // cbViewMode
            // 
            this.cbViewMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbViewMode.FormattingEnabled = true;
            this.cbViewMode.Items.AddRange(new object[] {
            "1",
            "4",
            "6",
            "8",
            "9",
            "10",
            "16",
            "25",
            "32"});
            this.cbViewMode.Location = new System.Drawing.Point(100, 54);
            this.cbViewMode.Name = "cbViewMode";
            this.cbViewMode.Size = new System.Drawing.Size(205, 20);
            this.cbViewMode.TabIndex = 4;
            this.cbViewMode.Visible = false;
            // 
            // btnUp
            // 
            this.btnUp.Image = ((System.Drawing.Image)(resources.GetObject("btnUp.Image")));
            this.btnUp.Location = new System.Drawing.Point(354, 190);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(32, 31);
            this.btnUp.TabIndex = 2;
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // btnDown
            // 
            this.btnDown.Image = ((System.Drawing.Image)(resources.GetObject("btnDown.Image")));
            this.btnDown.Location = new System.Drawing.Point(354, 227);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(32, 31);
            this.btnDown.TabIndex = 2;
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(391, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(256, 146);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;
            // 
            // lbCameraInfo
            // 
            this.lbCameraInfo.AutoSize = true;
            this.lbCameraInfo.Location = new System.Drawing.Point(23, 76);
            this.lbCameraInfo.Name = "lbCameraInfo";
            this.lbCameraInfo.Size = new System.Drawing.Size(78, 12);
            this.lbCameraInfo.TabIndex = 0;
            this.lbCameraInfo.Text = "Camera Info:";
            // 
            // tbCamInfo
            // 
            this.tbCamInfo.Location = new System.Drawing.Point(26, 91);
            this.tbCamInfo.Multiline = true;
            this.tbCamInfo.Name = "tbCamInfo";
            this.tbCamInfo.ReadOnly = true;
            this.tbCamInfo.Size = new System.Drawing.Size(279, 79);
            this.tbCamInfo.TabIndex = 6;
            // 
            // UserView
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(659, 602);
            this.Controls.Add(this.tbCamInfo);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.cbViewMode);
            this.Controls.Add(this.tbViewName);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lbSelectedCameras);
            this.Controls.Add(this.lbAllCameras);
            this.Controls.Add(this.lbSelectedCameraList);
            this.Controls.Add(this.lbCameraAllList);
            this.Controls.Add(this.lbCameraInfo);
            this.Controls.Add(this.lbViewMode);
            this.Controls.Add(this.lbViewName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "UserView";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.UserView_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lbViewName;
        private System.Windows.Forms.Label lbViewMode;
        private System.Windows.Forms.Label lbCameraAllList;
        private System.Windows.Forms.Label lbSelectedCameraList;
        private System.Windows.Forms.ListBox lbAllCameras;
        private System.Windows.Forms.ListBox lbSelectedCameras;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.TextBox tbViewName;
        private System.Windows.Forms.ComboBox cbViewMode;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lbCameraInfo;
        private System.Windows.Forms.TextBox tbCamInfo;
    }
}
