/*
 * Shows an always-on-top tool window with ten buttons for tile counts from 1 to 32, and reports
 * the chosen count to subscribers. All buttons share one click handler. It parses the count from
 * the button's Tag, logs it to the console and raises Event_SelectedLayout. The form does not
 * close or hide itself after a click.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace NVRClient
{
    public class ViewModeForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Each button's Tag and Text hold the same count, but the handler reads only Tag, so
        /// editing Text alone leaves the reported layout unchanged.
        /// </summary>
        private Button btnView1;
        private Button btnView4;
        private Button btnView6;
        private Button btnView8;
        private Button btnView9;
        private Button btnView10;
        private Button btnView12;
        private Button btnView16;
        private Button btnView25;
        private Button btnView32;

        public event EventHandler Event_SelectedLayout;

        public ViewModeForm()
        {
            InitializeComponent();
        }

        private void btnView_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;

            // Every button wired here must carry its tile count as a numeric string Tag; anything
            // else makes int.Parse throw.
            int ViewMode = int.Parse((string)btn.Tag);
            // This is console output only; the form keeps no record of the last choice.
            System.Console.WriteLine("Selected ViewMode = {0}", ViewMode);

            // With no subscriber the click is only logged.
            if (this.Event_SelectedLayout != null)
            {
                // The sender passed to subscribers is the boxed tile count rather than this form,
                // so handlers read the layout by casting sender to int.
                this.Event_SelectedLayout(ViewMode, e);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components stays null here, so this guard skips it, and base.Dispose disposes the
            // buttons through the Controls collection.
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
            this.btnView1 = new System.Windows.Forms.Button();
            this.btnView4 = new System.Windows.Forms.Button();
            this.btnView6 = new System.Windows.Forms.Button();
            this.btnView8 = new System.Windows.Forms.Button();
            this.btnView9 = new System.Windows.Forms.Button();
            this.btnView10 = new System.Windows.Forms.Button();
            this.btnView12 = new System.Windows.Forms.Button();
            this.btnView16 = new System.Windows.Forms.Button();
            this.btnView25 = new System.Windows.Forms.Button();
            this.btnView32 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnView1
            // 
            this.btnView1.Location = new System.Drawing.Point(12, 4);
            this.btnView1.Name = "btnView1";
            this.btnView1.Size = new System.Drawing.Size(36, 23);
            this.btnView1.TabIndex = 0;
            this.btnView1.Tag = "1";
            this.btnView1.Text = "1";
            this.btnView1.UseVisualStyleBackColor = true;
            this.btnView1.Click += new System.EventHandler(this.btnView_Click);
            // 
            // btnView4
            // 
            this.btnView4.Location = new System.Drawing.Point(54, 4);
            this.btnView4.Name = "btnView4";
            this.btnView4.Size = new System.Drawing.Size(36, 23);
            this.btnView4.TabIndex = 0;
            this.btnView4.Tag = "4";
            this.btnView4.Text = "4";
            this.btnView4.UseVisualStyleBackColor = true;
            this.btnView4.Click += new System.EventHandler(this.btnView_Click);
            // 
            // btnView6
            // 
            this.btnView6.Location = new System.Drawing.Point(96, 4);
            this.btnView6.Name = "btnView6";
            this.btnView6.Size = new System.Drawing.Size(36, 23);
            this.btnView6.TabIndex = 0;
            this.btnView6.Tag = "6";
            this.btnView6.Text = "6";
            this.btnView6.UseVisualStyleBackColor = true;
            this.btnView6.Click += new System.EventHandler(this.btnView_Click);
            // 
            // btnView8
            // 
            this.btnView8.Location = new System.Drawing.Point(138, 4);
            this.btnView8.Name = "btnView8";
            this.btnView8.Size = new System.Drawing.Size(36, 23);
            this.btnView8.TabIndex = 0;
            this.btnView8.Tag = "8";
            this.btnView8.Text = "8";
            this.btnView8.UseVisualStyleBackColor = true;
            this.btnView8.Click += new System.EventHandler(this.btnView_Click);
            // 
            // btnView9
            // 
            this.btnView9.Location = new System.Drawing.Point(180, 4);
            this.btnView9.Name = "btnView9";
            this.btnView9.Size = new System.Drawing.Size(36, 23);
            this.btnView9.TabIndex = 0;
            this.btnView9.Tag = "9";
            this.btnView9.Text = "9";
            this.btnView9.UseVisualStyleBackColor = true;
            this.btnView9.Click += new System.EventHandler(this.btnView_Click);
            // 
            // btnView10
            // 
            this.btnView10.Location = new System.Drawing.Point(222, 4);
            this.btnView10.Name = "btnView10";
            this.btnView10.Size = new System.Drawing.Size(36, 23);
            this.btnView10.TabIndex = 0;
            this.btnView10.Tag = "10";
            this.btnView10.Text = "10";
            this.btnView10.UseVisualStyleBackColor = true;
            this.btnView10.Click += new System.EventHandler(this.btnView_Click);
            // 
            // btnView12
            // 
            this.btnView12.Location = new System.Drawing.Point(264, 4);
            this.btnView12.Name = "btnView12";
            this.btnView12.Size = new System.Drawing.Size(36, 23);
            this.btnView12.TabIndex = 0;
            this.btnView12.Tag = "12";
            this.btnView12.Text = "12";
            this.btnView12.UseVisualStyleBackColor = true;
            this.btnView12.Click += new System.EventHandler(this.btnView_Click);
            // 
            // btnView16
            // 
            this.btnView16.Location = new System.Drawing.Point(306, 4);
            this.btnView16.Name = "btnView16";
            this.btnView16.Size = new System.Drawing.Size(36, 23);
            this.btnView16.TabIndex = 0;
            this.btnView16.Tag = "16";
            this.btnView16.Text = "16";
            this.btnView16.UseVisualStyleBackColor = true;
            this.btnView16.Click += new System.EventHandler(this.btnView_Click);
            // 
            // btnView25
            // 
            this.btnView25.Location = new System.Drawing.Point(348, 4);
            this.btnView25.Name = "btnView25";
            this.btnView25.Size = new System.Drawing.Size(36, 23);
            this.btnView25.TabIndex = 0;
            this.btnView25.Tag = "25";
            this.btnView25.Text = "25";
            this.btnView25.UseVisualStyleBackColor = true;
            this.btnView25.Click += new System.EventHandler(this.btnView_Click);
            // 
            // btnView32
            // 
            this.btnView32.Location = new System.Drawing.Point(391, 4);
            this.btnView32.Name = "btnView32";
            this.btnView32.Size = new System.Drawing.Size(36, 23);
            this.btnView32.TabIndex = 0;
            this.btnView32.Tag = "32";
            this.btnView32.Text = "32";
            this.btnView32.UseVisualStyleBackColor = true;
            this.btnView32.Click += new System.EventHandler(this.btnView_Click);
            // 
            // ViewModeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.DimGray;
            this.ClientSize = new System.Drawing.Size(436, 31);
            this.Controls.Add(this.btnView32);
            this.Controls.Add(this.btnView25);
            this.Controls.Add(this.btnView16);
            this.Controls.Add(this.btnView12);
            this.Controls.Add(this.btnView10);
            this.Controls.Add(this.btnView9);
            this.Controls.Add(this.btnView8);
            this.Controls.Add(this.btnView6);
            this.Controls.Add(this.btnView4);
            this.Controls.Add(this.btnView1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ViewModeForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Select View Mode";
            this.TopMost = true;
            this.ResumeLayout(false);

        }

        #endregion
    }
}
