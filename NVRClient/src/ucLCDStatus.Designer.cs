namespace NVRClient
{
    partial class ucLCDStatus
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucLCDStatus));
            this.lbDate = new System.Windows.Forms.Label();
            this.lbfps = new System.Windows.Forms.Label();
            this.lbTime = new System.Windows.Forms.Label();
            this.cpuProgress = new Framework.Controls.XpProgressBar();
            this.lbLoginUser = new System.Windows.Forms.Label();
            this.lbVersion = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbDate
            // 
            this.lbDate.AutoSize = true;
            this.lbDate.BackColor = System.Drawing.Color.Transparent;
            this.lbDate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbDate.Font = new System.Drawing.Font("굴림", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbDate.ForeColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.lbDate.Location = new System.Drawing.Point(17, 9);
            this.lbDate.Name = "lbDate";
            this.lbDate.Size = new System.Drawing.Size(103, 13);
            this.lbDate.TabIndex = 0;
            this.lbDate.Text = "2012/4/8        ";
            this.lbDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbfps
            // 
            this.lbfps.BackColor = System.Drawing.Color.Transparent;
            this.lbfps.Font = new System.Drawing.Font("굴림", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbfps.ForeColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.lbfps.Location = new System.Drawing.Point(25, 28);
            this.lbfps.Name = "lbfps";
            this.lbfps.Size = new System.Drawing.Size(77, 18);
            this.lbfps.TabIndex = 0;
            this.lbfps.Text = "100 ";
            this.lbfps.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbTime
            // 
            this.lbTime.BackColor = System.Drawing.Color.Transparent;
            this.lbTime.Font = new System.Drawing.Font("굴림", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbTime.ForeColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.lbTime.Location = new System.Drawing.Point(123, 8);
            this.lbTime.Name = "lbTime";
            this.lbTime.Size = new System.Drawing.Size(81, 18);
            this.lbTime.TabIndex = 0;
            this.lbTime.Text = "16:00:01";
            this.lbTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cpuProgress
            // 
            this.cpuProgress.ColorBackGround = System.Drawing.Color.DimGray;
            this.cpuProgress.ColorBarBorder = System.Drawing.Color.Silver;
            this.cpuProgress.ColorBarCenter = System.Drawing.Color.FromArgb(10, 150, 10);
            this.cpuProgress.ColorText = System.Drawing.Color.FromArgb(255, 255, 192);
            this.cpuProgress.Font = new System.Drawing.Font("굴림", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cpuProgress.Location = new System.Drawing.Point(108, 28);
            this.cpuProgress.Name = "cpuProgress";
            this.cpuProgress.Position = 50;
            this.cpuProgress.PositionMax = 100;
            this.cpuProgress.PositionMin = 0;
            this.cpuProgress.Size = new System.Drawing.Size(96, 18);
            this.cpuProgress.SteepDistance = ((byte)(1));
            this.cpuProgress.SteepWidth = ((byte)(4));
            this.cpuProgress.TabIndex = 1;
            this.cpuProgress.Text = "0 %";
            // 
            // lbLoginUser
            // 
            this.lbLoginUser.BackColor = System.Drawing.Color.Transparent;
            this.lbLoginUser.Font = new System.Drawing.Font("굴림", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbLoginUser.ForeColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.lbLoginUser.Location = new System.Drawing.Point(25, 52);
            this.lbLoginUser.Name = "lbLoginUser";
            this.lbLoginUser.Size = new System.Drawing.Size(77, 18);
            this.lbLoginUser.TabIndex = 0;
            this.lbLoginUser.Text = "100 ";
            this.lbLoginUser.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbVersion
            // 
            this.lbVersion.BackColor = System.Drawing.Color.Transparent;
            this.lbVersion.Font = new System.Drawing.Font("굴림", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbVersion.ForeColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.lbVersion.Location = new System.Drawing.Point(108, 52);
            this.lbVersion.Name = "lbVersion";
            this.lbVersion.Size = new System.Drawing.Size(96, 18);
            this.lbVersion.TabIndex = 0;
            this.lbVersion.Text = "100 ";
            this.lbVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ucLCDStatus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.Controls.Add(this.lbDate);
            this.Controls.Add(this.lbTime);
            this.Controls.Add(this.lbVersion);
            this.Controls.Add(this.lbLoginUser);
            this.Controls.Add(this.lbfps);
            this.Controls.Add(this.cpuProgress);
            this.DoubleBuffered = true;
            this.Name = "ucLCDStatus";
            this.Size = new System.Drawing.Size(222, 83);
            this.Load += new System.EventHandler(this.ucLCDStatus_Load);
            this.Resize += new System.EventHandler(this.ucLCDStatus_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lbDate;
        private System.Windows.Forms.Label lbfps;
        private System.Windows.Forms.Label lbTime;
        private Framework.Controls.XpProgressBar cpuProgress;
        private System.Windows.Forms.Label lbLoginUser;
        private System.Windows.Forms.Label lbVersion;
    }
}
