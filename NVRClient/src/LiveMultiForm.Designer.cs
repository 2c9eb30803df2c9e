namespace NVRClient
{
    partial class LiveMultiForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer timer1;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LiveMultiForm));
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // LiveMultiForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LiveMultiForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "LiveMultiForm";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.LiveMultiForm_Load);
            this.SizeChanged += new System.EventHandler(this.LiveMultiForm_SizeChanged);
            this.Activated += new System.EventHandler(this.LiveMultiForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LiveMultiForm_FormClosing);
            this.Resize += new System.EventHandler(this.LiveMultiForm_Resize);
            this.ResumeLayout(false);
        }
    }
}
