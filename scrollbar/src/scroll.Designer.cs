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
            this.panelCursor = new System.Windows.Forms.Panel();
            this.panelLine = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panelCursor
            // 
            this.panelCursor.BackColor = System.Drawing.Color.Transparent;
            this.panelCursor.Location = new System.Drawing.Point(120, 58);
            this.panelCursor.Name = "panelCursor";
            this.panelCursor.Size = new System.Drawing.Size(15, 20);
            this.panelCursor.TabIndex = 2;
            this.panelCursor.Paint += new System.Windows.Forms.PaintEventHandler(this.panelCursor_Paint);
            this.panelCursor.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelCursor_MouseMove);
            this.panelCursor.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelCursor_MouseDown);
            this.panelCursor.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panelCursor_MouseUp);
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
            this.Controls.Add(this.panelCursor);
            this.Controls.Add(this.panelLine);
            this.DoubleBuffered = true;
            this.Name = "scroll";
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.scroll_MouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.scroll_MouseDown);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panelLine;
        private System.Windows.Forms.Panel panelCursor;
    }
}
