namespace NVRClient
{
    partial class PtzControl
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region 组件设计器生成的代码

		/// <summary> 
		/// 设计器支持所需的方法 - 不要
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PtzControl));
            this.btnMenuOn = new System.Windows.Forms.Button();
            this.btnMenuOff = new System.Windows.Forms.Button();
            this.btnMenuSet = new System.Windows.Forms.Button();
            this.btnMenuBack = new System.Windows.Forms.Button();
            this.cbPanSpeed = new System.Windows.Forms.ComboBox();
            this.cbTiltSpeed = new System.Windows.Forms.ComboBox();
            this.btnMenuRight = new System.Windows.Forms.Panel();
            this.btnMenuLeft = new System.Windows.Forms.Panel();
            this.btnHome = new System.Windows.Forms.Panel();
            this.btnMenuDown = new System.Windows.Forms.Panel();
            this.btnMenuUp = new System.Windows.Forms.Panel();
            this.btnLeft = new System.Windows.Forms.Panel();
            this.btnDown = new System.Windows.Forms.Panel();
            this.btnUp = new System.Windows.Forms.Panel();
            this.btnTele = new System.Windows.Forms.Panel();
            this.btnIrisOpen = new System.Windows.Forms.Panel();
            this.btnFocusFar = new System.Windows.Forms.Panel();
            this.btnRightUp = new System.Windows.Forms.Panel();
            this.btnRight = new System.Windows.Forms.Panel();
            this.btnIrisClose = new System.Windows.Forms.Panel();
            this.btnRightDown = new System.Windows.Forms.Panel();
            this.btnWide = new System.Windows.Forms.Panel();
            this.btnFocusNear = new System.Windows.Forms.Panel();
            this.btnLeftUp = new System.Windows.Forms.Panel();
            this.btnLeftDown = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnPresetGo = new System.Windows.Forms.Button();
            this.btnPresetDel = new System.Windows.Forms.Button();
            this.btnPresetSet = new System.Windows.Forms.Button();
            this.cbPtzPreset = new System.Windows.Forms.ComboBox();
            this.cbPattern = new System.Windows.Forms.ComboBox();
            this.btnSwingRun = new System.Windows.Forms.Button();
            this.btnPatternRun = new System.Windows.Forms.Button();
            this.btnPatternStop = new System.Windows.Forms.Button();
            this.cbSwing = new System.Windows.Forms.ComboBox();
            this.btnGroupRun = new System.Windows.Forms.Button();
            this.cbGroup = new System.Windows.Forms.ComboBox();
            this.btnPatternRecord = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnMenuOn
            // 
            this.btnMenuOn.ForeColor = System.Drawing.Color.White;
            this.btnMenuOn.Image = ((System.Drawing.Image)(resources.GetObject("btnMenuOn.Image")));
            this.btnMenuOn.Location = new System.Drawing.Point(6, 33);
            this.btnMenuOn.Name = "btnMenuOn";
            this.btnMenuOn.Size = new System.Drawing.Size(44, 23);
            this.btnMenuOn.TabIndex = 3;
            this.btnMenuOn.Text = "On";
            this.btnMenuOn.UseVisualStyleBackColor = true;
            this.btnMenuOn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmd);
            // 
            // btnMenuOff
            // 
            this.btnMenuOff.ForeColor = System.Drawing.Color.White;
            this.btnMenuOff.Image = ((System.Drawing.Image)(resources.GetObject("btnMenuOff.Image")));
            this.btnMenuOff.Location = new System.Drawing.Point(6, 93);
            this.btnMenuOff.Name = "btnMenuOff";
            this.btnMenuOff.Size = new System.Drawing.Size(44, 23);
            this.btnMenuOff.TabIndex = 3;
            this.btnMenuOff.Text = "Off";
            this.btnMenuOff.UseVisualStyleBackColor = true;
            this.btnMenuOff.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmd);
            // 
            // btnMenuSet
            // 
            this.btnMenuSet.ForeColor = System.Drawing.Color.White;
            this.btnMenuSet.Image = ((System.Drawing.Image)(resources.GetObject("btnMenuSet.Image")));
            this.btnMenuSet.Location = new System.Drawing.Point(155, 32);
            this.btnMenuSet.Name = "btnMenuSet";
            this.btnMenuSet.Size = new System.Drawing.Size(44, 23);
            this.btnMenuSet.TabIndex = 9;
            this.btnMenuSet.Text = "Set";
            this.btnMenuSet.UseVisualStyleBackColor = true;
            this.btnMenuSet.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmd);
            this.btnMenuSet.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmdStop);
            // 
            // btnMenuBack
            // 
            this.btnMenuBack.ForeColor = System.Drawing.Color.White;
            this.btnMenuBack.Image = ((System.Drawing.Image)(resources.GetObject("btnMenuBack.Image")));
            this.btnMenuBack.Location = new System.Drawing.Point(156, 92);
            this.btnMenuBack.Name = "btnMenuBack";
            this.btnMenuBack.Size = new System.Drawing.Size(44, 23);
            this.btnMenuBack.TabIndex = 8;
            this.btnMenuBack.Text = "Back";
            this.btnMenuBack.UseVisualStyleBackColor = true;
            this.btnMenuBack.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmd);
            this.btnMenuBack.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmdStop);
            // 
            // cbPanSpeed
            // 
            this.cbPanSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPanSpeed.FormattingEnabled = true;
            this.cbPanSpeed.Location = new System.Drawing.Point(82, 139);
            this.cbPanSpeed.Name = "cbPanSpeed";
            this.cbPanSpeed.Size = new System.Drawing.Size(86, 20);
            this.cbPanSpeed.TabIndex = 22;
            // 
            // cbTiltSpeed
            // 
            this.cbTiltSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTiltSpeed.FormattingEnabled = true;
            this.cbTiltSpeed.Location = new System.Drawing.Point(82, 171);
            this.cbTiltSpeed.Name = "cbTiltSpeed";
            this.cbTiltSpeed.Size = new System.Drawing.Size(86, 20);
            this.cbTiltSpeed.TabIndex = 22;
            // 
            // btnMenuRight
            // 
            this.btnMenuRight.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnMenuRight.BackgroundImage")));
            this.btnMenuRight.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnMenuRight.Location = new System.Drawing.Point(103, 60);
            this.btnMenuRight.Name = "btnMenuRight";
            this.btnMenuRight.Size = new System.Drawing.Size(51, 29);
            this.btnMenuRight.TabIndex = 0;
            this.btnMenuRight.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmd);
            this.btnMenuRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmdStop);
            // 
            // btnMenuLeft
            // 
            this.btnMenuLeft.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnMenuLeft.BackgroundImage")));
            this.btnMenuLeft.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnMenuLeft.Location = new System.Drawing.Point(53, 60);
            this.btnMenuLeft.Name = "btnMenuLeft";
            this.btnMenuLeft.Size = new System.Drawing.Size(51, 29);
            this.btnMenuLeft.TabIndex = 0;
            this.btnMenuLeft.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmd);
            this.btnMenuLeft.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmdStop);
            // 
            // btnHome
            // 
            this.btnHome.BackColor = System.Drawing.Color.Transparent;
            this.btnHome.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnHome.BackgroundImage")));
            this.btnHome.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnHome.Location = new System.Drawing.Point(81, 96);
            this.btnHome.Margin = new System.Windows.Forms.Padding(0);
            this.btnHome.Name = "btnHome";
            this.btnHome.Size = new System.Drawing.Size(52, 44);
            this.btnHome.TabIndex = 0;
            this.btnHome.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmd);
            this.btnHome.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmdStop);
            // 
            // btnMenuDown
            // 
            this.btnMenuDown.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnMenuDown.BackgroundImage")));
            this.btnMenuDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnMenuDown.Location = new System.Drawing.Point(77, 90);
            this.btnMenuDown.Name = "btnMenuDown";
            this.btnMenuDown.Size = new System.Drawing.Size(51, 29);
            this.btnMenuDown.TabIndex = 11;
            this.btnMenuDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmd);
            this.btnMenuDown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmdStop);
            // 
            // btnMenuUp
            // 
            this.btnMenuUp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnMenuUp.BackgroundImage")));
            this.btnMenuUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnMenuUp.Location = new System.Drawing.Point(77, 31);
            this.btnMenuUp.Name = "btnMenuUp";
            this.btnMenuUp.Size = new System.Drawing.Size(51, 29);
            this.btnMenuUp.TabIndex = 10;
            this.btnMenuUp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmd);
            this.btnMenuUp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmdStop);
            // 
            // btnLeft
            // 
            this.btnLeft.BackColor = System.Drawing.Color.Transparent;
            this.btnLeft.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnLeft.BackgroundImage")));
            this.btnLeft.Location = new System.Drawing.Point(25, 93);
            this.btnLeft.Margin = new System.Windows.Forms.Padding(0);
            this.btnLeft.Name = "btnLeft";
            this.btnLeft.Size = new System.Drawing.Size(54, 46);
            this.btnLeft.TabIndex = 0;
            this.btnLeft.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmd);
            this.btnLeft.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmdStop);
            // 
            // btnDown
            // 
            this.btnDown.BackColor = System.Drawing.Color.Transparent;
            this.btnDown.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnDown.BackgroundImage")));
            this.btnDown.Location = new System.Drawing.Point(76, 135);
            this.btnDown.Margin = new System.Windows.Forms.Padding(0);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(54, 46);
            this.btnDown.TabIndex = 0;
            this.btnDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmd);
            this.btnDown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmdStop);
            // 
            // btnUp
            // 
            this.btnUp.BackColor = System.Drawing.Color.Transparent;
            this.btnUp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnUp.BackgroundImage")));
            this.btnUp.Location = new System.Drawing.Point(81, 42);
            this.btnUp.Margin = new System.Windows.Forms.Padding(0);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(54, 46);
            this.btnUp.TabIndex = 0;
            this.btnUp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmd);
            this.btnUp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmdStop);
            // 
            // btnTele
            // 
            this.btnTele.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnTele.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnTele.BackgroundImage")));
            this.btnTele.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnTele.Location = new System.Drawing.Point(129, 201);
            this.btnTele.Name = "btnTele";
            this.btnTele.Size = new System.Drawing.Size(47, 24);
            this.btnTele.TabIndex = 0;
            this.btnTele.Text = "+";
            this.btnTele.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmd);
            this.btnTele.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmdStop);
            // 
            // btnIrisOpen
            // 
            this.btnIrisOpen.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnIrisOpen.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnIrisOpen.BackgroundImage")));
            this.btnIrisOpen.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnIrisOpen.Location = new System.Drawing.Point(129, 259);
            this.btnIrisOpen.Name = "btnIrisOpen";
            this.btnIrisOpen.Size = new System.Drawing.Size(47, 24);
            this.btnIrisOpen.TabIndex = 0;
            this.btnIrisOpen.Text = "+";
            this.btnIrisOpen.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmd);
            this.btnIrisOpen.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmdStop);
            // 
            // btnFocusFar
            // 
            this.btnFocusFar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnFocusFar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnFocusFar.BackgroundImage")));
            this.btnFocusFar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnFocusFar.Location = new System.Drawing.Point(129, 230);
            this.btnFocusFar.Name = "btnFocusFar";
            this.btnFocusFar.Size = new System.Drawing.Size(47, 24);
            this.btnFocusFar.TabIndex = 0;
            this.btnFocusFar.Text = "+";
            this.btnFocusFar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmd);
            this.btnFocusFar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmdStop);
            // 
            // btnRightUp
            // 
            this.btnRightUp.BackColor = System.Drawing.Color.Transparent;
            this.btnRightUp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnRightUp.BackgroundImage")));
            this.btnRightUp.Location = new System.Drawing.Point(137, 42);
            this.btnRightUp.Margin = new System.Windows.Forms.Padding(0);
            this.btnRightUp.Name = "btnRightUp";
            this.btnRightUp.Size = new System.Drawing.Size(54, 46);
            this.btnRightUp.TabIndex = 0;
            this.btnRightUp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmd);
            this.btnRightUp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmdStop);
            // 
            // btnRight
            // 
            this.btnRight.BackColor = System.Drawing.Color.Transparent;
            this.btnRight.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnRight.BackgroundImage")));
            this.btnRight.Location = new System.Drawing.Point(137, 94);
            this.btnRight.Margin = new System.Windows.Forms.Padding(0);
            this.btnRight.Name = "btnRight";
            this.btnRight.Size = new System.Drawing.Size(54, 46);
            this.btnRight.TabIndex = 0;
            this.btnRight.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmd);
            this.btnRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmdStop);
            // 
            // btnIrisClose
            // 
            this.btnIrisClose.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnIrisClose.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnIrisClose.BackgroundImage")));
            this.btnIrisClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnIrisClose.Location = new System.Drawing.Point(35, 259);
            this.btnIrisClose.Name = "btnIrisClose";
            this.btnIrisClose.Size = new System.Drawing.Size(47, 24);
            this.btnIrisClose.TabIndex = 0;
            this.btnIrisClose.Text = "-";
            this.btnIrisClose.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmd);
            this.btnIrisClose.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmdStop);
            // 
            // btnRightDown
            // 
            this.btnRightDown.BackColor = System.Drawing.Color.Transparent;
            this.btnRightDown.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnRightDown.BackgroundImage")));
            this.btnRightDown.Location = new System.Drawing.Point(138, 145);
            this.btnRightDown.Margin = new System.Windows.Forms.Padding(0);
            this.btnRightDown.Name = "btnRightDown";
            this.btnRightDown.Size = new System.Drawing.Size(54, 46);
            this.btnRightDown.TabIndex = 0;
            this.btnRightDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmd);
            this.btnRightDown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmdStop);
            // 
            // btnWide
            // 
            this.btnWide.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnWide.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnWide.BackgroundImage")));
            this.btnWide.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnWide.Location = new System.Drawing.Point(35, 201);
            this.btnWide.Name = "btnWide";
            this.btnWide.Size = new System.Drawing.Size(47, 24);
            this.btnWide.TabIndex = 0;
            this.btnWide.Text = "-";
            this.btnWide.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmd);
            this.btnWide.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmdStop);
            // 
            // btnFocusNear
            // 
            this.btnFocusNear.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnFocusNear.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnFocusNear.BackgroundImage")));
            this.btnFocusNear.Location = new System.Drawing.Point(35, 230);
            this.btnFocusNear.Name = "btnFocusNear";
            this.btnFocusNear.Size = new System.Drawing.Size(47, 24);
            this.btnFocusNear.TabIndex = 0;
            this.btnFocusNear.Text = "-";
            this.btnFocusNear.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmd);
            this.btnFocusNear.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmdStop);
            // 
            // btnLeftUp
            // 
            this.btnLeftUp.BackColor = System.Drawing.Color.Transparent;
            this.btnLeftUp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnLeftUp.BackgroundImage")));
            this.btnLeftUp.Location = new System.Drawing.Point(25, 42);
            this.btnLeftUp.Margin = new System.Windows.Forms.Padding(0);
            this.btnLeftUp.Name = "btnLeftUp";
            this.btnLeftUp.Size = new System.Drawing.Size(54, 46);
            this.btnLeftUp.TabIndex = 0;
            this.btnLeftUp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmd);
            this.btnLeftUp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmdStop);
            // 
            // btnLeftDown
            // 
            this.btnLeftDown.BackColor = System.Drawing.Color.Transparent;
            this.btnLeftDown.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnLeftDown.BackgroundImage")));
            this.btnLeftDown.Location = new System.Drawing.Point(25, 145);
            this.btnLeftDown.Margin = new System.Windows.Forms.Padding(0);
            this.btnLeftDown.Name = "btnLeftDown";
            this.btnLeftDown.Size = new System.Drawing.Size(54, 46);
            this.btnLeftDown.TabIndex = 0;
            this.btnLeftDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmd);
            this.btnLeftDown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmdStop);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.pictureBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.BackgroundImage")));
            this.pictureBox1.Controls.Add(this.btnDown);
            this.pictureBox1.Location = new System.Drawing.Point(5, 10);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(205, 280);
            this.pictureBox1.TabIndex = 24;
            // 
            // panel2
            // 
            this.panel2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel2.BackgroundImage")));
            this.panel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.panel2.Controls.Add(this.btnMenuRight);
            this.panel2.Controls.Add(this.btnMenuLeft);
            this.panel2.Controls.Add(this.cbPanSpeed);
            this.panel2.Controls.Add(this.cbTiltSpeed);
            this.panel2.Controls.Add(this.btnMenuUp);
            this.panel2.Controls.Add(this.btnMenuDown);
            this.panel2.Controls.Add(this.btnMenuOn);
            this.panel2.Controls.Add(this.btnMenuOff);
            this.panel2.Controls.Add(this.btnMenuBack);
            this.panel2.Controls.Add(this.btnMenuSet);
            this.panel2.Location = new System.Drawing.Point(5, 527);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(205, 205);
            this.panel2.TabIndex = 26;
            // 
            // btnPresetGo
            // 
            this.btnPresetGo.Image = ((System.Drawing.Image)(resources.GetObject("btnPresetGo.Image")));
            this.btnPresetGo.Location = new System.Drawing.Point(143, 62);
            this.btnPresetGo.Name = "btnPresetGo";
            this.btnPresetGo.Size = new System.Drawing.Size(40, 23);
            this.btnPresetGo.TabIndex = 3;
            this.btnPresetGo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmd);
            // 
            // btnPresetDel
            // 
            this.btnPresetDel.Image = ((System.Drawing.Image)(resources.GetObject("btnPresetDel.Image")));
            this.btnPresetDel.Location = new System.Drawing.Point(97, 63);
            this.btnPresetDel.Name = "btnPresetDel";
            this.btnPresetDel.Size = new System.Drawing.Size(40, 23);
            this.btnPresetDel.TabIndex = 3;
            this.btnPresetDel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmd);
            // 
            // btnPresetSet
            // 
            this.btnPresetSet.Image = ((System.Drawing.Image)(resources.GetObject("btnPresetSet.Image")));
            this.btnPresetSet.Location = new System.Drawing.Point(51, 63);
            this.btnPresetSet.Name = "btnPresetSet";
            this.btnPresetSet.Size = new System.Drawing.Size(40, 23);
            this.btnPresetSet.TabIndex = 3;
            this.btnPresetSet.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmd);
            // 
            // cbPtzPreset
            // 
            this.cbPtzPreset.BackColor = System.Drawing.SystemColors.Window;
            this.cbPtzPreset.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPtzPreset.FormattingEnabled = true;
            this.cbPtzPreset.Location = new System.Drawing.Point(76, 40);
            this.cbPtzPreset.Name = "cbPtzPreset";
            this.cbPtzPreset.Size = new System.Drawing.Size(106, 20);
            this.cbPtzPreset.TabIndex = 1;
            this.cbPtzPreset.SelectedIndexChanged += new System.EventHandler(this.cbPtzPreset_SelectedIndexChanged);
            // 
            // cbPattern
            // 
            this.cbPattern.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPattern.FormattingEnabled = true;
            this.cbPattern.Location = new System.Drawing.Point(76, 100);
            this.cbPattern.Name = "cbPattern";
            this.cbPattern.Size = new System.Drawing.Size(106, 20);
            this.cbPattern.TabIndex = 12;
            // 
            // btnSwingRun
            // 
            this.btnSwingRun.Image = ((System.Drawing.Image)(resources.GetObject("btnSwingRun.Image")));
            this.btnSwingRun.Location = new System.Drawing.Point(141, 159);
            this.btnSwingRun.Name = "btnSwingRun";
            this.btnSwingRun.Size = new System.Drawing.Size(40, 23);
            this.btnSwingRun.TabIndex = 14;
            this.btnSwingRun.UseVisualStyleBackColor = true;
            this.btnSwingRun.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmd);
            // 
            // btnPatternRun
            // 
            this.btnPatternRun.Image = ((System.Drawing.Image)(resources.GetObject("btnPatternRun.Image")));
            this.btnPatternRun.Location = new System.Drawing.Point(142, 125);
            this.btnPatternRun.Name = "btnPatternRun";
            this.btnPatternRun.Size = new System.Drawing.Size(40, 23);
            this.btnPatternRun.TabIndex = 14;
            this.btnPatternRun.UseVisualStyleBackColor = true;
            this.btnPatternRun.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmd);
            // 
            // btnPatternStop
            // 
            this.btnPatternStop.Image = ((System.Drawing.Image)(resources.GetObject("btnPatternStop.Image")));
            this.btnPatternStop.Location = new System.Drawing.Point(97, 125);
            this.btnPatternStop.Name = "btnPatternStop";
            this.btnPatternStop.Size = new System.Drawing.Size(40, 23);
            this.btnPatternStop.TabIndex = 15;
            this.btnPatternStop.UseVisualStyleBackColor = true;
            this.btnPatternStop.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmd);
            // 
            // cbSwing
            // 
            this.cbSwing.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSwing.FormattingEnabled = true;
            this.cbSwing.Location = new System.Drawing.Point(81, 161);
            this.cbSwing.Name = "cbSwing";
            this.cbSwing.Size = new System.Drawing.Size(54, 20);
            this.cbSwing.TabIndex = 17;
            this.cbSwing.SelectedIndexChanged += new System.EventHandler(this.cbSwing_SelectedIndexChanged);
            // 
            // btnGroupRun
            // 
            this.btnGroupRun.Image = ((System.Drawing.Image)(resources.GetObject("btnGroupRun.Image")));
            this.btnGroupRun.Location = new System.Drawing.Point(141, 190);
            this.btnGroupRun.Name = "btnGroupRun";
            this.btnGroupRun.Size = new System.Drawing.Size(40, 23);
            this.btnGroupRun.TabIndex = 19;
            this.btnGroupRun.UseVisualStyleBackColor = true;
            this.btnGroupRun.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmd);
            // 
            // cbGroup
            // 
            this.cbGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbGroup.FormattingEnabled = true;
            this.cbGroup.Location = new System.Drawing.Point(81, 191);
            this.cbGroup.Name = "cbGroup";
            this.cbGroup.Size = new System.Drawing.Size(54, 20);
            this.cbGroup.TabIndex = 20;
            this.cbGroup.SelectedIndexChanged += new System.EventHandler(this.cbGroup_SelectedIndexChanged);
            // 
            // btnPatternRecord
            // 
            this.btnPatternRecord.Image = ((System.Drawing.Image)(resources.GetObject("btnPatternRecord.Image")));
            this.btnPatternRecord.Location = new System.Drawing.Point(51, 125);
            this.btnPatternRecord.Name = "btnPatternRecord";
            this.btnPatternRecord.Size = new System.Drawing.Size(40, 23);
            this.btnPatternRecord.TabIndex = 16;
            this.btnPatternRecord.UseVisualStyleBackColor = true;
            this.btnPatternRecord.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanTiltCmd);
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.Controls.Add(this.btnPatternRecord);
            this.panel1.Controls.Add(this.cbGroup);
            this.panel1.Controls.Add(this.btnGroupRun);
            this.panel1.Controls.Add(this.cbSwing);
            this.panel1.Controls.Add(this.btnPatternStop);
            this.panel1.Controls.Add(this.btnPatternRun);
            this.panel1.Controls.Add(this.btnSwingRun);
            this.panel1.Controls.Add(this.cbPattern);
            this.panel1.Controls.Add(this.cbPtzPreset);
            this.panel1.Controls.Add(this.btnPresetSet);
            this.panel1.Controls.Add(this.btnPresetDel);
            this.panel1.Controls.Add(this.btnPresetGo);
            this.panel1.Location = new System.Drawing.Point(5, 294);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(205, 228);
            this.panel1.TabIndex = 25;
            // 
            // PtzControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.Controls.Add(this.btnHome);
            this.Controls.Add(this.btnLeft);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.btnTele);
            this.Controls.Add(this.btnIrisOpen);
            this.Controls.Add(this.btnFocusFar);
            this.Controls.Add(this.btnRightUp);
            this.Controls.Add(this.btnRight);
            this.Controls.Add(this.btnIrisClose);
            this.Controls.Add(this.btnRightDown);
            this.Controls.Add(this.btnWide);
            this.Controls.Add(this.btnFocusNear);
            this.Controls.Add(this.btnLeftUp);
            this.Controls.Add(this.btnLeftDown);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.Name = "PtzControl";
            this.Size = new System.Drawing.Size(215, 740);
            this.Load += new System.EventHandler(this.PtzControl_Load);
            this.pictureBox1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion

        private System.Windows.Forms.Panel btnUp;
        private System.Windows.Forms.Panel btnDown;
        private System.Windows.Forms.Panel btnLeft;
        private System.Windows.Forms.Panel btnRight;
        private System.Windows.Forms.Panel btnFocusNear;
        private System.Windows.Forms.Panel btnFocusFar;
        private System.Windows.Forms.Panel btnWide;
        private System.Windows.Forms.Panel btnTele;
        private System.Windows.Forms.Panel btnLeftUp;
        private System.Windows.Forms.Panel btnRightUp;
        private System.Windows.Forms.Panel btnLeftDown;
        private System.Windows.Forms.Panel btnRightDown;
        private System.Windows.Forms.Panel btnIrisClose;
        private System.Windows.Forms.Panel btnIrisOpen;
        private System.Windows.Forms.Button btnMenuOn;
        private System.Windows.Forms.Button btnMenuOff;
        private System.Windows.Forms.Button btnMenuSet;
        private System.Windows.Forms.Button btnMenuBack;
        private System.Windows.Forms.Panel btnMenuDown;
        private System.Windows.Forms.Panel btnMenuUp;
        private System.Windows.Forms.Panel btnHome;
        private System.Windows.Forms.ComboBox cbPanSpeed;
        private System.Windows.Forms.ComboBox cbTiltSpeed;
        private System.Windows.Forms.Panel btnMenuLeft;
        private System.Windows.Forms.Panel btnMenuRight;
        private System.Windows.Forms.Panel pictureBox1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnPresetGo;
        private System.Windows.Forms.Button btnPresetDel;
        private System.Windows.Forms.Button btnPresetSet;
        private System.Windows.Forms.ComboBox cbPtzPreset;
        private System.Windows.Forms.ComboBox cbPattern;
        private System.Windows.Forms.Button btnSwingRun;
        private System.Windows.Forms.Button btnPatternRun;
        private System.Windows.Forms.Button btnPatternStop;
        private System.Windows.Forms.ComboBox cbSwing;
        private System.Windows.Forms.Button btnGroupRun;
        private System.Windows.Forms.ComboBox cbGroup;
        private System.Windows.Forms.Button btnPatternRecord;
        private System.Windows.Forms.Panel panel1;

    }
}
