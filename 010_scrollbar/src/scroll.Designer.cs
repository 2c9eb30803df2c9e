namespace scrollbar
{
    partial class scroll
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
            this.panelCurser = new System.Windows.Forms.Panel();
            this.panelLine = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panelCurser
            // 
            this.panelCurser.BackColor = System.Drawing.Color.Transparent;
            this.panelCurser.Location = new System.Drawing.Point(120, 58);
            this.panelCurser.Name = "panelCurser";
            this.panelCurser.Size = new System.Drawing.Size(15, 20);
            this.panelCurser.TabIndex = 2;
            this.panelCurser.Paint += new System.Windows.Forms.PaintEventHandler(this.panelCurser_Paint);
            this.panelCurser.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelCurser_MouseMove);
            this.panelCurser.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelCurser_MouseDown);
            this.panelCurser.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panelCurser_MouseUp);
            // 
            // panelLine
            // 
            this.panelLine.BackColor = System.Drawing.Color.Transparent;
            this.panelLine.Location = new System.Drawing.Point(39, 28);
            this.panelLine.Name = "panelLine";
            this.panelLine.Size = new System.Drawing.Size(10, 100);
            this.panelLine.TabIndex = 1;
            this.panelLine.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelLine_MouseDown_1);
            // 
            // scroll
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.panelCurser);
            this.Controls.Add(this.panelLine);
            this.DoubleBuffered = true;
            this.Name = "scroll";
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.scroll_MouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.scroll_MouseDown);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panelLine;
        private System.Windows.Forms.Panel panelCurser;
    }
}
