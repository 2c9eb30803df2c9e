namespace NVRClient
{
    partial class LiveOneForm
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LiveOneForm));
            this.liveOne1 = new NVRClient.LiveOne();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // liveOne1
            // 
            this.liveOne1.BackColor = System.Drawing.Color.Black;
            this.liveOne1.camera = null;
            this.liveOne1.DecoderIndex = -1;
            this.liveOne1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.liveOne1.Location = new System.Drawing.Point(0, 0);
            this.liveOne1.Name = "liveOne1";
            this.liveOne1.nEvent = 0;
            this.liveOne1.ResetDecode = false;
            this.liveOne1.Size = new System.Drawing.Size(361, 324);
            this.liveOne1.SkipDraw = false;
            this.liveOne1.TabIndex = 0;
            this.liveOne1.UseD3D = 0;
            this.liveOne1.UseHWCodec = 1;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // LiveOneForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(361, 324);
            this.Controls.Add(this.liveOne1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LiveOneForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "LiveOneForm";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LiveOneForm_FormClosing);
            this.ResumeLayout(false);
        }

        private LiveOne liveOne1;
        private System.Windows.Forms.Timer timer1;
    }
}
