/*
 * Edits a recorder's weekly recording schedule for each channel, and its holiday list, on one
 * screen. StartSchedule asks the recorder for schedule.xml and locks the screen.
 * UpdateScheduleFile then loads the local copy through LoadXML2Schedule, which fills the channel
 * and name combos, the holiday array and the calendar, and choosing a combo entry rereads the file
 * so DisplayTable can paint both hour grids. The grids hold the edited schedule only as cell
 * colours, set by the mouse handlers from the checked mode button, and Apply or Apply All turns
 * those colours back into digit strings for a 1228 command. Holiday Add, Edit and Remove send 1229
 * commands directly to the server socket. Every send locks the screen through ControlUsed, and
 * UpdateScheduleMsg, a reload or the 30 s timer lifts the lock.
 */
namespace NVRClient
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;

    /// <summary>
    /// A user control whose grids are the working copy of the schedule; there is no separate model,
    /// so painting a cell changes the schedule and Apply reads the colours back. Orange stands for
    /// code 1, GreenYellow for 2 and Gray for 3 in the paint handlers, in DisplayTable and in Apply
    /// alike, so changing a colour means changing all of them together. Calendar marks use a
    /// separate colour code for holiday repeat types.
    /// </summary>
    public class SetupSchedules : UserControl
    {
        /// <summary>
        /// Server whose local schedule copy the combo handlers read.
        /// </summary>
        public NVRClient.Server.Server DispServer;
        /// <summary>
        /// Drag state shared by both hour grids. A press in either grid sets it and a release or
        /// leaving that grid clears it. While it is set, the move handlers paint each hour cell the
        /// pointer crosses with the colour of the checked mode button.
        /// </summary>
        private bool m_bDragflag;
        /// <summary>
        /// One row per holiday. Column 0 is the date as MMDD, 1 is a three-letter English weekday,
        /// 2 is the repeat type ("1" yearly, "2" monthly, "3" weekly) and 3 is the name.
        /// </summary>
        private string[,] m_strHoliday;
        /// <summary>
        /// Host window. It supplies the selected server, the network command sender, the prohibited
        /// characters and the text length check, and it enables or disables its own controls along
        /// with this screen.
        /// </summary>
        private NVRClientMain main;
        private IContainer components;
        private DataGridView dataGridViewSchedule;
        private Label labelTitle;
        private Panel panelHoliday;
        private Label labelSubHoliday;
        private DataGridView dataGridViewHoliday;
        private Button buttonHolidayRemove;
        private Button buttonHolidayAdd;
        private Label labelSubScheduleSetting;
        private Panel panelScheduleSetting;
        private Button buttonApply;
        private Button buttonApplyAll;
        private Label labelPost;
        private Label labelPre;
        private ComboBox comboBoxPost;
        private ComboBox comboBoxPre;
        private PictureBox pictureBoxEvent;
        private PictureBox pictureBoxRecording;
        private PictureBox pictureBoxNon;
        private RadioButton radioButtonEvent;
        private RadioButton radioButtonRecording;
        private RadioButton radioButtonNon;
        private Label labelSubScheduleSelect;
        private Panel panelScheduleSelect;
        private Label labelChannelName;
        private Label labelChannel;
        private ComboBox comboBoxChannel;
        private ComboBox comboName;
        private Pabo.Calendar.MonthCalendar monthCalendar1;
        private Label labelName;
        private Label labelDate;
        private Label labelSelect;
        private ComboBox comboBoxSelect;
        private TextBox textBoxName;
        private TextBox textBoxDate;
        private Button buttonHolidayEdit;
        private Label labelPreAlarm;
        private Label labelPostAlarm;
        /// <summary>
        /// One document shared by LoadXML2Schedule and both combo handlers. Each Load replaces what
        /// an earlier call read, so no handler can rely on content that another one loaded.
        /// </summary>
        private XmlDocument xmlDoc = new XmlDocument();
        private string m_strXMLpath = @"C:\ProgramData\\NVR\";
        /// <summary>
        /// The order fixes the data indices used by DisplayTable: 0 ChNo, 1 CamName, 2..8 Sun..Sat,
        /// 9 Hol, 11 PreValue, 13 PostValue.
        /// </summary>
        private string[] m_strXMLNode = new string[] { "ChNo", "CamName", "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat", "Hol", "PreEn", "PreValue", "PostEn", "PostValue" };
        /// <summary>
        /// Must equal the length of m_strXMLNode.
        /// </summary>
        private int m_nSchedulesInfoCount = 14;
        /// <summary>
        /// -1 means nothing selected yet, and it is also the value for the year and month fields
        /// below.
        /// </summary>
        private int m_nSelectChannel = -1;
        private int m_nSelectYear = -1;
        private int m_nSelectMonth = -1;
        /// <summary>
        /// Single-row grid for holiday hours. The constructor gives it the same 25 columns as
        /// dataGridViewSchedule, so column c is hour c - 1 in both grids, and a header click on the
        /// schedule grid paints the same index here. Apply sends its row as HO, and DisplayTable
        /// fills it from data[9].
        /// </summary>
        private DataGridView dataGridViewHol;
        /// <summary>
        /// False from a send until a reply, a reload or the timer re-enables controls.
        /// UpdateScheduleMsg shows messages only while it is false.
        /// </summary>
        private bool BControlUsed = true;
        /// <summary>
        /// Windows Forms timer, so Tick runs on the UI thread. Its 30 s interval re-enables the
        /// screen if no reply arrives.
        /// </summary>
        private Timer timer = new Timer();

        /// <summary>
        /// Finishes in code what the designer layout leaves open: colours, grid columns and rows,
        /// combo items, resource texts, and panel positions derived from the calendar width. Every
        /// text comes from Program.mainWnd's resource manager, so the main window must exist before
        /// this control is built. The timer is set up here, but only a send starts it.
        /// </summary>
        public SetupSchedules(NVRClientMain clientMain)
        {
            this.main = clientMain;
            base.BackColor = Color.White;
            // Creates every control and wires most event handlers. Each later line dereferences
            // these controls, so this call must stay ahead of them.
            this.InitializeComponent();
            // The legend boxes take the same colours as the grid cells, replacing the designer
            // colours.
            this.pictureBoxNon.BackColor = Color.Gray;
            this.pictureBoxRecording.BackColor = Color.Orange;
            this.pictureBoxEvent.BackColor = Color.GreenYellow;
            this.dataGridViewSchedule.MultiSelect = false;
            this.dataGridViewSchedule.RowHeadersVisible = false;
            this.dataGridViewSchedule.BackgroundColor = Color.White;
            this.dataGridViewSchedule.AllowUserToAddRows = false;
            this.dataGridViewSchedule.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            // ReadOnly only blocks typing into cells. Painting works through Style, and Apply
            // reads nothing but Style colours, so the schedule is edited entirely by the mouse
            // handlers.
            this.dataGridViewSchedule.ReadOnly = true;
            this.dataGridViewSchedule.DefaultCellStyle.Font = new Font("Arial", 9f);
            this.dataGridViewSchedule.RowHeadersDefaultCellStyle.Font = new Font("Arial", 9f);
            // -1 adds the "Day" label column, then 0 to 23 add one column per hour, 25 columns in
            // all. Column index c > 0 is hour c - 1.
            for (int i = -1; i < 0x18; i++)
            {
                string str = i.ToString();
                // The first pass, i == -1, adds the label column named "Day"; ScheduleResize finds
                // that column by this name to give it the leftover width.
                if (i == -1)
                {
                    this.dataGridViewSchedule.Columns.Add("Day", "");
                }
                else
                {
                    this.dataGridViewSchedule.Columns.Add(str, str);
                }
            }
            // Row order Sun to Sat must match W1 to W7 in Apply and data[2..8] in DisplayTable.
            this.dataGridViewSchedule.Rows.Add(new object[] { Program.mainWnd.m_ResourceManager.GetString("SU_LB_SUN") });
            this.dataGridViewSchedule.Rows.Add(new object[] { Program.mainWnd.m_ResourceManager.GetString("SU_LB_MON") });
            this.dataGridViewSchedule.Rows.Add(new object[] { Program.mainWnd.m_ResourceManager.GetString("SU_LB_TUE") });
            this.dataGridViewSchedule.Rows.Add(new object[] { Program.mainWnd.m_ResourceManager.GetString("SU_LB_WED") });
            this.dataGridViewSchedule.Rows.Add(new object[] { Program.mainWnd.m_ResourceManager.GetString("SU_LB_THU") });
            this.dataGridViewSchedule.Rows.Add(new object[] { Program.mainWnd.m_ResourceManager.GetString("SU_LB_FRI") });
            this.dataGridViewSchedule.Rows.Add(new object[] { Program.mainWnd.m_ResourceManager.GetString("SU_LB_SAT") });
            // Fixed sizes keep each hour column at the 25 px set by ScheduleResize, which lines
            // the hour cells up with the holiday grid below.
            for (int j = 0; j < this.dataGridViewSchedule.Columns.Count; j++)
            {
                this.dataGridViewSchedule.Columns[j].Resizable = DataGridViewTriState.False;
            }
            for (int k = 0; k < this.dataGridViewSchedule.Rows.Count; k++)
            {
                this.dataGridViewSchedule.Rows[k].Resizable = DataGridViewTriState.False;
            }
            // Column 0 holds the day labels. DisplayTable picks each row's data by row index, so
            // the rows must stay in Sun-to-Sat order.
            this.dataGridViewSchedule.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
            // With DropDownList the text can only be one of the listed items, or empty when
            // nothing is selected. The Text values that Apply sends and that the handlers match
            // against the file therefore always name an existing entry.
            this.comboName.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxChannel.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxPre.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxPost.DropDownStyle = ComboBoxStyle.DropDownList;
            // Pre-alarm items "0" to "3" map to PreValue by index. The post-alarm items are 1, 3,
            // 5 and 10.
            this.comboBoxPre.Items.Add("0");
            this.comboBoxPre.Items.Add("1");
            this.comboBoxPre.Items.Add("2");
            this.comboBoxPre.Items.Add("3");
            this.comboBoxPost.Items.Add("1");
            this.comboBoxPost.Items.Add("3");
            this.comboBoxPost.Items.Add("5");
            this.comboBoxPost.Items.Add("10");
            // Only this mouse-down handler is attached here. The move, up and leave handlers for
            // this grid, and all four for the holiday grid, are attached in InitializeComponent.
            this.dataGridViewSchedule.CellMouseDown += new DataGridViewCellMouseEventHandler(this.dataGridViewSchedule_CellMouseDown);
            this.dataGridViewHoliday.RowHeadersVisible = false;
            this.dataGridViewHoliday.BackgroundColor = Color.White;
            this.dataGridViewHoliday.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // Columns are added by hand below, and only DispMonthCalendar_Month adds rows, so no
            // data source decides the layout.
            this.dataGridViewHoliday.AutoGenerateColumns = false;
            this.dataGridViewHoliday.AllowUserToAddRows = false;
            this.dataGridViewHoliday.MultiSelect = false;
            this.dataGridViewHoliday.ReadOnly = true;
            this.dataGridViewHoliday.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.dataGridViewHoliday.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            // Column 2 holds the holiday name. The list click, the name box and the duplicate
            // check in Add all compare against it.
            this.dataGridViewHoliday.Columns.Add("Every", Program.mainWnd.m_ResourceManager.GetString("SU_LB_EVERY"));
            this.dataGridViewHoliday.Columns.Add("Date", Program.mainWnd.m_ResourceManager.GetString("SU_LB_DATE"));
            this.dataGridViewHoliday.Columns.Add("Name", Program.mainWnd.m_ResourceManager.GetString("SU_LB_NAME"));
            this.dataGridViewHoliday.Columns[0].Width = 80;
            this.dataGridViewHoliday.Columns[1].Width = 80;
            this.dataGridViewHoliday.Columns[2].Width = 110;
            // 80 + 80 + 110 + 3 = 273 px.
            this.dataGridViewHoliday.Width = ((this.dataGridViewHoliday.Columns[0].Width + this.dataGridViewHoliday.Columns[1].Width) + this.dataGridViewHoliday.Columns[2].Width) + 3;
            // With the designer calendar width of 246 px this gives 246 + 273 + 30 = 549 px. The
            // two panels on the right are then placed 10 px after it.
            this.panelHoliday.Width = (this.monthCalendar1.Width + this.dataGridViewHoliday.Width) + 30;
            this.panelScheduleSelect.Location = new Point((this.panelHoliday.Location.X + this.panelHoliday.Size.Width) + 10, this.panelScheduleSelect.Location.Y);
            this.panelScheduleSetting.Location = new Point((this.panelHoliday.Location.X + this.panelHoliday.Size.Width) + 10, this.panelScheduleSetting.Location.Y);
            // Spans from the holiday panel's left edge to the select panel's right edge. At the
            // designer sizes that is 599 + 192 - 40 = 751 px.
            this.dataGridViewSchedule.Size = new Size(((this.panelScheduleSelect.Location.X + this.panelScheduleSelect.Size.Width) - this.panelHoliday.Location.X), 0xc1);
            // Each section title sits 10 px in from the left edge of its panel, so the titles
            // follow the panels moved above.
            this.labelSubHoliday.Location = new Point(this.panelHoliday.Location.X + 10, this.labelSubHoliday.Location.Y);
            this.labelSubScheduleSelect.Location = new Point(this.panelScheduleSelect.Location.X + 10, this.labelSubScheduleSelect.Location.Y);
            this.labelSubScheduleSetting.Location = new Point(this.panelScheduleSetting.Location.X + 10, this.labelSubScheduleSetting.Location.Y);
            // The items are yearly, monthly and weekly, in that order. The holiday buttons send
            // SelectedIndex + 1 as the repeat code, so this order must match codes 1, 2 and 3 in
            // the file.
            this.comboBoxSelect.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxSelect.Items.Add(Program.mainWnd.m_ResourceManager.GetString("SU_CB_EVERY_YEAR"));
            this.comboBoxSelect.Items.Add(Program.mainWnd.m_ResourceManager.GetString("SU_CB_EVERY_MONTH"));
            this.comboBoxSelect.Items.Add(Program.mainWnd.m_ResourceManager.GetString("SU_CB_EVERY_WEEK"));
            this.monthCalendar1.DaySelected += new Pabo.Calendar.DaySelectedEventHandler(this.monthCalendar1_DaySelected);
            // DaySelected is subscribed first, so any event raised by this call fills the date
            // box.
            this.monthCalendar1.SelectDate(DateTime.Now);
            this.labelTitle.Text = Program.mainWnd.m_ResourceManager.GetString("SU_LB_SCHEDULE");
            this.labelSubHoliday.Text = Program.mainWnd.m_ResourceManager.GetString("SU_LB_HOLIDAY_SETTING");
            this.labelSubScheduleSelect.Text = Program.mainWnd.m_ResourceManager.GetString("SU_LB_SCHEDULE_SELECT");
            this.labelSubScheduleSetting.Text = Program.mainWnd.m_ResourceManager.GetString("SU_LB_SCHEDULE_SETTING");
            this.labelDate.Text = Program.mainWnd.m_ResourceManager.GetString("SU_LB_DATE");
            this.labelName.Text = Program.mainWnd.m_ResourceManager.GetString("SU_LB_NAME");
            this.labelSelect.Text = Program.mainWnd.m_ResourceManager.GetString("SU_LB_EVERY");
            this.labelChannel.Text = Program.mainWnd.m_ResourceManager.GetString("SU_LB_NO");
            this.labelChannelName.Text = Program.mainWnd.m_ResourceManager.GetString("SU_LB_NAME");
            this.labelPre.Text = Program.mainWnd.m_ResourceManager.GetString("SU_LB_PRE_ALARM");
            this.labelPost.Text = Program.mainWnd.m_ResourceManager.GetString("SU_LB_POST_ALARM");
            this.buttonApply.Text = Program.mainWnd.m_ResourceManager.GetString("SU_BTN_APPLY");
            this.buttonApplyAll.Text = Program.mainWnd.m_ResourceManager.GetString("SU_BTN_APPLYALL");
            this.buttonHolidayAdd.Text = Program.mainWnd.m_ResourceManager.GetString("SU_BTN_ADD");
            this.buttonHolidayEdit.Text = Program.mainWnd.m_ResourceManager.GetString("SU_BTN_EDIT");
            this.buttonHolidayRemove.Text = Program.mainWnd.m_ResourceManager.GetString("SU_BTN_DELETE");
            this.radioButtonRecording.Text = Program.mainWnd.m_ResourceManager.GetString("SU_LB_RECORDING_CONTINUE");
            this.radioButtonEvent.Text = Program.mainWnd.m_ResourceManager.GetString("SU_LB_RECORDING_EVENT");
            this.radioButtonNon.Text = Program.mainWnd.m_ResourceManager.GetString("SU_LB_RECORDING_NONE");
            this.labelPreAlarm.Text = Program.mainWnd.m_ResourceManager.GetString("SU_LB_PRE_ALARM");
            this.labelPostAlarm.Text = Program.mainWnd.m_ResourceManager.GetString("SU_LB_POST_ALARM");
            // The holiday grid gets the same look as the schedule grid. The designer hides its
            // headers, so only the one labelled row shows.
            this.dataGridViewHol.MultiSelect = false;
            this.dataGridViewHol.RowHeadersVisible = false;
            this.dataGridViewHol.BackgroundColor = Color.White;
            this.dataGridViewHol.AllowUserToAddRows = false;
            this.dataGridViewHol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            for (int m = -1; m < 0x18; m++)
            {
                string str2 = m.ToString();
                if (m == -1)
                {
                    this.dataGridViewHol.Columns.Add("Day", "");
                }
                else
                {
                    this.dataGridViewHol.Columns.Add(str2, str2);
                }
            }
            // Apply writes the &HO= marker only when this label equals the SU_LB_HOL text, so both
            // must come from the same resource key.
            this.dataGridViewHol.Rows.Add(new object[] { Program.mainWnd.m_ResourceManager.GetString("SU_LB_HOL") });
            this.dataGridViewHol.ReadOnly = true;
            for (int n = 0; n < this.dataGridViewHol.Columns.Count; n++)
            {
                this.dataGridViewHol.Columns[n].Resizable = DataGridViewTriState.False;
            }
            for (int num4 = 0; num4 < this.dataGridViewHol.Rows.Count; num4++)
            {
                this.dataGridViewHol.Rows[num4].Resizable = DataGridViewTriState.False;
            }
            this.dataGridViewHol.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
            // Runs once here, after both grids have their columns; from then on the Resize handler
            // repeats it.
            this.ScheduleResize();
            // This is a Windows Forms timer, so Tick fires on the UI thread and simply unlocks the
            // screen. It is the fallback when no reply arrives.
            this.timer.Tick += new EventHandler(this.timer_ControlUsed);
            // 0x7530 ms is 30 seconds.
            this.timer.Interval = 0x7530;
        }

        /// <summary>
        /// Sends the painted week and holiday hours for the channel shown in the channel combo.
        /// Each of the seven rows becomes a W marker plus 24 digits, the holiday row becomes HO
        /// plus 24 digits, and the pre- and post-alarm fields follow. After the send the screen
        /// stays locked until a reply, a reload or the timer.
        /// </summary>
        private void buttonApply_Click(object sender, EventArgs e)
        {
            // Without a connected server nothing is built or sent, and the screen stays unlocked.
            if ((this.main.SelectedServer == null) || !this.main.SelectedServer.bConnected)
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG2"));
            }
            else
            {
                int rowIndex;
                int columnIndex;
                string pValue = "";
                string strDays = "";
                string strAlarm = "";
                // Trace for one row: Sunday with hours 0 to 11 painted Orange and 12 to 23 never
                // painted gives "&W1=" followed by twelve 1s and twelve 0s, 28 characters in all.
                for (rowIndex = 0; rowIndex < this.dataGridViewSchedule.Rows.Count; rowIndex++)
                {
                    // The colour tests compare against the exact Color values that the paint
                    // handlers and DisplayTable assign. A cell never painted keeps an empty style
                    // colour, matches none of the three, and is sent as 0.
                    for (columnIndex = 0; columnIndex < this.dataGridViewSchedule.Columns.Count; columnIndex++)
                    {
                        if (columnIndex == 0)
                        {
                            // Rows are identified by comparing the label with the same resource
                            // strings used in the constructor, so those labels must stay distinct.
                            // Sunday to Saturday become W1 to W7, and the 24 hour digits of each
                            // row follow its marker.
                            if (this.dataGridViewSchedule.Rows[rowIndex].Cells[columnIndex].Value.ToString() == Program.mainWnd.m_ResourceManager.GetString("SU_LB_SUN"))
                            {
                                strDays = strDays + "&W1=";
                            }
                            else if (this.dataGridViewSchedule.Rows[rowIndex].Cells[columnIndex].Value.ToString() == Program.mainWnd.m_ResourceManager.GetString("SU_LB_MON"))
                            {
                                strDays = strDays + "&W2=";
                            }
                            else if (this.dataGridViewSchedule.Rows[rowIndex].Cells[columnIndex].Value.ToString() == Program.mainWnd.m_ResourceManager.GetString("SU_LB_TUE"))
                            {
                                strDays = strDays + "&W3=";
                            }
                            else if (this.dataGridViewSchedule.Rows[rowIndex].Cells[columnIndex].Value.ToString() == Program.mainWnd.m_ResourceManager.GetString("SU_LB_WED"))
                            {
                                strDays = strDays + "&W4=";
                            }
                            else if (this.dataGridViewSchedule.Rows[rowIndex].Cells[columnIndex].Value.ToString() == Program.mainWnd.m_ResourceManager.GetString("SU_LB_THU"))
                            {
                                strDays = strDays + "&W5=";
                            }
                            else if (this.dataGridViewSchedule.Rows[rowIndex].Cells[columnIndex].Value.ToString() == Program.mainWnd.m_ResourceManager.GetString("SU_LB_FRI"))
                            {
                                strDays = strDays + "&W6=";
                            }
                            else if (this.dataGridViewSchedule.Rows[rowIndex].Cells[columnIndex].Value.ToString() == Program.mainWnd.m_ResourceManager.GetString("SU_LB_SAT"))
                            {
                                strDays = strDays + "&W7=";
                            }
                        }
                        else if (this.dataGridViewSchedule.Rows[rowIndex].Cells[columnIndex].Style.BackColor == Color.Orange)
                        {
                            strDays = strDays + "1";
                        }
                        else if (this.dataGridViewSchedule.Rows[rowIndex].Cells[columnIndex].Style.BackColor == Color.GreenYellow)
                        {
                            strDays = strDays + "2";
                        }
                        else if (this.dataGridViewSchedule.Rows[rowIndex].Cells[columnIndex].Style.BackColor == Color.Gray)
                        {
                            strDays = strDays + "3";
                        }
                        else
                        {
                            strDays = strDays + "0";
                        }
                    }
                }
                // The holiday grid has one row, so only row 0 is read. Its 25 columns give the HO
                // marker and 24 digits, coded the same way as the week rows.
                for (columnIndex = 0; columnIndex < this.dataGridViewHol.Columns.Count; columnIndex++)
                {
                    if (columnIndex == 0)
                    {
                        if (this.dataGridViewHol.Rows[0].Cells[columnIndex].Value.ToString() == Program.mainWnd.m_ResourceManager.GetString("SU_LB_HOL"))
                        {
                            strDays = strDays + "&HO=";
                        }
                    }
                    else if (this.dataGridViewHol.Rows[0].Cells[columnIndex].Style.BackColor == Color.Orange)
                    {
                        strDays = strDays + "1";
                    }
                    else if (this.dataGridViewHol.Rows[0].Cells[columnIndex].Style.BackColor == Color.GreenYellow)
                    {
                        strDays = strDays + "2";
                    }
                    else if (this.dataGridViewHol.Rows[0].Cells[columnIndex].Style.BackColor == Color.Gray)
                    {
                        strDays = strDays + "3";
                    }
                    else
                    {
                        strDays = strDays + "0";
                    }
                }
                // Both enable flags are always sent as 1, whatever the recording mode.
                strAlarm = strAlarm + "&PreEn=";
                strAlarm = strAlarm + "1";
                strAlarm = strAlarm + "&PreValue=" + this.comboBoxPre.Text;
                strAlarm = strAlarm + "&PostEn=";
                strAlarm = strAlarm + "1";
                // int.TryParse leaves nPost at 0 when the text is empty, so with no post-alarm
                // selected the value sent is 1.
                int nPost = 0;
                int.TryParse(this.comboBoxPost.Text, out nPost);
                // The value sent is the shown post-alarm plus one: "5" sends PostValue=6.
                // DisplayTable maps both 5 and 6 back to the "5" item, so either form reads back
                // the same way.
                strAlarm = strAlarm + "&PostValue=" + (nPost + 1).ToString();
                // Example of the finished string: "1228&ChNo=3&W1=<24 digits>...&W7=<24
                // digits>&HO=<24 digits>&PreEn=1&PreValue=2&PostEn=1&PostValue=6". The channel
                // number is the combo text, not its index.
                pValue = "1228&ChNo=" + this.comboBoxChannel.Text + strDays + strAlarm;
                // Stored so that the reload after the reply selects this channel again in both
                // combos.
                this.m_nSelectChannel = this.comboBoxChannel.SelectedIndex;
                // Set before the send, the same way StartSchedule and the 401 reply path set it
                // before asking for the file.
                this.main.SelectedServer.RequestXml = "schedule.xml";
                this.main.netCmd.Send_RelayCommand(this.main.SelectedServer, pValue);
                // Disables this screen and the host's controls and restarts the 30 s timer.
                this.ControlUsed(false);
            }
        }

        /// <summary>
        /// Builds the same W1 to W7, HO and alarm fields as Apply from the current grids and
        /// combos, and sends them in one command with channel number 0.
        /// </summary>
        private void buttonApplyAll_Click(object sender, EventArgs e)
        {
            if ((this.main.SelectedServer == null) || !this.main.SelectedServer.bConnected)
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG2"));
            }
            else
            {
                int rowIndex;
                int columnIndex;
                string pValue = "";
                string strDays = "";
                string strAlarm = "";
                // These encoding loops repeat those in Apply. A change to the digit codes or
                // markers must be made in both methods.
                for (rowIndex = 0; rowIndex < this.dataGridViewSchedule.Rows.Count; rowIndex++)
                {
                    for (columnIndex = 0; columnIndex < this.dataGridViewSchedule.Columns.Count; columnIndex++)
                    {
                        if (columnIndex == 0)
                        {
                            if (this.dataGridViewSchedule.Rows[rowIndex].Cells[columnIndex].Value.ToString() == Program.mainWnd.m_ResourceManager.GetString("SU_LB_SUN"))
                            {
                                strDays = strDays + "&W1=";
                            }
                            else if (this.dataGridViewSchedule.Rows[rowIndex].Cells[columnIndex].Value.ToString() == Program.mainWnd.m_ResourceManager.GetString("SU_LB_MON"))
                            {
                                strDays = strDays + "&W2=";
                            }
                            else if (this.dataGridViewSchedule.Rows[rowIndex].Cells[columnIndex].Value.ToString() == Program.mainWnd.m_ResourceManager.GetString("SU_LB_TUE"))
                            {
                                strDays = strDays + "&W3=";
                            }
                            else if (this.dataGridViewSchedule.Rows[rowIndex].Cells[columnIndex].Value.ToString() == Program.mainWnd.m_ResourceManager.GetString("SU_LB_WED"))
                            {
                                strDays = strDays + "&W4=";
                            }
                            else if (this.dataGridViewSchedule.Rows[rowIndex].Cells[columnIndex].Value.ToString() == Program.mainWnd.m_ResourceManager.GetString("SU_LB_THU"))
                            {
                                strDays = strDays + "&W5=";
                            }
                            else if (this.dataGridViewSchedule.Rows[rowIndex].Cells[columnIndex].Value.ToString() == Program.mainWnd.m_ResourceManager.GetString("SU_LB_FRI"))
                            {
                                strDays = strDays + "&W6=";
                            }
                            else if (this.dataGridViewSchedule.Rows[rowIndex].Cells[columnIndex].Value.ToString() == Program.mainWnd.m_ResourceManager.GetString("SU_LB_SAT"))
                            {
                                strDays = strDays + "&W7=";
                            }
                        }
                        else if (this.dataGridViewSchedule.Rows[rowIndex].Cells[columnIndex].Style.BackColor == Color.Orange)
                        {
                            strDays = strDays + "1";
                        }
                        else if (this.dataGridViewSchedule.Rows[rowIndex].Cells[columnIndex].Style.BackColor == Color.GreenYellow)
                        {
                            strDays = strDays + "2";
                        }
                        else if (this.dataGridViewSchedule.Rows[rowIndex].Cells[columnIndex].Style.BackColor == Color.Gray)
                        {
                            strDays = strDays + "3";
                        }
                        else
                        {
                            strDays = strDays + "0";
                        }
                    }
                }
                for (columnIndex = 0; columnIndex < this.dataGridViewHol.Columns.Count; columnIndex++)
                {
                    if (columnIndex == 0)
                    {
                        if (this.dataGridViewHol.Rows[0].Cells[columnIndex].Value.ToString() == Program.mainWnd.m_ResourceManager.GetString("SU_LB_HOL"))
                        {
                            strDays = strDays + "&HO=";
                        }
                    }
                    else if (this.dataGridViewHol.Rows[0].Cells[columnIndex].Style.BackColor == Color.Orange)
                    {
                        strDays = strDays + "1";
                    }
                    else if (this.dataGridViewHol.Rows[0].Cells[columnIndex].Style.BackColor == Color.GreenYellow)
                    {
                        strDays = strDays + "2";
                    }
                    else if (this.dataGridViewHol.Rows[0].Cells[columnIndex].Style.BackColor == Color.Gray)
                    {
                        strDays = strDays + "3";
                    }
                    else
                    {
                        strDays = strDays + "0";
                    }
                }
                strAlarm = strAlarm + "&PreEn=";
                strAlarm = strAlarm + "1";
                strAlarm = strAlarm + "&PreValue=" + this.comboBoxPre.Text;
                strAlarm = strAlarm + "&PostEn=";
                strAlarm = strAlarm + "1";
                int nPost = 0;
                int.TryParse(this.comboBoxPost.Text, out nPost);
                strAlarm = strAlarm + "&PostValue=" + (nPost + 1).ToString();
                // ChNo=0 replaces the selected channel number; this is the only difference from
                // the Apply string.
                pValue = "1228&ChNo=0" + strDays + strAlarm;
                // The selected index is kept as in Apply, so the reload after the reply returns to
                // the channel that was showing.
                this.m_nSelectChannel = this.comboBoxChannel.SelectedIndex;
                this.main.SelectedServer.RequestXml = "schedule.xml";
                this.main.netCmd.Send_RelayCommand(this.main.SelectedServer, pValue);
                this.ControlUsed(false);
            }
        }

        /// <summary>
        /// Rereads the file from disk on every selection and shows the first schedule whose ChNo
        /// equals the combo text.
        /// </summary>
        private void comboBoxChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stored before the load, so a later LoadXML2Schedule can select this entry again.
            this.m_nSelectChannel = this.comboBoxChannel.SelectedIndex;
            // Local copy per server, in a folder named "IP_Port".
            string path = "C:\\ProgramData\\\\NVR\\Remote\\" + this.DispServer.IP + "_" + this.DispServer.Port + "\\";
            path = path + "schedule.xml";
            // Load errors are not caught in this handler. When LoadXML2Schedule raises it from
            // inside UpdateScheduleFile, that method's catch logs them.
            this.xmlDoc.Load(path);
            foreach (XmlNode node in this.xmlDoc.SelectNodes("/schedules/schedule"))
            {
                string[] strArray = new string[this.m_nSchedulesInfoCount];
                for (int i = 0; i < this.m_nSchedulesInfoCount; i++)
                {
                    // Each record is read in m_strXMLNode order, which is the layout DisplayTable
                    // indexes.
                    strArray[i] = node[this.m_strXMLNode[i]].InnerText;
                }
                // Channels are matched by text, so the first schedule whose ChNo equals the combo
                // text wins. When none matches, the grids keep what they showed.
                if (this.comboBoxChannel.Text == strArray[0])
                {
                    this.comboName.Text = strArray[1];
                    this.DisplayTable(strArray);
                    break;
                }
            }
        }

        /// <summary>
        /// Relies on comboName and comboBoxChannel listing schedules in the same order, so one
        /// index fits both.
        /// </summary>
        private void comboName_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The name combo's index is used as the channel index too, because both combos are
            // filled in the same node order.
            this.m_nSelectChannel = this.comboName.SelectedIndex;
            string path = "C:\\ProgramData\\\\NVR\\Remote\\" + this.DispServer.IP + "_" + this.DispServer.Port + "\\";
            path = path + "schedule.xml";
            this.xmlDoc.Load(path);
            foreach (XmlNode node in this.xmlDoc.SelectNodes("/schedules/schedule"))
            {
                string[] strArray = new string[this.m_nSchedulesInfoCount];
                for (int i = 0; i < this.m_nSchedulesInfoCount; i++)
                {
                    strArray[i] = node[this.m_strXMLNode[i]].InnerText;
                }
                // Matching by name means that two schedules with the same CamName always resolve
                // to the first one in the file.
                if (this.comboName.Text == strArray[1])
                {
                    // Setting Text on a DropDownList combo selects the matching item, so the
                    // channel combo follows the name.
                    this.comboBoxChannel.Text = strArray[0];
                    this.DisplayTable(strArray);
                    break;
                }
            }
        }

        /// <summary>
        /// Disables or enables this screen and the main window together while a request is pending.
        /// It may be called off the UI thread; Invoke runs it on the UI thread and waits for it to
        /// finish.
        /// </summary>
        private void ControlUsed(bool bUsed)
        {
            // A call from a worker thread is sent through Invoke and returns only after the UI
            // thread has run it.
            if (base.InvokeRequired)
            {
                ControlUsed_Invoke method = new ControlUsed_Invoke(this.ControlUsed);
                base.Invoke(method, new object[] { bUsed });
            }
            else
            {
                // UpdateScheduleMsg reads this flag to decide whether to show a reply message.
                this.BControlUsed = bUsed;
                // The host window's cursor and its own controls are switched together with this
                // screen's grids and panels.
                this.main.CursorEnable(bUsed);
                this.dataGridViewSchedule.Enabled = bUsed;
                this.dataGridViewHol.Enabled = bUsed;
                this.panelScheduleSelect.Enabled = bUsed;
                this.panelScheduleSetting.Enabled = bUsed;
                this.main.MainControlEnable(bUsed);
                // Stop then Start restarts the 30 s countdown on each send, so it always measures
                // time since the latest request.
                if (!bUsed)
                {
                    this.timer.Stop();
                    this.timer.Start();
                }
            }
        }

        /// <summary>
        /// Clicking the label column paints the whole holiday row; clicking an hour paints that one
        /// cell. The column headers are hidden, so the row index here is never -1.
        /// </summary>
        private void dataGridViewHol_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Sets the flag shared with the move handler, so pressing and then dragging keeps
            // painting hour cells in row 0.
            this.m_bDragflag = true;
            if (e.ColumnIndex == 0)
            {
                // Starts at 1 so the label cell is not painted. When no mode button is checked,
                // nothing is painted.
                for (int i = 1; i < this.dataGridViewHol.Columns.Count; i++)
                {
                    if (this.radioButtonRecording.Checked)
                    {
                        this.dataGridViewHol.Rows[e.RowIndex].Cells[i].Style.BackColor = Color.Orange;
                        this.dataGridViewHol.Rows[e.RowIndex].Cells[i].Style.SelectionBackColor = Color.Orange;
                    }
                    else if (this.radioButtonEvent.Checked)
                    {
                        this.dataGridViewHol.Rows[e.RowIndex].Cells[i].Style.BackColor = Color.GreenYellow;
                        this.dataGridViewHol.Rows[e.RowIndex].Cells[i].Style.SelectionBackColor = Color.GreenYellow;
                    }
                    else if (this.radioButtonNon.Checked)
                    {
                        this.dataGridViewHol.Rows[e.RowIndex].Cells[i].Style.BackColor = Color.Gray;
                        this.dataGridViewHol.Rows[e.RowIndex].Cells[i].Style.SelectionBackColor = Color.Gray;
                    }
                }
            }
            else if (e.ColumnIndex > 0)
            {
                if (this.radioButtonRecording.Checked)
                {
                    this.dataGridViewHol.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = Color.Orange;
                    this.dataGridViewHol.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.SelectionBackColor = Color.Orange;
                }
                else if (this.radioButtonEvent.Checked)
                {
                    this.dataGridViewHol.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = Color.GreenYellow;
                    this.dataGridViewHol.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.SelectionBackColor = Color.GreenYellow;
                }
                else if (this.radioButtonNon.Checked)
                {
                    this.dataGridViewHol.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = Color.Gray;
                    this.dataGridViewHol.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.SelectionBackColor = Color.Gray;
                }
            }
        }

        private void dataGridViewHol_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            // The holiday grid has a single row, so dragging always paints row 0.
            if (this.m_bDragflag && (e.ColumnIndex > 0))
            {
                if (this.radioButtonRecording.Checked)
                {
                    this.dataGridViewHol.Rows[0].Cells[e.ColumnIndex].Style.BackColor = Color.Orange;
                    this.dataGridViewHol.Rows[0].Cells[e.ColumnIndex].Style.SelectionBackColor = Color.Orange;
                }
                else if (this.radioButtonEvent.Checked)
                {
                    this.dataGridViewHol.Rows[0].Cells[e.ColumnIndex].Style.BackColor = Color.GreenYellow;
                    this.dataGridViewHol.Rows[0].Cells[e.ColumnIndex].Style.SelectionBackColor = Color.GreenYellow;
                }
                else if (this.radioButtonNon.Checked)
                {
                    this.dataGridViewHol.Rows[0].Cells[e.ColumnIndex].Style.BackColor = Color.Gray;
                    this.dataGridViewHol.Rows[0].Cells[e.ColumnIndex].Style.SelectionBackColor = Color.Gray;
                }
            }
        }

        /// <summary>
        /// Releasing the button or leaving the grid ends the drag, so moving back in without a new
        /// press paints nothing.
        /// </summary>
        private void dataGridViewHol_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            this.m_bDragflag = false;
        }

        private void dataGridViewHol_MouseLeave(object sender, EventArgs e)
        {
            this.m_bDragflag = false;
        }

        /// <summary>
        /// Header clicks, with row index -1, are ignored.
        /// </summary>
        private void dataGridViewHoliday_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                int nRow;
                // The holiday is looked up by its name in column 2; Add keeps names unique, so the
                // first match is the one clicked.
                string strName = this.dataGridViewHoliday[2, e.RowIndex].Value.ToString();
                int index = -1;
                // Searches m_strHoliday, not the grid, so the list and the array must come from
                // the same load; DispMonthCalendar_Month rebuilds the list from the array.
                for (nRow = 0; nRow < this.m_strHoliday.GetLength(0); nRow++)
                {
                    if (this.m_strHoliday[nRow, 3] == strName)
                    {
                        index = nRow;
                        break;
                    }
                }
                // When no entry has that name, the form and buttons stay as they were.
                if (index != -1)
                {
                    // "0315" becomes "03-15", which splits into month 3 and day 15. The date must
                    // therefore be exactly four digits with month first.
                    string strMonthDay = this.m_strHoliday[index, 0].Insert(2, "-");
                    string[] arrMonthDay = strMonthDay.Split(new char[] { '-' });
                    int month = 0;
                    int day = 0;
                    int.TryParse(arrMonthDay[0], out month);
                    int.TryParse(arrMonthDay[1], out day);
                    Pabo.Calendar.DateItem item = new Pabo.Calendar.DateItem {
                        // February 29 falls on the 28th in a year without it.
                        Date = new DateTime(DateTime.Now.Year, month, Math.Min(day, DateTime.DaysInMonth(DateTime.Now.Year, month)))
                    };
                    // The three-letter key in column 1 is turned back into the localized label
                    // that the Add, Edit and Remove buttons compare against. "Hol" maps to the
                    // holiday label, and any other key leaves the label empty.
                    string strWeekday = "";
                    if (this.m_strHoliday[index, 1] == "Sun")
                    {
                        strWeekday = Program.mainWnd.m_ResourceManager.GetString("SU_LB_SUN");
                    }
                    else if (this.m_strHoliday[index, 1] == "Mon")
                    {
                        strWeekday = Program.mainWnd.m_ResourceManager.GetString("SU_LB_MON");
                    }
                    else if (this.m_strHoliday[index, 1] == "Tue")
                    {
                        strWeekday = Program.mainWnd.m_ResourceManager.GetString("SU_LB_TUE");
                    }
                    else if (this.m_strHoliday[index, 1] == "Wed")
                    {
                        strWeekday = Program.mainWnd.m_ResourceManager.GetString("SU_LB_WED");
                    }
                    else if (this.m_strHoliday[index, 1] == "Thu")
                    {
                        strWeekday = Program.mainWnd.m_ResourceManager.GetString("SU_LB_THU");
                    }
                    else if (this.m_strHoliday[index, 1] == "Fri")
                    {
                        strWeekday = Program.mainWnd.m_ResourceManager.GetString("SU_LB_FRI");
                    }
                    else if (this.m_strHoliday[index, 1] == "Sat")
                    {
                        strWeekday = Program.mainWnd.m_ResourceManager.GetString("SU_LB_SAT");
                    }
                    else if (this.m_strHoliday[index, 1] == "Hol")
                    {
                        strWeekday = Program.mainWnd.m_ResourceManager.GetString("SU_LB_HOL");
                    }
                    // Uses the same "label,M/D" format as DaySelected so the Edit and Remove
                    // buttons can parse it back.
                    string strDateText = strWeekday + "," + month.ToString() + "/" + day.ToString();
                    this.textBoxDate.Text = strDateText;
                    this.textBoxName.Text = this.m_strHoliday[index, 3];
                    // The item text selects the matching DropDownList item, so SelectedIndex then
                    // equals the repeat code minus one. A code other than 1, 2 or 3 leaves the
                    // previous choice.
                    if (this.m_strHoliday[index, 2] == "1")
                    {
                        this.comboBoxSelect.Text = Program.mainWnd.m_ResourceManager.GetString("SU_CB_EVERY_YEAR");
                    }
                    else if (this.m_strHoliday[index, 2] == "2")
                    {
                        this.comboBoxSelect.Text = Program.mainWnd.m_ResourceManager.GetString("SU_CB_EVERY_MONTH");
                    }
                    else if (this.m_strHoliday[index, 2] == "3")
                    {
                        this.comboBoxSelect.Text = Program.mainWnd.m_ResourceManager.GetString("SU_CB_EVERY_WEEK");
                    }
                    // A listed holiday can only be edited or removed, not added again.
                    this.buttonHolidayAdd.Enabled = false;
                    this.buttonHolidayEdit.Enabled = true;
                    this.buttonHolidayRemove.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Shows a message only for errors raised while committing a cell value.
        /// </summary>
        private void dataGridViewHoliday_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Errors from any other context, such as formatting or display, are handled without a
            // message.
            if ((e.Exception != null) && (e.Context == DataGridViewDataErrorContexts.Commit))
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_FAILED"));
            }
        }

        /// <summary>
        /// The corner header paints all seven days and the holiday row. A day label paints that
        /// whole day. An hour header paints that hour on every day and the holiday row. Any other
        /// cell paints only itself.
        /// </summary>
        private void dataGridViewSchedule_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            int nIndex = 0;
            int nColumn = 0;
            // The drag flag is set on press and cleared on mouse up or when the pointer leaves the
            // grid.
            this.m_bDragflag = true;
            // The branches are tested in this order, so a header click over the day column is
            // caught here before the day-label branch, which would otherwise index row -1.
            if ((e.RowIndex == -1) && (e.ColumnIndex == 0))
            {
                for (nIndex = 0; nIndex < this.dataGridViewSchedule.Rows.Count; nIndex++)
                {
                    // Column 0 holds the day label, so painting starts at column 1.
                    for (nColumn = 1; nColumn < this.dataGridViewSchedule.Columns.Count; nColumn++)
                    {
                        if (this.radioButtonRecording.Checked)
                        {
                            this.dataGridViewSchedule.Rows[nIndex].Cells[nColumn].Style.BackColor = Color.Orange;
                            this.dataGridViewSchedule.Rows[nIndex].Cells[nColumn].Style.SelectionBackColor = Color.Orange;
                        }
                        else if (this.radioButtonEvent.Checked)
                        {
                            this.dataGridViewSchedule.Rows[nIndex].Cells[nColumn].Style.BackColor = Color.GreenYellow;
                            this.dataGridViewSchedule.Rows[nIndex].Cells[nColumn].Style.SelectionBackColor = Color.GreenYellow;
                        }
                        else if (this.radioButtonNon.Checked)
                        {
                            this.dataGridViewSchedule.Rows[nIndex].Cells[nColumn].Style.BackColor = Color.Gray;
                            this.dataGridViewSchedule.Rows[nIndex].Cells[nColumn].Style.SelectionBackColor = Color.Gray;
                        }
                    }
                }
                // Column 0 of the holiday grid holds its label, so painting starts at 1 there too.
                for (nIndex = 1; nIndex < this.dataGridViewHol.Columns.Count; nIndex++)
                {
                    if (this.radioButtonRecording.Checked)
                    {
                        this.dataGridViewHol.Rows[0].Cells[nIndex].Style.BackColor = Color.Orange;
                        this.dataGridViewHol.Rows[0].Cells[nIndex].Style.SelectionBackColor = Color.Orange;
                    }
                    else if (this.radioButtonEvent.Checked)
                    {
                        this.dataGridViewHol.Rows[0].Cells[nIndex].Style.BackColor = Color.GreenYellow;
                        this.dataGridViewHol.Rows[0].Cells[nIndex].Style.SelectionBackColor = Color.GreenYellow;
                    }
                    else if (this.radioButtonNon.Checked)
                    {
                        this.dataGridViewHol.Rows[0].Cells[nIndex].Style.BackColor = Color.Gray;
                        this.dataGridViewHol.Rows[0].Cells[nIndex].Style.SelectionBackColor = Color.Gray;
                    }
                }
            }
            else if (e.ColumnIndex == 0)
            {
                // RowIndex is a real day row here, because the header-row case was handled above.
                if (this.radioButtonRecording.Checked)
                {
                    for (nColumn = 1; nColumn < this.dataGridViewSchedule.Columns.Count; nColumn++)
                    {
                        this.dataGridViewSchedule.Rows[e.RowIndex].Cells[nColumn].Style.BackColor = Color.Orange;
                        this.dataGridViewSchedule.Rows[e.RowIndex].Cells[nColumn].Style.SelectionBackColor = Color.Orange;
                    }
                }
                else if (this.radioButtonEvent.Checked)
                {
                    for (nColumn = 1; nColumn < this.dataGridViewSchedule.Columns.Count; nColumn++)
                    {
                        this.dataGridViewSchedule.Rows[e.RowIndex].Cells[nColumn].Style.BackColor = Color.GreenYellow;
                        this.dataGridViewSchedule.Rows[e.RowIndex].Cells[nColumn].Style.SelectionBackColor = Color.GreenYellow;
                    }
                }
                else if (this.radioButtonNon.Checked)
                {
                    for (nColumn = 1; nColumn < this.dataGridViewSchedule.Columns.Count; nColumn++)
                    {
                        this.dataGridViewSchedule.Rows[e.RowIndex].Cells[nColumn].Style.BackColor = Color.Gray;
                        this.dataGridViewSchedule.Rows[e.RowIndex].Cells[nColumn].Style.SelectionBackColor = Color.Gray;
                    }
                }
            }
            else if (e.RowIndex == -1)
            {
                // This is the header of an hour column. Both grids share column indices, so
                // e.ColumnIndex addresses the same hour in the holiday row.
                if (this.radioButtonRecording.Checked)
                {
                    for (nIndex = 0; nIndex < this.dataGridViewSchedule.Rows.Count; nIndex++)
                    {
                        this.dataGridViewSchedule.Rows[nIndex].Cells[e.ColumnIndex].Style.BackColor = Color.Orange;
                        this.dataGridViewSchedule.Rows[nIndex].Cells[e.ColumnIndex].Style.SelectionBackColor = Color.Orange;
                    }
                    this.dataGridViewHol.Rows[0].Cells[e.ColumnIndex].Style.BackColor = Color.Orange;
                    this.dataGridViewHol.Rows[0].Cells[e.ColumnIndex].Style.SelectionBackColor = Color.Orange;
                }
                else if (this.radioButtonEvent.Checked)
                {
                    for (nIndex = 0; nIndex < this.dataGridViewSchedule.Rows.Count; nIndex++)
                    {
                        this.dataGridViewSchedule.Rows[nIndex].Cells[e.ColumnIndex].Style.BackColor = Color.GreenYellow;
                        this.dataGridViewSchedule.Rows[nIndex].Cells[e.ColumnIndex].Style.SelectionBackColor = Color.GreenYellow;
                    }
                    this.dataGridViewHol.Rows[0].Cells[e.ColumnIndex].Style.BackColor = Color.GreenYellow;
                    this.dataGridViewHol.Rows[0].Cells[e.ColumnIndex].Style.SelectionBackColor = Color.GreenYellow;
                }
                else if (this.radioButtonNon.Checked)
                {
                    for (nIndex = 0; nIndex < this.dataGridViewSchedule.Rows.Count; nIndex++)
                    {
                        this.dataGridViewSchedule.Rows[nIndex].Cells[e.ColumnIndex].Style.BackColor = Color.Gray;
                        this.dataGridViewSchedule.Rows[nIndex].Cells[e.ColumnIndex].Style.SelectionBackColor = Color.Gray;
                    }
                    this.dataGridViewHol.Rows[0].Cells[e.ColumnIndex].Style.BackColor = Color.Gray;
                    this.dataGridViewHol.Rows[0].Cells[e.ColumnIndex].Style.SelectionBackColor = Color.Gray;
                }
            }
            else if (this.radioButtonRecording.Checked)
            {
                // SelectionBackColor is set to the same colour so a selected cell still shows its
                // mode.
                this.dataGridViewSchedule.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = Color.Orange;
                this.dataGridViewSchedule.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.SelectionBackColor = Color.Orange;
            }
            else if (this.radioButtonEvent.Checked)
            {
                this.dataGridViewSchedule.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = Color.GreenYellow;
                this.dataGridViewSchedule.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.SelectionBackColor = Color.GreenYellow;
            }
            else if (this.radioButtonNon.Checked)
            {
                this.dataGridViewSchedule.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = Color.Gray;
                this.dataGridViewSchedule.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.SelectionBackColor = Color.Gray;
            }
        }

        private void dataGridViewSchedule_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Dragging paints only hour cells; headers and the day column are skipped.
            if ((this.m_bDragflag && (e.RowIndex > -1)) && (e.ColumnIndex > 0))
            {
                if (this.radioButtonRecording.Checked)
                {
                    this.dataGridViewSchedule.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = Color.Orange;
                    this.dataGridViewSchedule.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.SelectionBackColor = Color.Orange;
                }
                else if (this.radioButtonEvent.Checked)
                {
                    this.dataGridViewSchedule.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = Color.GreenYellow;
                    this.dataGridViewSchedule.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.SelectionBackColor = Color.GreenYellow;
                }
                else if (this.radioButtonNon.Checked)
                {
                    this.dataGridViewSchedule.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = Color.Gray;
                    this.dataGridViewSchedule.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.SelectionBackColor = Color.Gray;
                }
            }
        }

        /// <summary>
        /// Ends the drag when the button is released over this grid; leaving the grid is handled by
        /// MouseLeave.
        /// </summary>
        private void dataGridViewSchedule_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            this.m_bDragflag = false;
        }

        private void dataGridViewSchedule_MouseLeave(object sender, EventArgs e)
        {
            this.m_bDragflag = false;
        }

        /// <summary>
        /// Rebuilds the holiday list and the calendar marks for one month. It does nothing until
        /// the first file load has filled m_strHoliday.
        /// </summary>
        private void DispMonthCalendar_Month(int nInputYear, int nInputMonth)
        {
            // m_strHoliday stays null until a file containing a hoilday element has been loaded.
            // Until then, changing the calendar month only moves the calendar.
            if (this.m_strHoliday != null)
            {
                // A call from another thread is run again on the UI thread through Invoke.
                if (base.InvokeRequired)
                {
                    DispMonthCalendar_Month_Invoke method = new DispMonthCalendar_Month_Invoke(this.DispMonthCalendar_Month);
                    base.Invoke(method, new object[] { nInputYear, nInputMonth });
                }
                else
                {
                    // Both views are cleared first, so repeated calls do not add duplicate marks
                    // or rows.
                    this.monthCalendar1.ResetDateInfo();
                    this.dataGridViewHoliday.Rows.Clear();
                    // Marks are collected here and passed to the calendar in one AddDateInfo call
                    // at the end.
                    List<Pabo.Calendar.DateItem> list = new List<Pabo.Calendar.DateItem>();
                    for (int i = 0; i < this.m_strHoliday.GetLength(0); i++)
                    {
                        // Same MMDD split as elsewhere: "1225" gives month 12 and day 25.
                        string strMonthDay = this.m_strHoliday[i, 0].Insert(2, "-");
                        string[] arrMonthDay = strMonthDay.Split(new char[] { '-' });
                        int month = 0;
                        int day = 0;
                        int.TryParse(arrMonthDay[0], out month);
                        int.TryParse(arrMonthDay[1], out day);
                        // A repeat code other than 1, 2 or 3 gets neither a list row nor a
                        // calendar mark.
                        if (this.m_strHoliday[i, 2] == "1")
                        {
                            // A yearly holiday lists its date in the "MM-DD" form made by the
                            // Insert above, for example "12-25".
                            this.dataGridViewHoliday.Rows.Add(new object[] { Program.mainWnd.m_ResourceManager.GetString("SU_CB_EVERY_YEAR"), strMonthDay, this.m_strHoliday[i, 3] });
                        }
                        else if (this.m_strHoliday[i, 2] == "2")
                        {
                            // A monthly holiday lists only its day; a weekly one lists its weekday
                            // label. Every holiday is listed whatever the month.
                            this.dataGridViewHoliday.Rows.Add(new object[] { Program.mainWnd.m_ResourceManager.GetString("SU_CB_EVERY_MONTH"), arrMonthDay[1], this.m_strHoliday[i, 3] });
                        }
                        else if (this.m_strHoliday[i, 2] == "3")
                        {
                            string strWeekday = "";
                            if (this.m_strHoliday[i, 1] == "Sun")
                            {
                                strWeekday = Program.mainWnd.m_ResourceManager.GetString("SU_LB_SUN");
                            }
                            else if (this.m_strHoliday[i, 1] == "Mon")
                            {
                                strWeekday = Program.mainWnd.m_ResourceManager.GetString("SU_LB_MON");
                            }
                            else if (this.m_strHoliday[i, 1] == "Tue")
                            {
                                strWeekday = Program.mainWnd.m_ResourceManager.GetString("SU_LB_TUE");
                            }
                            else if (this.m_strHoliday[i, 1] == "Wed")
                            {
                                strWeekday = Program.mainWnd.m_ResourceManager.GetString("SU_LB_WED");
                            }
                            else if (this.m_strHoliday[i, 1] == "Thu")
                            {
                                strWeekday = Program.mainWnd.m_ResourceManager.GetString("SU_LB_THU");
                            }
                            else if (this.m_strHoliday[i, 1] == "Fri")
                            {
                                strWeekday = Program.mainWnd.m_ResourceManager.GetString("SU_LB_FRI");
                            }
                            else if (this.m_strHoliday[i, 1] == "Sat")
                            {
                                strWeekday = Program.mainWnd.m_ResourceManager.GetString("SU_LB_SAT");
                            }
                            this.dataGridViewHoliday.Rows.Add(new object[] { Program.mainWnd.m_ResourceManager.GetString("SU_CB_EVERY_WEEK"), strWeekday, this.m_strHoliday[i, 3] });
                        }
                        // Only holidays that fall in the shown month get a calendar mark. The mark
                        // colour encodes the repeat type, GreenYellow yearly, Blue monthly and
                        // Orange weekly, and monthCalendar1_DaySelected reads that type back from
                        // the colour. The two places must change together.
                        if (this.m_strHoliday[i, 2] == "1")
                        {
                            // February 29 is not marked in a year without it.
                            if (nInputMonth == month && day <= DateTime.DaysInMonth(nInputYear, nInputMonth))
                            {
                                // A yearly holiday gets one mark, on its own day of the shown
                                // month.
                                Pabo.Calendar.DateItem item = new Pabo.Calendar.DateItem();
                                item.Date = new DateTime(nInputYear, nInputMonth, day);
                                item.BackColor1 = Color.GreenYellow;
                                item.Enabled = true;
                                item.BoldedDate = true;
                                list.Add(item);
                            }
                        }
                        else if (this.m_strHoliday[i, 2] == "2")
                        {
                            // A monthly holiday is marked only when its day exists in this table's
                            // month length. For example, day 31 gets no mark in April.
                            int[] arrDaysInMonth = new int[] { 0x1f, 0x1c, 0x1f, 30, 0x1f, 30, 0x1f, 0x1f, 30, 0x1f, 30, 0x1f };
                            // Needs nInputMonth from 1 to 12. The February entry is 28 in every
                            // year, so a monthly holiday on day 29 gets no February mark, even in
                            // a leap year.
                            if (arrDaysInMonth[nInputMonth - 1] >= day)
                            {
                                Pabo.Calendar.DateItem item2 = new Pabo.Calendar.DateItem();
                                item2.Date = new DateTime(nInputYear, nInputMonth, day);
                                item2.BackColor1 = Color.Blue;
                                item2.Enabled = true;
                                item2.BoldedDate = true;
                                list.Add(item2);
                            }
                        }
                        else if (this.m_strHoliday[i, 2] == "3")
                        {
                            // item3 keeps the 1st of the month, so item3.Date.AddMonths(1).Month
                            // is the month number that ends the walk; for December that is 1.
                            Pabo.Calendar.DateItem item3 = new Pabo.Calendar.DateItem {
                                Date = new DateTime(nInputYear, nInputMonth, 1)
                            };
                            // A weekly holiday is marked by its weekday key alone; its date field
                            // plays no part in marking.
                            string strWeekdayKey = this.m_strHoliday[i, 1];
                            Pabo.Calendar.DateItem item4 = new Pabo.Calendar.DateItem {
                                Date = new DateTime(nInputYear, nInputMonth, 1)
                            };
                            // Walks day by day from the 1st and marks every day whose weekday
                            // matches. The loop stops when the month rolls over; 32 steps is more
                            // than any month has.
                            for (int j = 0; j < 0x20; j++)
                            {
                                // Weekday keys in the file are the first three letters of the
                                // English DayOfWeek name, such as "Tue".
                                if (item4.Date.DayOfWeek.ToString().Substring(0, 3) == strWeekdayKey)
                                {
                                    // Each matching day gets its own mark, so a weekly holiday
                                    // gets four or five marks in a month.
                                    Pabo.Calendar.DateItem item5 = new Pabo.Calendar.DateItem();
                                    item5.Date = new DateTime(nInputYear, nInputMonth, item4.Date.Day);
                                    item5.BackColor1 = Color.Orange;
                                    item5.Enabled = true;
                                    item5.BoldedDate = true;
                                    list.Add(item5);
                                }
                                item4.Date = item4.Date.AddDays(1.0);
                                // Trace for April: after 30 steps item4 reaches May 1, its month
                                // equals 5 and the loop breaks, so each of April's 30 days is
                                // tested once.
                                if (item4.Date.Month.ToString() == item3.Date.AddMonths(1).Month.ToString())
                                {
                                    break;
                                }
                            }
                        }
                    }
                    // Because ResetDateInfo ran first, the calendar ends up holding only this
                    // month's marks.
                    this.monthCalendar1.AddDateInfo(list.ToArray());
                }
            }
        }

        /// <summary>
        /// Paints both grids from one schedule record in m_strXMLNode order, then sets the mode
        /// button and alarm combos to match. Only codes 1, 2 and 3 paint a cell; any other
        /// character, such as 0, leaves that cell's current colour unchanged. The record needs all
        /// fourteen entries.
        /// </summary>
        private void DisplayTable(string[] data)
        {
            // A call from another thread is run again on the UI thread through Invoke, which waits
            // for it to finish.
            if (base.InvokeRequired)
            {
                DisplayTable_Invoke method = new DisplayTable_Invoke(this.DisplayTable);
                base.Invoke(method, new object[] { data });
            }
            else
            {
                int nRow = 0;
                int nColumn = 0;
                // Stays -1 only if the weekday name matches none of the seven below. Every
                // DayOfWeek value matches one of them, so it is always set before use.
                int nToday = -1;
                DateTime now = DateTime.Now;
                // hour runs from 0 to 23, so it indexes one of the first 24 characters of today's
                // string.
                int hour = now.Hour;
                string dayName = now.DayOfWeek.ToString();
                dayName = dayName.Substring(0, 3);
                // Maps today to its index in data: Sun is 2 through Sat is 8. DayOfWeek names are
                // English in every culture, so the three-letter compare does not depend on locale.
                if (dayName == "Sun")
                {
                    nToday = 2;
                }
                else if (dayName == "Mon")
                {
                    nToday = 3;
                }
                else if (dayName == "Tue")
                {
                    nToday = 4;
                }
                else if (dayName == "Wed")
                {
                    nToday = 5;
                }
                else if (dayName == "Thu")
                {
                    nToday = 6;
                }
                else if (dayName == "Fri")
                {
                    nToday = 7;
                }
                else if (dayName == "Sat")
                {
                    nToday = 8;
                }
                for (nRow = 0; nRow < this.dataGridViewSchedule.Rows.Count; nRow++)
                {
                    // Columns.Count - 1 is 24, so there is one pass per hour character.
                    for (nColumn = 0; nColumn < (this.dataGridViewSchedule.Columns.Count - 1); nColumn++)
                    {
                        // data[nRow + 2] works because data[0] is ChNo, data[1] is CamName and
                        // data[2..8] are Sun to Sat, the same order as the grid rows. Each day
                        // string needs at least 24 characters, one per hour; column index + 1
                        // skips the day label column.
                        string strHourCode = data[nRow + 2].Substring(nColumn, 1);
                        if (strHourCode == "1")
                        {
                            this.dataGridViewSchedule.Rows[nRow].Cells[nColumn + 1].Style.BackColor = Color.Orange;
                            this.dataGridViewSchedule.Rows[nRow].Cells[nColumn + 1].Style.SelectionBackColor = Color.Orange;
                        }
                        else if (strHourCode == "2")
                        {
                            this.dataGridViewSchedule.Rows[nRow].Cells[nColumn + 1].Style.BackColor = Color.GreenYellow;
                            this.dataGridViewSchedule.Rows[nRow].Cells[nColumn + 1].Style.SelectionBackColor = Color.GreenYellow;
                        }
                        else if (strHourCode == "3")
                        {
                            this.dataGridViewSchedule.Rows[nRow].Cells[nColumn + 1].Style.BackColor = Color.Gray;
                            this.dataGridViewSchedule.Rows[nRow].Cells[nColumn + 1].Style.SelectionBackColor = Color.Gray;
                        }
                    }
                }
                // The holiday row follows the same rule with data[9]: hour nColumn goes to column
                // nColumn + 1.
                for (nColumn = 0; nColumn < (this.dataGridViewHol.Columns.Count - 1); nColumn++)
                {
                    string strHolCode = data[9].Substring(nColumn, 1);
                    if (strHolCode == "1")
                    {
                        this.dataGridViewHol.Rows[0].Cells[nColumn + 1].Style.BackColor = Color.Orange;
                        this.dataGridViewHol.Rows[0].Cells[nColumn + 1].Style.SelectionBackColor = Color.Orange;
                    }
                    else if (strHolCode == "2")
                    {
                        this.dataGridViewHol.Rows[0].Cells[nColumn + 1].Style.BackColor = Color.GreenYellow;
                        this.dataGridViewHol.Rows[0].Cells[nColumn + 1].Style.SelectionBackColor = Color.GreenYellow;
                    }
                    else if (strHolCode == "3")
                    {
                        this.dataGridViewHol.Rows[0].Cells[nColumn + 1].Style.BackColor = Color.Gray;
                        this.dataGridViewHol.Rows[0].Cells[nColumn + 1].Style.SelectionBackColor = Color.Gray;
                    }
                }
                // The current hour on today's row decides which mode button starts checked. For
                // example, Wednesday at 14:30 reads character 14 of data[5].
                string strNowCode = data[nToday].Substring(hour, 1);
                // A code other than 1, 2 or 3 leaves the mode buttons and the combo states as they
                // were.
                if (strNowCode == "1")
                {
                    // Setting Checked in code does not raise the Click handlers that toggle the
                    // alarm combos, so each branch sets their Enabled state here.
                    this.radioButtonRecording.Checked = true;
                    this.comboBoxPre.Enabled = false;
                    this.comboBoxPost.Enabled = false;
                }
                else if (strNowCode == "2")
                {
                    this.radioButtonEvent.Checked = true;
                    this.comboBoxPre.Enabled = true;
                    this.comboBoxPost.Enabled = true;
                }
                else if (strNowCode == "3")
                {
                    this.radioButtonNon.Checked = true;
                    this.comboBoxPre.Enabled = false;
                    this.comboBoxPost.Enabled = false;
                }
                // Pre-alarm "0" to "3" selects the item with the same text, since the combo items
                // are "0" to "3" in order. Any other value leaves the previous selection.
                if (data[11] == "0")
                {
                    this.comboBoxPre.SelectedIndex = 0;
                }
                else if (data[11] == "1")
                {
                    this.comboBoxPre.SelectedIndex = 1;
                }
                else if (data[11] == "2")
                {
                    this.comboBoxPre.SelectedIndex = 2;
                }
                else if (data[11] == "3")
                {
                    this.comboBoxPre.SelectedIndex = 3;
                }
                // Post-alarm is accepted either as the shown value or as the shown value plus one,
                // which is what Apply sends: 1/2 give "1", 3/4 give "3", 5/6 give "5" and 10/11
                // give "10". Any other value leaves the previous selection.
                if ((data[13] == "2") || (data[13] == "1"))
                {
                    this.comboBoxPost.SelectedIndex = 0;
                }
                else if ((data[13] == "4") || (data[13] == "3"))
                {
                    this.comboBoxPost.SelectedIndex = 1;
                }
                else if ((data[13] == "6") || (data[13] == "5"))
                {
                    this.comboBoxPost.SelectedIndex = 2;
                }
                else if ((data[13] == "11") || (data[13] == "10"))
                {
                    this.comboBoxPost.SelectedIndex = 3;
                }
            }
        }

        /// <summary>
        /// Standard designer disposal; base.Dispose also disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Stops the timer and re-enables the main window, so leaving the screen with a request in
        /// flight does not leave the application disabled.
        /// </summary>
        public void HideSchedule()
        {
            this.timer.Stop();
            this.ControlUsed(true);
        }

        /// <summary>
        /// Designer layout and event wiring. The constructor replaces several values set here: the
        /// legend colours, the holiday panel width, the positions of the two right-hand panels and
        /// the schedule grid size. Through ScheduleResize it also replaces the holiday grid's size
        /// and position.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle style = new DataGridViewCellStyle();
            DataGridViewCellStyle style2 = new DataGridViewCellStyle();
            DataGridViewCellStyle style3 = new DataGridViewCellStyle();
            DataGridViewCellStyle style4 = new DataGridViewCellStyle();
            DataGridViewCellStyle style5 = new DataGridViewCellStyle();
            this.dataGridViewSchedule = new DataGridView();
            this.labelTitle = new Label();
            this.panelHoliday = new Panel();
            this.buttonHolidayEdit = new Button();
            this.comboBoxSelect = new ComboBox();
            this.textBoxName = new TextBox();
            this.textBoxDate = new TextBox();
            this.labelSelect = new Label();
            this.labelName = new Label();
            this.labelDate = new Label();
            this.monthCalendar1 = new Pabo.Calendar.MonthCalendar();
            this.buttonHolidayRemove = new Button();
            this.buttonHolidayAdd = new Button();
            this.dataGridViewHoliday = new DataGridView();
            this.labelSubHoliday = new Label();
            this.labelSubScheduleSetting = new Label();
            this.panelScheduleSetting = new Panel();
            this.labelPostAlarm = new Label();
            this.labelPreAlarm = new Label();
            this.buttonApply = new Button();
            this.buttonApplyAll = new Button();
            this.labelPost = new Label();
            this.labelPre = new Label();
            this.comboBoxPost = new ComboBox();
            this.comboBoxPre = new ComboBox();
            this.pictureBoxEvent = new PictureBox();
            this.pictureBoxRecording = new PictureBox();
            this.pictureBoxNon = new PictureBox();
            this.radioButtonEvent = new RadioButton();
            this.radioButtonRecording = new RadioButton();
            this.radioButtonNon = new RadioButton();
            this.labelSubScheduleSelect = new Label();
            this.panelScheduleSelect = new Panel();
            this.labelChannelName = new Label();
            this.labelChannel = new Label();
            this.comboBoxChannel = new ComboBox();
            this.comboName = new ComboBox();
            this.dataGridViewHol = new DataGridView();
            ((ISupportInitialize)this.dataGridViewSchedule).BeginInit();
            this.panelHoliday.SuspendLayout();
            ((ISupportInitialize)this.dataGridViewHoliday).BeginInit();
            this.panelScheduleSetting.SuspendLayout();
            ((ISupportInitialize)this.pictureBoxEvent).BeginInit();
            ((ISupportInitialize)this.pictureBoxRecording).BeginInit();
            ((ISupportInitialize)this.pictureBoxNon).BeginInit();
            this.panelScheduleSelect.SuspendLayout();
            ((ISupportInitialize)this.dataGridViewHol).BeginInit();
            base.SuspendLayout();
            this.dataGridViewSchedule.Anchor = AnchorStyles.Top;
            style.Alignment = DataGridViewContentAlignment.MiddleLeft;
            style.BackColor = SystemColors.Control;
            style.Font = new Font("Gulim", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x81);
            style.ForeColor = SystemColors.WindowText;
            style.SelectionBackColor = Color.Transparent;
            style.SelectionForeColor = SystemColors.HighlightText;
            style.WrapMode = DataGridViewTriState.True;
            this.dataGridViewSchedule.ColumnHeadersDefaultCellStyle = style;
            this.dataGridViewSchedule.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            style2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            style2.BackColor = SystemColors.Window;
            style2.Font = new Font("Gulim", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x81);
            style2.ForeColor = SystemColors.ControlText;
            style2.SelectionBackColor = Color.Transparent;
            style2.SelectionForeColor = Color.Transparent;
            style2.WrapMode = DataGridViewTriState.False;
            this.dataGridViewSchedule.DefaultCellStyle = style2;
            this.dataGridViewSchedule.Location = new Point(40, 0x3d);
            this.dataGridViewSchedule.Name = "dataGridViewSchedule";
            style3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            style3.BackColor = SystemColors.Control;
            style3.Font = new Font("Arial Narrow", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            style3.ForeColor = SystemColors.WindowText;
            style3.SelectionBackColor = SystemColors.HighlightText;
            style3.SelectionForeColor = SystemColors.HighlightText;
            style3.WrapMode = DataGridViewTriState.True;
            this.dataGridViewSchedule.RowHeadersDefaultCellStyle = style3;
            this.dataGridViewSchedule.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.dataGridViewSchedule.RowTemplate.Height = 0x17;
            this.dataGridViewSchedule.ScrollBars = ScrollBars.None;
            this.dataGridViewSchedule.Size = new Size(0x2e9, 0xc6);
            this.dataGridViewSchedule.TabIndex = 1;
            this.dataGridViewSchedule.CellMouseMove += new DataGridViewCellMouseEventHandler(this.dataGridViewSchedule_CellMouseMove);
            this.dataGridViewSchedule.CellMouseUp += new DataGridViewCellMouseEventHandler(this.dataGridViewSchedule_CellMouseUp);
            this.dataGridViewSchedule.MouseLeave += new EventHandler(this.dataGridViewSchedule_MouseLeave);
            this.labelTitle.Anchor = AnchorStyles.Top;
            this.labelTitle.AutoSize = true;
            this.labelTitle.BackColor = Color.Transparent;
            this.labelTitle.Font = new Font("Gulim", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelTitle.Location = new Point(0x3f, 0x1a);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new Size(0x5b, 0x13);
            this.labelTitle.TabIndex = 2;
            this.labelTitle.Text = "Schedule";
            this.panelHoliday.Anchor = AnchorStyles.Top;
            this.panelHoliday.BackColor = Color.Transparent;
            this.panelHoliday.BorderStyle = BorderStyle.FixedSingle;
            this.panelHoliday.Controls.Add(this.buttonHolidayEdit);
            this.panelHoliday.Controls.Add(this.comboBoxSelect);
            this.panelHoliday.Controls.Add(this.textBoxName);
            this.panelHoliday.Controls.Add(this.textBoxDate);
            this.panelHoliday.Controls.Add(this.labelSelect);
            this.panelHoliday.Controls.Add(this.labelName);
            this.panelHoliday.Controls.Add(this.labelDate);
            this.panelHoliday.Controls.Add(this.monthCalendar1);
            this.panelHoliday.Controls.Add(this.buttonHolidayRemove);
            this.panelHoliday.Controls.Add(this.buttonHolidayAdd);
            this.panelHoliday.Controls.Add(this.dataGridViewHoliday);
            this.panelHoliday.Location = new Point(40, 0x144);
            this.panelHoliday.Name = "panelHoliday";
            this.panelHoliday.Size = new Size(0x223, 0x130);
            this.panelHoliday.TabIndex = 0x12;
            this.buttonHolidayEdit.Location = new Point(0x167, 0x109);
            this.buttonHolidayEdit.Name = "buttonHolidayEdit";
            this.buttonHolidayEdit.Size = new Size(80, 0x19);
            this.buttonHolidayEdit.TabIndex = 5;
            this.buttonHolidayEdit.Text = "수정";
            this.buttonHolidayEdit.UseVisualStyleBackColor = true;
            this.buttonHolidayEdit.Click += new EventHandler(this.buttonHolidayEdit_Click);
            this.comboBoxSelect.FlatStyle = FlatStyle.Flat;
            this.comboBoxSelect.FormattingEnabled = true;
            this.comboBoxSelect.Location = new Point(0x51, 0x111);
            this.comboBoxSelect.Name = "comboBoxSelect";
            this.comboBoxSelect.Size = new Size(160, 20);
            this.comboBoxSelect.TabIndex = 3;
            this.textBoxName.Location = new Point(0x51, 0xf5);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new Size(160, 0x15);
            this.textBoxName.TabIndex = 2;
            this.textBoxName.TextChanged += new EventHandler(this.textBoxName_TextChanged);
            this.textBoxName.KeyPress += new KeyPressEventHandler(this.textBoxName_KeyPress);
            this.textBoxDate.Location = new Point(0x51, 0xda);
            this.textBoxDate.Name = "textBoxDate";
            this.textBoxDate.ReadOnly = true;
            this.textBoxDate.Size = new Size(160, 0x15);
            this.textBoxDate.TabIndex = 1;
            this.labelSelect.AutoSize = true;
            this.labelSelect.Location = new Point(0x18, 0x116);
            this.labelSelect.Name = "labelSelect";
            this.labelSelect.Size = new Size(0x34, 12);
            this.labelSelect.TabIndex = 4;
            this.labelSelect.Text = "Select : ";
            this.labelName.AutoSize = true;
            this.labelName.Location = new Point(0x18, 250);
            this.labelName.Name = "labelName";
            this.labelName.Size = new Size(0x33, 12);
            this.labelName.TabIndex = 4;
            this.labelName.Text = "Name : ";
            this.labelDate.AutoSize = true;
            this.labelDate.Location = new Point(0x19, 0xdf);
            this.labelDate.Name = "labelDate";
            this.labelDate.Size = new Size(0x2a, 12);
            this.labelDate.TabIndex = 4;
            this.labelDate.Text = "Date : ";
            this.monthCalendar1.ActiveMonth.Month = 3;
            this.monthCalendar1.ActiveMonth.Year = 0x7dc;
            this.monthCalendar1.Footer.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold);
            this.monthCalendar1.Header.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold);
            this.monthCalendar1.Header.TextColor = Color.White;
            this.monthCalendar1.ImageList = null;
            this.monthCalendar1.Location = new Point(10, 10);
            this.monthCalendar1.MaxDate = DateTime.MaxValue;
            this.monthCalendar1.MinDate = new DateTime(0x7d2, 3, 0x13, 14, 0x10, 0x13, 0x18d);
            this.monthCalendar1.Month.BackgroundImage = null;
            this.monthCalendar1.Month.DateFont = new Font("Microsoft Sans Serif", 8.25f);
            this.monthCalendar1.Month.TextFont = new Font("Microsoft Sans Serif", 8.25f);
            this.monthCalendar1.Name = "monthCalendar1";
            this.monthCalendar1.Size = new Size(0xf6, 0xca);
            this.monthCalendar1.TabIndex = 3;
            this.monthCalendar1.Weekdays.Font = new Font("Microsoft Sans Serif", 8.25f);
            this.monthCalendar1.Weeknumbers.Font = new Font("Microsoft Sans Serif", 8.25f);
            this.monthCalendar1.MonthChanged += new Pabo.Calendar.MonthChangedEventHandler(this.monthCalendar1_MonthChanged);
            this.buttonHolidayRemove.Location = new Point(0x1c9, 0x109);
            this.buttonHolidayRemove.Name = "buttonHolidayRemove";
            this.buttonHolidayRemove.Size = new Size(80, 0x19);
            this.buttonHolidayRemove.TabIndex = 6;
            this.buttonHolidayRemove.Text = "삭제";
            this.buttonHolidayRemove.UseVisualStyleBackColor = true;
            this.buttonHolidayRemove.Click += new EventHandler(this.buttonHolidayRemove_Click);
            this.buttonHolidayAdd.Location = new Point(0x106, 0x109);
            this.buttonHolidayAdd.Name = "buttonHolidayAdd";
            this.buttonHolidayAdd.Size = new Size(80, 0x19);
            this.buttonHolidayAdd.TabIndex = 4;
            this.buttonHolidayAdd.Text = "추가";
            this.buttonHolidayAdd.UseVisualStyleBackColor = true;
            this.buttonHolidayAdd.Click += new EventHandler(this.buttonHolidayAdd_Click);
            this.dataGridViewHoliday.AllowUserToAddRows = false;
            this.dataGridViewHoliday.AllowUserToDeleteRows = false;
            this.dataGridViewHoliday.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.dataGridViewHoliday.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewHoliday.Location = new Point(0x106, 10);
            this.dataGridViewHoliday.Name = "dataGridViewHoliday";
            this.dataGridViewHoliday.RowTemplate.Height = 0x17;
            this.dataGridViewHoliday.Size = new Size(0x113, 0xf2);
            this.dataGridViewHoliday.TabIndex = 1;
            this.dataGridViewHoliday.CellClick += new DataGridViewCellEventHandler(this.dataGridViewHoliday_CellClick);
            this.dataGridViewHoliday.DataError += new DataGridViewDataErrorEventHandler(this.dataGridViewHoliday_DataError);
            this.labelSubHoliday.Anchor = AnchorStyles.Top;
            this.labelSubHoliday.AutoSize = true;
            this.labelSubHoliday.BackColor = Color.Transparent;
            this.labelSubHoliday.Font = new Font("Gulim", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelSubHoliday.Location = new Point(0x39, 300);
            this.labelSubHoliday.Name = "labelSubHoliday";
            this.labelSubHoliday.Size = new Size(0x79, 15);
            this.labelSubHoliday.TabIndex = 2;
            this.labelSubHoliday.Text = "Holiday Setting";
            this.labelSubScheduleSetting.Anchor = AnchorStyles.Top;
            this.labelSubScheduleSetting.AutoSize = true;
            this.labelSubScheduleSetting.BackColor = Color.Transparent;
            this.labelSubScheduleSetting.Font = new Font("Gulim", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelSubScheduleSetting.Location = new Point(0x25b, 0x1a0);
            this.labelSubScheduleSetting.Name = "labelSubScheduleSetting";
            this.labelSubScheduleSetting.Size = new Size(0x86, 15);
            this.labelSubScheduleSetting.TabIndex = 2;
            this.labelSubScheduleSetting.Text = "Schedule Setting";
            this.panelScheduleSetting.Anchor = AnchorStyles.Top;
            this.panelScheduleSetting.BackColor = Color.Transparent;
            this.panelScheduleSetting.BorderStyle = BorderStyle.FixedSingle;
            this.panelScheduleSetting.Controls.Add(this.labelPostAlarm);
            this.panelScheduleSetting.Controls.Add(this.labelPreAlarm);
            this.panelScheduleSetting.Controls.Add(this.buttonApply);
            this.panelScheduleSetting.Controls.Add(this.buttonApplyAll);
            this.panelScheduleSetting.Controls.Add(this.labelPost);
            this.panelScheduleSetting.Controls.Add(this.labelPre);
            this.panelScheduleSetting.Controls.Add(this.comboBoxPost);
            this.panelScheduleSetting.Controls.Add(this.comboBoxPre);
            this.panelScheduleSetting.Controls.Add(this.pictureBoxEvent);
            this.panelScheduleSetting.Controls.Add(this.pictureBoxRecording);
            this.panelScheduleSetting.Controls.Add(this.pictureBoxNon);
            this.panelScheduleSetting.Controls.Add(this.radioButtonEvent);
            this.panelScheduleSetting.Controls.Add(this.radioButtonRecording);
            this.panelScheduleSetting.Controls.Add(this.radioButtonNon);
            this.panelScheduleSetting.Location = new Point(0x251, 0x1b7);
            this.panelScheduleSetting.Name = "panelScheduleSetting";
            this.panelScheduleSetting.Size = new Size(0xc0, 0xbd);
            this.panelScheduleSetting.TabIndex = 0x12;
            this.labelPostAlarm.AutoSize = true;
            this.labelPostAlarm.Location = new Point(0x19, 0x7b);
            this.labelPostAlarm.Name = "labelPostAlarm";
            this.labelPostAlarm.Size = new Size(0x45, 12);
            this.labelPostAlarm.TabIndex = 0x18;
            this.labelPostAlarm.Text = "Post-Alarm";
            this.labelPreAlarm.AutoSize = true;
            this.labelPreAlarm.Location = new Point(0x19, 0x62);
            this.labelPreAlarm.Name = "labelPreAlarm";
            this.labelPreAlarm.Size = new Size(0x3f, 12);
            this.labelPreAlarm.TabIndex = 0x18;
            this.labelPreAlarm.Text = "Pre-Alarm";
            this.buttonApply.Location = new Point(0x62, 0x99);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new Size(0x48, 0x19);
            this.buttonApply.TabIndex = 0x11;
            this.buttonApply.Text = "적용";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new EventHandler(this.buttonApply_Click);
            this.buttonApplyAll.Location = new Point(0x12, 0x99);
            this.buttonApplyAll.Name = "buttonApplyAll";
            this.buttonApplyAll.Size = new Size(0x48, 0x19);
            this.buttonApplyAll.TabIndex = 0x10;
            this.buttonApplyAll.Text = "모두 적용";
            this.buttonApplyAll.UseVisualStyleBackColor = true;
            this.buttonApplyAll.Click += new EventHandler(this.buttonApplyAll_Click);
            this.labelPost.Anchor = AnchorStyles.Top;
            this.labelPost.AutoSize = true;
            this.labelPost.Location = new Point(0xd7, 0x7d);
            this.labelPost.Name = "labelPost";
            this.labelPost.Size = new Size(0x11, 12);
            this.labelPost.TabIndex = 0x16;
            this.labelPost.Text = "초";
            this.labelPre.Anchor = AnchorStyles.Top;
            this.labelPre.AutoSize = true;
            this.labelPre.Location = new Point(0xd7, 0x63);
            this.labelPre.Name = "labelPre";
            this.labelPre.Size = new Size(0x11, 12);
            this.labelPre.TabIndex = 0x17;
            this.labelPre.Text = "초";
            this.comboBoxPost.FormattingEnabled = true;
            this.comboBoxPost.Location = new Point(0x7e, 120);
            this.comboBoxPost.Name = "comboBoxPost";
            this.comboBoxPost.Size = new Size(0x2a, 20);
            this.comboBoxPost.TabIndex = 15;
            this.comboBoxPre.FormattingEnabled = true;
            this.comboBoxPre.Location = new Point(0x7e, 0x5e);
            this.comboBoxPre.Name = "comboBoxPre";
            this.comboBoxPre.Size = new Size(0x2a, 20);
            this.comboBoxPre.TabIndex = 13;
            this.pictureBoxEvent.BackColor = Color.FromArgb(0, 0xc0, 0);
            this.pictureBoxEvent.BorderStyle = BorderStyle.FixedSingle;
            this.pictureBoxEvent.Location = new Point(10, 60);
            this.pictureBoxEvent.Name = "pictureBoxEvent";
            this.pictureBoxEvent.Size = new Size(0x19, 20);
            this.pictureBoxEvent.TabIndex = 15;
            this.pictureBoxEvent.TabStop = false;
            this.pictureBoxRecording.BackColor = Color.Red;
            this.pictureBoxRecording.BorderStyle = BorderStyle.FixedSingle;
            this.pictureBoxRecording.Location = new Point(10, 0x23);
            this.pictureBoxRecording.Name = "pictureBoxRecording";
            this.pictureBoxRecording.Size = new Size(0x19, 20);
            this.pictureBoxRecording.TabIndex = 0x10;
            this.pictureBoxRecording.TabStop = false;
            this.pictureBoxNon.BackColor = Color.White;
            this.pictureBoxNon.BorderStyle = BorderStyle.FixedSingle;
            this.pictureBoxNon.Location = new Point(10, 10);
            this.pictureBoxNon.Name = "pictureBoxNon";
            this.pictureBoxNon.Size = new Size(0x19, 20);
            this.pictureBoxNon.TabIndex = 0x11;
            this.pictureBoxNon.TabStop = false;
            this.radioButtonEvent.AutoSize = true;
            this.radioButtonEvent.BackColor = Color.Transparent;
            this.radioButtonEvent.Location = new Point(0x37, 0x3f);
            this.radioButtonEvent.Name = "radioButtonEvent";
            this.radioButtonEvent.Size = new Size(0x57, 0x10);
            this.radioButtonEvent.TabIndex = 11;
            this.radioButtonEvent.TabStop = true;
            this.radioButtonEvent.Text = "이벤트 녹화";
            this.radioButtonEvent.UseVisualStyleBackColor = false;
            this.radioButtonEvent.Click += new EventHandler(this.radioButtonEvent_Click);
            this.radioButtonEvent.CheckedChanged += new EventHandler(this.radioButtonEvent_CheckedChanged);
            this.radioButtonRecording.AutoSize = true;
            this.radioButtonRecording.BackColor = Color.Transparent;
            this.radioButtonRecording.Location = new Point(0x37, 0x26);
            this.radioButtonRecording.Name = "radioButtonRecording";
            this.radioButtonRecording.Size = new Size(0x47, 0x10);
            this.radioButtonRecording.TabIndex = 10;
            this.radioButtonRecording.TabStop = true;
            this.radioButtonRecording.Text = "연속녹화";
            this.radioButtonRecording.UseVisualStyleBackColor = false;
            this.radioButtonRecording.Click += new EventHandler(this.radioButtonRecording_Click);
            this.radioButtonRecording.CheckedChanged += new EventHandler(this.radioButtonRecording_CheckedChanged);
            this.radioButtonNon.AutoSize = true;
            this.radioButtonNon.BackColor = Color.Transparent;
            this.radioButtonNon.Location = new Point(0x37, 13);
            this.radioButtonNon.Name = "radioButtonNon";
            this.radioButtonNon.Size = new Size(0x47, 0x10);
            this.radioButtonNon.TabIndex = 9;
            this.radioButtonNon.TabStop = true;
            this.radioButtonNon.Text = "녹화안함";
            this.radioButtonNon.UseVisualStyleBackColor = false;
            this.radioButtonNon.Click += new EventHandler(this.radioButtonNon_Click);
            this.radioButtonNon.CheckedChanged += new EventHandler(this.radioButtonNon_CheckedChanged);
            this.labelSubScheduleSelect.Anchor = AnchorStyles.Top;
            this.labelSubScheduleSelect.AutoSize = true;
            this.labelSubScheduleSelect.BackColor = Color.Transparent;
            this.labelSubScheduleSelect.Font = new Font("Gulim", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelSubScheduleSelect.Location = new Point(0x25b, 300);
            this.labelSubScheduleSelect.Name = "labelSubScheduleSelect";
            this.labelSubScheduleSelect.Size = new Size(0x81, 15);
            this.labelSubScheduleSelect.TabIndex = 2;
            this.labelSubScheduleSelect.Text = "Schedule Select";
            this.panelScheduleSelect.Anchor = AnchorStyles.Top;
            this.panelScheduleSelect.BackColor = Color.Transparent;
            this.panelScheduleSelect.BorderStyle = BorderStyle.FixedSingle;
            this.panelScheduleSelect.Controls.Add(this.labelChannelName);
            this.panelScheduleSelect.Controls.Add(this.labelChannel);
            this.panelScheduleSelect.Controls.Add(this.comboBoxChannel);
            this.panelScheduleSelect.Controls.Add(this.comboName);
            this.panelScheduleSelect.Location = new Point(0x251, 0x144);
            this.panelScheduleSelect.Name = "panelScheduleSelect";
            this.panelScheduleSelect.Size = new Size(0xc0, 0x51);
            this.panelScheduleSelect.TabIndex = 0x12;
            this.labelChannelName.AutoSize = true;
            this.labelChannelName.Location = new Point(10, 0x33);
            this.labelChannelName.Name = "labelChannelName";
            this.labelChannelName.Size = new Size(0x2b, 12);
            this.labelChannelName.TabIndex = 30;
            this.labelChannelName.Text = "Name ";
            this.labelChannel.AutoSize = true;
            this.labelChannel.Location = new Point(10, 20);
            this.labelChannel.Name = "labelChannel";
            this.labelChannel.Size = new Size(50, 12);
            this.labelChannel.TabIndex = 30;
            this.labelChannel.Text = "Number";
            this.comboBoxChannel.FormattingEnabled = true;
            this.comboBoxChannel.Location = new Point(70, 0x11);
            this.comboBoxChannel.Name = "comboBoxChannel";
            this.comboBoxChannel.Size = new Size(0x35, 20);
            this.comboBoxChannel.TabIndex = 7;
            this.comboBoxChannel.SelectedIndexChanged += new EventHandler(this.comboBoxChannel_SelectedIndexChanged);
            this.comboName.FormattingEnabled = true;
            this.comboName.Location = new Point(70, 0x30);
            this.comboName.Name = "comboName";
            this.comboName.Size = new Size(100, 20);
            this.comboName.TabIndex = 8;
            this.comboName.SelectedIndexChanged += new EventHandler(this.comboName_SelectedIndexChanged);
            this.dataGridViewHol.Anchor = AnchorStyles.Top;
            style4.Alignment = DataGridViewContentAlignment.MiddleLeft;
            style4.BackColor = SystemColors.Control;
            style4.Font = new Font("Gulim", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x81);
            style4.ForeColor = SystemColors.WindowText;
            style4.SelectionBackColor = Color.Transparent;
            style4.SelectionForeColor = SystemColors.HighlightText;
            style4.WrapMode = DataGridViewTriState.True;
            this.dataGridViewHol.ColumnHeadersDefaultCellStyle = style4;
            this.dataGridViewHol.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewHol.ColumnHeadersVisible = false;
            style5.Alignment = DataGridViewContentAlignment.MiddleLeft;
            style5.BackColor = SystemColors.Window;
            style5.Font = new Font("Gulim", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x81);
            style5.ForeColor = SystemColors.ControlText;
            style5.SelectionBackColor = Color.Transparent;
            style5.SelectionForeColor = Color.Transparent;
            style5.WrapMode = DataGridViewTriState.False;
            this.dataGridViewHol.DefaultCellStyle = style5;
            this.dataGridViewHol.Location = new Point(40, 0x108);
            this.dataGridViewHol.Name = "dataGridViewHol";
            this.dataGridViewHol.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.dataGridViewHol.RowTemplate.Height = 0x17;
            this.dataGridViewHol.Size = new Size(0x2e9, 0x19);
            this.dataGridViewHol.TabIndex = 0x13;
            this.dataGridViewHol.CellMouseMove += new DataGridViewCellMouseEventHandler(this.dataGridViewHol_CellMouseMove);
            this.dataGridViewHol.CellMouseUp += new DataGridViewCellMouseEventHandler(this.dataGridViewHol_CellMouseUp);
            this.dataGridViewHol.MouseLeave += new EventHandler(this.dataGridViewHol_MouseLeave);
            this.dataGridViewHol.CellMouseDown += new DataGridViewCellMouseEventHandler(this.dataGridViewHol_CellMouseDown);
            base.AutoScaleDimensions = new SizeF(7f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.dataGridViewHol);
            base.Controls.Add(this.labelSubScheduleSetting);
            base.Controls.Add(this.labelSubScheduleSelect);
            base.Controls.Add(this.labelSubHoliday);
            base.Controls.Add(this.labelTitle);
            base.Controls.Add(this.panelScheduleSetting);
            base.Controls.Add(this.panelScheduleSelect);
            base.Controls.Add(this.panelHoliday);
            base.Controls.Add(this.dataGridViewSchedule);
            base.Name = "SetupSchedules";
            base.Size = new Size(850, 0x28f);
            base.Resize += new EventHandler(this.SetupSchedules_Resize);
            ((ISupportInitialize)this.dataGridViewSchedule).EndInit();
            this.panelHoliday.ResumeLayout(false);
            this.panelHoliday.PerformLayout();
            ((ISupportInitialize)this.dataGridViewHoliday).EndInit();
            this.panelScheduleSetting.ResumeLayout(false);
            this.panelScheduleSetting.PerformLayout();
            ((ISupportInitialize)this.pictureBoxEvent).EndInit();
            ((ISupportInitialize)this.pictureBoxRecording).EndInit();
            ((ISupportInitialize)this.pictureBoxNon).EndInit();
            this.panelScheduleSelect.ResumeLayout(false);
            this.panelScheduleSelect.PerformLayout();
            ((ISupportInitialize)this.dataGridViewHol).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Fills both combos from the file in the same node order, so index i in each refers to the
        /// same schedule. Then it rebuilds the holiday table and calendar.
        /// </summary>
        public void LoadXML2Schedule(string path)
        {
            // A call from another thread is run again on the UI thread through Invoke. Invoke
            // waits, so the caller returns only after the load and the combo handlers have
            // finished.
            if (base.InvokeRequired)
            {
                LoadXML2Schedule_Invoke method = new LoadXML2Schedule_Invoke(this.LoadXML2Schedule);
                base.Invoke(method, new object[] { path });
            }
            else
            {
                // Load failures pass to the caller; UpdateScheduleFile catches and logs them.
                this.xmlDoc.Load(path);
                XmlNodeList list = this.xmlDoc.SelectNodes("/schedules/schedule");
                int nFields = this.m_nSchedulesInfoCount;
                // One entry per schedule element, filled in document order, so index i in both
                // arrays is the same schedule.
                string[] arrChannels = new string[list.Count];
                string[] arrNames = new string[list.Count];
                int nNode = 0;
                foreach (XmlNode node in list)
                {
                    string[] arrFields = new string[nFields];
                    for (int i = 0; i < nFields; i++)
                    {
                        // Every schedule element needs all fourteen children. A missing one makes
                        // the indexer return null, and InnerText then throws.
                        arrFields[i] = node[this.m_strXMLNode[i]].InnerText;
                    }
                    arrChannels[nNode] = arrFields[0];
                    arrNames[nNode] = arrFields[1];
                    nNode++;
                }
                // Both lists are rebuilt from scratch on each load.
                this.comboBoxChannel.Items.Clear();
                this.comboName.Items.Clear();
                for (int j = 0; j < list.Count; j++)
                {
                    this.comboBoxChannel.Items.Add(arrChannels[j]);
                    this.comboName.Items.Add(arrNames[j]);
                }
                // An empty file leaves both combos empty with nothing selected.
                if (list.Count != 0)
                {
                    // -1 means no channel has been applied yet, so the first entry is selected.
                    // Otherwise the channel used by the last Apply is selected again.
                    if (this.m_nSelectChannel == -1)
                    {
                        // Setting SelectedIndex raises comboName_SelectedIndexChanged, which
                        // rereads the file, moves the channel combo to the matching ChNo and calls
                        // DisplayTable. m_nSelectChannel must be below the number of schedules for
                        // these assignments.
                        this.comboName.SelectedIndex = 0;
                    }
                    else
                    {
                        this.comboName.SelectedIndex = this.m_nSelectChannel;
                    }
                    if (this.m_nSelectChannel == -1)
                    {
                        this.comboBoxChannel.SelectedIndex = 0;
                    }
                    else
                    {
                        this.comboBoxChannel.SelectedIndex = this.m_nSelectChannel;
                    }
                }
                // The XPath must match the element name exactly as spelled in schedule.xml.
                list = this.xmlDoc.SelectNodes("/schedules/hoilday");
                // The hoilday elements fill m_strHoliday below. When the file has none, the array
                // keeps its earlier contents.
                nNode = 0;
                foreach (XmlNode node2 in list)
                {
                    if (nNode == 0)
                    {
                        // The array is sized from the child count of the first hoilday element.
                        // Later elements write into the same rows starting at 0.
                        this.m_strHoliday = new string[node2.ChildNodes.Count, 4];
                    }
                    for (int k = 0; k < node2.ChildNodes.Count; k++)
                    {
                        // A child element name holds three parts split on '_'. For example
                        // "Mon_0315_1" gives weekday "Mon", date "0315" and repeat type "1". An
                        // element name with fewer than three parts makes the indexing below throw.
                        string[] arrParts = node2.ChildNodes[k].Name.ToString().Split(new char[] { '_' });
                        this.m_strHoliday[k, 0] = arrParts[1];
                        this.m_strHoliday[k, 1] = arrParts[0];
                        this.m_strHoliday[k, 2] = arrParts[2];
                        // Column 3 is the element's text, the name shown in the list.
                        this.m_strHoliday[k, 3] = node2.ChildNodes[k].InnerText;
                    }
                    nNode++;
                }
                // Reopens the month last shown in the calendar, or the current month the first
                // time.
                if (this.m_nSelectYear == -1)
                {
                    DateTime now = DateTime.Now;
                    this.DispMonthCalendar_Month(now.Year, now.Month);
                }
                else
                {
                    this.DispMonthCalendar_Month(this.m_nSelectYear, this.m_nSelectMonth);
                }
                // Unlocks the screen after a load; UpdateScheduleFile unlocks it again afterwards.
                this.ControlUsed(true);
            }
        }

        /// <summary>
        /// Fills the date box and shows whether the picked day already carries a holiday mark.
        /// </summary>
        private void monthCalendar1_DaySelected(object sender, Pabo.Calendar.DaySelectedEventArgs e)
        {
            // Uses the first selected day, and picks the weekday label below from its English
            // DayOfWeek name.
            DateTime time = DateTime.Parse(e.Days[0]);
            string strWeekday = "";
            if (time.DayOfWeek.ToString().Substring(0, 3) == "Sun")
            {
                strWeekday = Program.mainWnd.m_ResourceManager.GetString("SU_LB_SUN");
            }
            else if (time.DayOfWeek.ToString().Substring(0, 3) == "Mon")
            {
                strWeekday = Program.mainWnd.m_ResourceManager.GetString("SU_LB_MON");
            }
            else if (time.DayOfWeek.ToString().Substring(0, 3) == "Tue")
            {
                strWeekday = Program.mainWnd.m_ResourceManager.GetString("SU_LB_TUE");
            }
            else if (time.DayOfWeek.ToString().Substring(0, 3) == "Wed")
            {
                strWeekday = Program.mainWnd.m_ResourceManager.GetString("SU_LB_WED");
            }
            else if (time.DayOfWeek.ToString().Substring(0, 3) == "Thu")
            {
                strWeekday = Program.mainWnd.m_ResourceManager.GetString("SU_LB_THU");
            }
            else if (time.DayOfWeek.ToString().Substring(0, 3) == "Fri")
            {
                strWeekday = Program.mainWnd.m_ResourceManager.GetString("SU_LB_FRI");
            }
            else if (time.DayOfWeek.ToString().Substring(0, 3) == "Sat")
            {
                strWeekday = Program.mainWnd.m_ResourceManager.GetString("SU_LB_SAT");
            }
            else if (time.DayOfWeek.ToString().Substring(0, 3) == "Hol")
            {
                strWeekday = Program.mainWnd.m_ResourceManager.GetString("SU_LB_HOL");
            }
            // The "label,M/D" text written here is what Add, Edit and Remove split on ',' and '/'.
            // A weekday label containing either character would break that parse.
            string strDateText = strWeekday + "," + time.Month.ToString() + "/" + time.Day.ToString();
            this.textBoxDate.Text = strDateText;
            // Only DispMonthCalendar_Month adds marks, and a mark's colour gives the repeat type.
            Pabo.Calendar.DateItem[] dateInfo = this.monthCalendar1.GetDateInfo(time);
            // An unmarked day offers only Add and clears the form.
            if (dateInfo.GetLength(0) == 0)
            {
                this.comboBoxSelect.Text = "";
                this.textBoxName.Text = "";
                this.buttonHolidayAdd.Enabled = true;
                this.buttonHolidayEdit.Enabled = false;
                this.buttonHolidayRemove.Enabled = false;
            }
            else if (dateInfo[0].BackColor1 != Color.Gray)
            {
                // Reaching here means the mark is not Gray. A Gray mark skips this block and
                // leaves the form and buttons as they were.
                if (dateInfo[0].BackColor1 == Color.GreenYellow)
                {
                    this.comboBoxSelect.Text = Program.mainWnd.m_ResourceManager.GetString("SU_CB_EVERY_YEAR");
                }
                else if (dateInfo[0].BackColor1 == Color.Blue)
                {
                    this.comboBoxSelect.Text = Program.mainWnd.m_ResourceManager.GetString("SU_CB_EVERY_MONTH");
                }
                else if (dateInfo[0].BackColor1 == Color.Orange)
                {
                    this.comboBoxSelect.Text = Program.mainWnd.m_ResourceManager.GetString("SU_CB_EVERY_WEEK");
                }
                // There is no break, so the last matching holiday wins. An entry matches on month
                // and day, or on day alone, or on weekday alone, so a monthly or weekly entry can
                // supply the name for a yearly date.
                for (int i = 0; i < this.m_strHoliday.GetLength(0); i++)
                {
                    string strMonthDay = this.m_strHoliday[i, 0].Insert(2, "-");
                    string[] arrMonthDay = strMonthDay.Split(new char[] { '-' });
                    int nMonth = 0;
                    int nDay = 0;
                    int.TryParse(arrMonthDay[0], out nMonth);
                    int.TryParse(arrMonthDay[1], out nDay);
                    if ((nMonth == dateInfo[0].Date.Month) && (nDay == dateInfo[0].Date.Day))
                    {
                        this.textBoxName.Text = this.m_strHoliday[i, 3];
                    }
                    else if (nDay == dateInfo[0].Date.Day)
                    {
                        this.textBoxName.Text = this.m_strHoliday[i, 3];
                    }
                    else if (dateInfo[0].Date.DayOfWeek.ToString().Substring(0, 3) == this.m_strHoliday[i, 1])
                    {
                        this.textBoxName.Text = this.m_strHoliday[i, 3];
                    }
                }
                // A marked day can be edited or removed, but not added again.
                this.buttonHolidayAdd.Enabled = false;
                this.buttonHolidayEdit.Enabled = true;
                this.buttonHolidayRemove.Enabled = true;
            }
        }

        /// <summary>
        /// Remembers the shown month so a reload after a change reopens it.
        /// </summary>
        private void monthCalendar1_MonthChanged(object sender, Pabo.Calendar.MonthChangedEventArgs e)
        {
            this.m_nSelectYear = e.Year;
            this.m_nSelectMonth = e.Month;
            this.DispMonthCalendar_Month(e.Year, e.Month);
        }

        private void radioButtonEvent_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only event recording uses the pre- and post-alarm times.
        /// </summary>
        private void radioButtonEvent_Click(object sender, EventArgs e)
        {
            this.AlarmSetting_Enable(true);
        }

        private void radioButtonNon_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void radioButtonNon_Click(object sender, EventArgs e)
        {
            this.AlarmSetting_Enable(false);
        }

        private void radioButtonRecording_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void radioButtonRecording_Click(object sender, EventArgs e)
        {
            this.AlarmSetting_Enable(false);
        }

        /// <summary>
        /// Every hour column is 25 px wide in both grids. The day column takes the rest: for a 751
        /// px grid that is 751 - 24 * 25 - 3 = 148.
        /// </summary>
        private void ScheduleResize()
        {
            // 0x19 is 25 px, used for every hour column width and every row height.
            int nCellSize = 0x19;
            for (int i = 1; i < this.dataGridViewSchedule.Columns.Count; i++)
            {
                this.dataGridViewSchedule.Columns[i].Width = nCellSize;
                this.dataGridViewHol.Columns[i].Width = nCellSize;
            }
            // Starts from the grid's full width and subtracts every hour column, leaving the day
            // column's share.
            int nDayWidth = this.dataGridViewSchedule.Size.Width;
            for (int j = 0; j < this.dataGridViewSchedule.Columns.Count; j++)
            {
                if (this.dataGridViewSchedule.Columns[j].Name != "Day")
                {
                    nDayWidth -= this.dataGridViewSchedule.Columns[j].Width;
                }
            }
            this.dataGridViewSchedule.Columns[0].Width = nDayWidth - 3;
            for (int k = 0; k < this.dataGridViewSchedule.Rows.Count; k++)
            {
                this.dataGridViewSchedule.Rows[k].Height = nCellSize;
            }
            // 0xc3 is 195 px, of which seven 25 px rows take 175. With the designer top of 61 px,
            // the holiday row is then placed at 61 + 195 + 5 = 261 px.
            this.dataGridViewSchedule.Size = new Size(this.dataGridViewSchedule.Size.Width, 0xc3);
            // The holiday grid uses the same widths, so its hours line up under the schedule grid.
            this.dataGridViewHol.Columns[0].Width = nDayWidth - 3;
            this.dataGridViewHol.Rows[0].Height = nCellSize;
            this.dataGridViewHol.Size = new Size(this.dataGridViewSchedule.Size.Width, nCellSize);
            // Places the holiday row 5 px below the schedule grid.
            this.dataGridViewHol.Location = new Point(this.dataGridViewSchedule.Location.X, (this.dataGridViewSchedule.Location.Y + this.dataGridViewSchedule.Size.Height) + 5);
        }

        private void SetupSchedules_Resize(object sender, EventArgs e)
        {
            // ScheduleResize indexes columns and rows, so it runs only after the constructor has
            // built them.
            if (this.dataGridViewSchedule.Rows.Count > 0)
            {
                this.ScheduleResize();
            }
        }

        /// <summary>
        /// Asks the recorder for schedule.xml and locks the screen until UpdateScheduleFile or the
        /// timer releases it. Nothing happens when no server is selected.
        /// </summary>
        public void StartSchedule()
        {
            // With no selected server nothing is sent, and the screen stays usable.
            if (this.main.SelectedServer != null)
            {
                // DispServer must be set before either combo handler runs, because they build the
                // local file path from it.
                this.DispServer = this.main.SelectedServer;
                // Clearing the current cell leaves no selected cell covering a painted colour.
                this.dataGridViewSchedule.CurrentCell = null;
                this.dataGridViewHol.CurrentCell = null;
                this.main.SelectedServer.RequestXml = "schedule.xml";
                // The command is 1002 followed by the file name. UpdateScheduleMsg repeats the
                // same request on a 401 reply.
                this.main.netCmd.Send_RelayCommand(this.main.SelectedServer, "1002schedule.xml");
                this.ControlUsed(false);
            }
        }

        private void textBoxName_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Each prohibited entry is compared with the typed character as a one-character
            // string, so only single-character entries can match.
            for (int i = 0; i < this.main.m_strProhibitText.Length; i++)
            {
                if (e.KeyChar.ToString() == this.main.m_strProhibitText[i])
                {
                    e.Handled = true;
                }
            }
            // Backspace is always allowed, even past the length limit or after a
            // prohibited-character match.
            if (e.KeyChar == '\b')
            {
                e.Handled = false;
            }
            else if (!this.main.CheckTextLength(this.textBoxName.Text.Length, this.main.MAX_TEXT_LENGTH))
            {
                // For any other key, the host's length check on the current text length decides,
                // and a failed check drops the key.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Typing a name that is already listed selects that row and switches to Edit and Remove.
        /// Any other name offers only Add.
        /// </summary>
        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            // Compares the name cell of every listed row with the box text, exactly and
            // case-sensitively.
            bool bFound = false;
            int index = -1;
            for (int i = 0; i < this.dataGridViewHoliday.Rows.Count; i++)
            {
                if (this.dataGridViewHoliday.Rows[i].Cells[2].Value.ToString() == this.textBoxName.Text)
                {
                    bFound = true;
                    index = i;
                    break;
                }
            }
            if (bFound)
            {
                this.buttonHolidayAdd.Enabled = false;
                this.buttonHolidayEdit.Enabled = true;
                this.buttonHolidayRemove.Enabled = true;
                if (index >= 0)
                {
                    this.dataGridViewHoliday.Rows[index].Selected = true;
                }
            }
            else
            {
                // Without a match the list selection is cleared, so no row stays highlighted for
                // an unlisted name.
                this.dataGridViewHoliday.ClearSelection();
                this.buttonHolidayAdd.Enabled = true;
                this.buttonHolidayEdit.Enabled = false;
                this.buttonHolidayRemove.Enabled = false;
            }
        }

        /// <summary>
        /// Stopping first makes the timer fire once per lock; the next send restarts it.
        /// </summary>
        private void timer_ControlUsed(object sender, EventArgs e)
        {
            this.timer.Stop();
            this.ControlUsed(true);
        }

        /// <summary>
        /// Points this screen at the server's local copy of schedule.xml in the "IP_Port" folder.
        /// Load errors are logged and not rethrown.
        /// </summary>
        public void UpdateScheduleFile(NVRClient.Server.Server s, bool bDisplay)
        {
            // Same "IP_Port" folder layout that the combo handlers build.
            string strPath = "C:\\ProgramData\\\\NVR\\Remote\\" + s.IP + "_" + s.Port + @"\";
            this.DispServer = s;
            strPath = strPath + "schedule.xml";
            try
            {
                if (bDisplay)
                {
                    // Clearing the selection first means the reload's SelectedIndex assignment
                    // raises a change and repaints the grid. The change handlers overwrite the
                    // applied channel, which the reload selects again, so it is kept.
                    int nSelectChannel = this.m_nSelectChannel;
                    this.comboName.SelectedIndex = -1;
                    this.m_nSelectChannel = nSelectChannel;
                }
                // With bDisplay false nothing is loaded; only DispServer changes, and the screen
                // is unlocked below.
                if (bDisplay)
                {
                    this.LoadXML2Schedule(strPath);
                }
            }
            catch (Exception exception)
            {
                // Logs the message and stack trace to the debug output, then carries on.
                DebugView.Out(exception.Message + exception.StackTrace + Environment.NewLine);
            }
            // Runs even when loading threw, so the screen is never left locked.
            this.ControlUsed(true);
        }

        /// <summary>
        /// Handles the reply code, given as text, for a schedule send (1228) or a holiday send
        /// (1229), then unlocks the screen in both cases. Any other command number is ignored and
        /// leaves the lock to the timer.
        /// </summary>
        public void UpdateScheduleMsg(int cmd, string strRet)
        {
            switch (cmd)
            {
                // 0x4cc is 1228, the number that starts the Apply strings, and 0x4cd is 1229, the
                // number that starts the holiday strings.
                case 0x4cc:
                    // "401" requests the schedule file again so the screen reloads from the
                    // recorder. "-406" shows no message. "-1000" shows the busy message, and any
                    // other code shows the failure with that code.
                    if (strRet == "401")
                    {
                        // Asks for the file again instead of showing a message. ControlUsed(true)
                        // below still runs at once, so the screen is usable while that request is
                        // pending.
                        this.main.SelectedServer.RequestXml = "schedule.xml";
                        this.main.netCmd.Send_RelayCommand(this.main.SelectedServer, "1002schedule.xml");
                    }
                    else if (strRet != "-406")
                    {
                        if (strRet == "-1000")
                        {
                            // Messages appear only while this screen is waiting on a request, that
                            // is, while BControlUsed is false.
                            if (!this.BControlUsed)
                            {
                                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_SETUP_WORKING"));
                            }
                        }
                        else if (!this.BControlUsed)
                        {
                            MessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_FAILED") + ":" + strRet);
                        }
                    }
                    // Controls are re-enabled after every reply, including the error paths.
                    this.ControlUsed(true);
                    break;

                // Uses the same codes as the 1228 case, except that -406 gets no special handling
                // here, so it shows the failure message like any other code.
                case 0x4cd:
                    if (strRet == "401")
                    {
                        this.main.SelectedServer.RequestXml = "schedule.xml";
                        this.main.netCmd.Send_RelayCommand(this.main.SelectedServer, "1002schedule.xml");
                    }
                    else if (strRet == "-1000")
                    {
                        if (!this.BControlUsed)
                        {
                            TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_SETUP_WORKING"));
                        }
                    }
                    else if (!this.BControlUsed)
                    {
                        TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_FAILED") + ":" + strRet);
                    }
                    this.ControlUsed(true);
                    break;
            }
        }

        /// <summary>
        /// Marshals to the UI thread when needed, then sets both alarm combos together.
        /// </summary>
        private void AlarmSetting_Enable(bool bEnable)
        {
            if (base.InvokeRequired)
            {
                AlarmSetting_Enable_Invoke method = new AlarmSetting_Enable_Invoke(this.AlarmSetting_Enable);
                base.Invoke(method, new object[] { bEnable });
            }
            else
            {
                this.comboBoxPre.Enabled = bEnable;
                this.comboBoxPost.Enabled = bEnable;
            }
        }

        /// <summary>
        /// Sends a new holiday built from the date box, the name box and the repeat combo. It
        /// checks, in order, the connection, a non-empty name, a chosen repeat type and a name not
        /// already listed, and stops with a message at the first failure. This method does not
        /// change the list or the calendar itself.
        /// </summary>
        private void buttonHolidayAdd_Click(object sender, EventArgs e)
        {
            if ((this.main.SelectedServer == null) || !this.main.SelectedServer.bConnected)
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG2"));
            }
            else if (this.textBoxName.Text == "")
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_INPUT_HOLIDAY_NAME"));
            }
            else if (this.comboBoxSelect.SelectedIndex < 0)
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_INPUT_SELECT_EVERY"));
            }
            else
            {
                // Names are unique across the list because the list click and the name box both
                // find a holiday by its name.
                for (int i = 0; i < this.dataGridViewHoliday.Rows.Count; i++)
                {
                    if (this.dataGridViewHoliday.Rows[i].Cells[2].Value.ToString() == this.textBoxName.Text)
                    {
                        TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_INPUT_HOLIDAY_NAME_ALREADY"));
                        return;
                    }
                }
                string strName = this.textBoxName.Text;
                // textBoxDate must hold "label,M/D" as written by DaySelected or the list click.
                // Without a comma, arrDate[1] is out of range.
                string[] arrDate = this.textBoxDate.Text.Split(new char[] { ',' });
                string[] arrMonthDay = arrDate[1].Split(new char[] { '/' });
                int nMonth = 0;
                int nDay = 0;
                int.TryParse(arrMonthDay[0], out nMonth);
                int.TryParse(arrMonthDay[1], out nDay);
                // Month and day are padded to two digits each, so 3/15 gives "0315", the same MMDD
                // form read from the file.
                string strMMDD = string.Format("{0:00}", nMonth) + string.Format("{0:00}", nDay);
                string strWeekday = "";
                // The localized label before the comma is turned back into the three-letter key. A
                // holiday label or any other text matches none and sends an empty weekday field,
                // for example "1229Add,,0315,1,Name".
                if (arrDate[0] == Program.mainWnd.m_ResourceManager.GetString("SU_LB_SUN"))
                {
                    strWeekday = "Sun";
                }
                else if (arrDate[0] == Program.mainWnd.m_ResourceManager.GetString("SU_LB_MON"))
                {
                    strWeekday = "Mon";
                }
                else if (arrDate[0] == Program.mainWnd.m_ResourceManager.GetString("SU_LB_TUE"))
                {
                    strWeekday = "Tue";
                }
                else if (arrDate[0] == Program.mainWnd.m_ResourceManager.GetString("SU_LB_WED"))
                {
                    strWeekday = "Wed";
                }
                else if (arrDate[0] == Program.mainWnd.m_ResourceManager.GetString("SU_LB_THU"))
                {
                    strWeekday = "Thu";
                }
                else if (arrDate[0] == Program.mainWnd.m_ResourceManager.GetString("SU_LB_FRI"))
                {
                    strWeekday = "Fri";
                }
                else if (arrDate[0] == Program.mainWnd.m_ResourceManager.GetString("SU_LB_SAT"))
                {
                    strWeekday = "Sat";
                }
                // Example: "1229Add,Mon,0315,1,New Year". The repeat type is SelectedIndex + 1, so
                // yearly, monthly and weekly become 1, 2 and 3, the same codes stored in the file.
                // The name is the last field and follows four commas.
                string s = "1229Add," + strWeekday + "," + strMMDD + "," + ((this.comboBoxSelect.SelectedIndex + 1)).ToString() + "," + strName;
                // Holiday commands go out as raw UTF-8 bytes on the server socket, not through
                // Send_RelayCommand like the schedule.
                byte[] bytes = Encoding.UTF8.GetBytes(s);
                // SockIdx selects the server's socket. The byte count is the UTF-8 length, which
                // differs from the string length for non-ASCII names.
                NetRS.NET_SendCommand(this.main.SelectedServer.SockIdx, bytes, bytes.Length);
                // Locks the screen until the 1229 reply reaches UpdateScheduleMsg or the timer
                // fires.
                this.ControlUsed(false);
            }
        }

        /// <summary>
        /// Sends the form as a 1229Edt command, with the same fields and encoding as Add. Unlike
        /// Add, it does not compare the name with the list, and a missing repeat type shows the
        /// general failure message.
        /// </summary>
        private void buttonHolidayEdit_Click(object sender, EventArgs e)
        {
            if ((this.main.SelectedServer == null) || !this.main.SelectedServer.bConnected)
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG2"));
            }
            else if (this.textBoxName.Text == "")
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_INPUT_HOLIDAY_NAME"));
            }
            else if (this.comboBoxSelect.SelectedIndex < 0)
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_FAILED"));
            }
            else
            {
                // Parses the date box exactly as Add does, so it needs the same "label,M/D" text.
                string[] arrDate = this.textBoxDate.Text.Split(new char[] { ',' });
                string[] arrMonthDay = arrDate[1].Split(new char[] { '/' });
                int nMonth = 0;
                int nDay = 0;
                int.TryParse(arrMonthDay[0], out nMonth);
                int.TryParse(arrMonthDay[1], out nDay);
                string strMMDD = string.Format("{0:00}", nMonth) + string.Format("{0:00}", nDay);
                string strWeekday = "";
                if (arrDate[0] == Program.mainWnd.m_ResourceManager.GetString("SU_LB_SUN"))
                {
                    strWeekday = "Sun";
                }
                else if (arrDate[0] == Program.mainWnd.m_ResourceManager.GetString("SU_LB_MON"))
                {
                    strWeekday = "Mon";
                }
                else if (arrDate[0] == Program.mainWnd.m_ResourceManager.GetString("SU_LB_TUE"))
                {
                    strWeekday = "Tue";
                }
                else if (arrDate[0] == Program.mainWnd.m_ResourceManager.GetString("SU_LB_WED"))
                {
                    strWeekday = "Wed";
                }
                else if (arrDate[0] == Program.mainWnd.m_ResourceManager.GetString("SU_LB_THU"))
                {
                    strWeekday = "Thu";
                }
                else if (arrDate[0] == Program.mainWnd.m_ResourceManager.GetString("SU_LB_FRI"))
                {
                    strWeekday = "Fri";
                }
                else if (arrDate[0] == Program.mainWnd.m_ResourceManager.GetString("SU_LB_SAT"))
                {
                    strWeekday = "Sat";
                }
                // The name box text goes in unchanged as the last field.
                string s = "1229Edt," + strWeekday + "," + strMMDD + "," + ((this.comboBoxSelect.SelectedIndex + 1)).ToString() + "," + this.textBoxName.Text;
                byte[] bytes = Encoding.UTF8.GetBytes(s);
                NetRS.NET_SendCommand(this.main.SelectedServer.SockIdx, bytes, bytes.Length);
                this.ControlUsed(false);
            }
        }

        /// <summary>
        /// Sends the form as a 1229Rem command, field for field the same as Edit, so the date,
        /// weekday and repeat type are sent along with the name.
        /// </summary>
        private void buttonHolidayRemove_Click(object sender, EventArgs e)
        {
            if ((this.main.SelectedServer == null) || !this.main.SelectedServer.bConnected)
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG2"));
            }
            else if (this.textBoxName.Text == "")
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_INPUT_HOLIDAY_NAME"));
            }
            else if (this.comboBoxSelect.SelectedIndex < 0)
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_FAILED"));
            }
            else
            {
                string[] arrDate = this.textBoxDate.Text.Split(new char[] { ',' });
                string[] arrMonthDay = arrDate[1].Split(new char[] { '/' });
                int nMonth = 0;
                int nDay = 0;
                int.TryParse(arrMonthDay[0], out nMonth);
                int.TryParse(arrMonthDay[1], out nDay);
                string strMMDD = string.Format("{0:00}", nMonth) + string.Format("{0:00}", nDay);
                string strWeekday = "";
                if (arrDate[0] == Program.mainWnd.m_ResourceManager.GetString("SU_LB_SUN"))
                {
                    strWeekday = "Sun";
                }
                else if (arrDate[0] == Program.mainWnd.m_ResourceManager.GetString("SU_LB_MON"))
                {
                    strWeekday = "Mon";
                }
                else if (arrDate[0] == Program.mainWnd.m_ResourceManager.GetString("SU_LB_TUE"))
                {
                    strWeekday = "Tue";
                }
                else if (arrDate[0] == Program.mainWnd.m_ResourceManager.GetString("SU_LB_WED"))
                {
                    strWeekday = "Wed";
                }
                else if (arrDate[0] == Program.mainWnd.m_ResourceManager.GetString("SU_LB_THU"))
                {
                    strWeekday = "Thu";
                }
                else if (arrDate[0] == Program.mainWnd.m_ResourceManager.GetString("SU_LB_FRI"))
                {
                    strWeekday = "Fri";
                }
                else if (arrDate[0] == Program.mainWnd.m_ResourceManager.GetString("SU_LB_SAT"))
                {
                    strWeekday = "Sat";
                }
                // Same field order as Add and Edit; only the 1229Rem prefix differs.
                string s = "1229Rem," + strWeekday + "," + strMMDD + "," + ((this.comboBoxSelect.SelectedIndex + 1)).ToString() + "," + this.textBoxName.Text;
                byte[] bytes = Encoding.UTF8.GetBytes(s);
                NetRS.NET_SendCommand(this.main.SelectedServer.SockIdx, bytes, bytes.Length);
                this.ControlUsed(false);
            }
        }

        /// <summary>
        /// Delegates used to marshal calls onto the UI thread through Invoke.
        /// </summary>
        private delegate void AlarmSetting_Enable_Invoke(bool bEnable);

        private delegate void ControlUsed_Invoke(bool bUsed);

        private delegate void DispMonthCalendar_Month_Invoke(int nInputYear, int nInputMonth);

        private delegate void DisplayTable_Invoke(string[] data);

        private delegate void LoadXML2Schedule_Invoke(string path);
    }
}
