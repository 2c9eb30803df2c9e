namespace NVRClient
{
    partial class DisplayLive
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lbDisplayStatus = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbDisplayStatus
            // 
            this.lbDisplayStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbDisplayStatus.BackColor = System.Drawing.Color.Transparent;
            this.lbDisplayStatus.Font = new System.Drawing.Font("굴림", 26.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbDisplayStatus.ForeColor = System.Drawing.Color.White;
            this.lbDisplayStatus.Location = new System.Drawing.Point(3, 191);
            this.lbDisplayStatus.Name = "lbDisplayStatus";
            this.lbDisplayStatus.Size = new System.Drawing.Size(542, 37);
            this.lbDisplayStatus.TabIndex = 0;
            this.lbDisplayStatus.Text = "Connecting to the server";
            this.lbDisplayStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbDisplayStatus.Visible = false;
            this.lbDisplayStatus.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lbDisplayStatus_MouseUp);
            // 
            // DisplayLive
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.lbDisplayStatus);
            this.Name = "DisplayLive";
            this.Size = new System.Drawing.Size(548, 449);
            this.Load += new System.EventHandler(this.DisplayLive_Load);
            this.Resize += new System.EventHandler(this.DisplayLive_Resize);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DisplayLive_MouseUp);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lbDisplayStatus;
    }
}
