/*
 * Runs the receiver window. A background worker reads text lines from the chosen serial port. It
 * turns each four-block hex line into an eight-byte group and each HD line into a FIELD=text pair,
 * and posts them with BeginInvoke to ShowReceived and ShowReceivedHD on the UI thread.
 * ShowReceived updates the shared PI, PTY and group counters, logs the raw line and calls the
 * per-type decoders. Timers then repaint PI, call letters, PTY and group counts from that shared
 * state, but only while Run is 1. Settings are loaded in fwterm_Load, start the chosen logs in
 * fwterm_Shown, and are saved when the form closes.
 */
namespace wTerm {
    using PictureBoxLED16x16;
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.IO.Ports;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;

    public partial class fwterm : Form
    {

        public fwterm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// STAThread is required for a Windows Forms UI thread, whose dialogs use COM.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new fwterm());
        }

        #region Programme Types and Call Letters
        /// <summary>
        /// Both PTY tables hold 32 names indexed by the 5-bit PTY code, so PTY_code, which is
        /// masked with 31, is always a valid index.
        /// </summary>
        private static readonly string[] RBDS_PTY = new string[] {
            "None", "News", "Information", "Sports", "Talk", "Rock", "Classic Rock", "Adult Hits",
            "Soft Rock", "Top 40", "Country", "Oldies", "Soft", "Nostalgia", "Jazz", "Classical",
            "Rhythm and Blues", "Soft R & B", "Language", "Religious Music", "Religious Talk", "Personality", "Public", "College",
            "Spanish Talk", "Spanish Music", "Hip Hop", "Unassigned", "Unassigned", "Weather", "Emergency Test", "Emergency" };

        private static readonly string[] RDS_PTY = new string[] {
            "None", "News", "Current Affairs", "Information", "Sport", "Education", "Drama", "Culture",
            "Science", "Varied", "Pop Music", "Rock Music", "Easy Listening", "Light Classical", "Serious Classical", "Other Music",
            "Weather", "Finance", "Children's", "Social Affairs", "Religion", "Phone In", "Travel", "Leisure",
            "Jazz Music", "Country Music", "National Music", "Oldies Music", "Folk Music", "Documentary", "Alarm Test", "Alarm" };

        // NRSC-4: the three-letter calls, PI 0x9950 upward; null where no call is assigned.
        private static readonly string[] ThreeLetterCalls = new string[] {
            "KEX", "KFH", "KFI", "KGA", "KGO", "KGU", "KGW", "KGY", "KID", "KIT", "KJR", "KLO", "KLZ", "KMA", "KMJ", "KNX",
            "KOA", null, null, null, "KQV", "KSL", "KUJ", "KVI", "KWG", null, null, "KYW", null, "WBZ", "WDZ", "WEW",
            null, "WGL", "WGN", "WGR", null, "WHA", "WHB", "WHK", "WHO", null, "WIP", "WJR", "WKY", "WLS", "WLW", null,
            null, "WOC", null, "WOL", "WOR", null, null, null, "WWJ", "WWL", null, null, null, null, null, null,
            "KDB", "KGB", "KOY", "KPQ", "KSD", "KUT", "KXL", "KXO", null, "WBT", "WGH", "WGY", "WHP", "WIL", "WMC", "WMT",
            "WOI", "WOW", "WRR", "WSB", "WSM", "KBW", "KCY", "KDF", null, null, "KHQ", "KOB", null, null, null, null,
            null, null, null, "WIS", "WJW", "WJZ", null, null, null, "WRC" };

        /// <summary>
        /// The call letters of a PI code by the NRSC-4 rules, or "" for a PI that maps to none.
        /// AFxx stands for xx00 and Axyz for x0yz.
        /// </summary>
        private static string CallLetters(int pi)
        {
            // AFxx is tested first because it also matches the Axyz pattern; AF21 becomes 0x2100.
            if ((pi & 0xFF00) == 0xAF00)
            {
                pi = (pi & 0xFF) << 8;
            }
            else if ((pi & 0xF000) == 0xA000)
            {
                // Axyz moves the nibble x up four bits and drops the A: A123 becomes 0x1023.
                pi = ((pi & 0x0F00) << 4) | (pi & 0xFF);
            }
            // 0x1000 to 0x54A7 holds 17576 K calls and 0x54A8 to 0x994F holds 17576 W calls, one
            // for each of the 26^3 three-letter suffixes.
            if ((pi >= 0x1000) && (pi <= 0x994F))
            {
                // The index is read as three base-26 digits. For example, 0x2100 gives index 4352
                // = 6·676 + 11·26 + 10, so KGLK, and 0x994F gives 17575, so WZZZ.
                int index = (pi >= 0x54A8) ? (pi - 0x54A8) : (pi - 0x1000);
                return ((pi >= 0x54A8) ? "W" : "K") + (char)('A' + (index / 676)) + (char)('A' + ((index / 26) % 26)) + (char)('A' + (index % 26));
            }
            // The table covers PI 0x9950 to 0x99B9; 0x9961 lands on a null entry, so it yields "".
            if ((pi >= 0x9950) && (pi < 0x9950 + ThreeLetterCalls.Length))
            {
                return ThreeLetterCalls[pi - 0x9950] ?? "";
            }
            return "";
        }
        #endregion

        #region Form
        private void fwterm_Load(object sender, EventArgs e)
        {
            // The menu checks mirror the saved settings; the menu handlers below change both
            // together.
            this.rBDSNorthAmericaToolStripMenuItem.Checked = this.settings.RBDS;
            this.rDSEuropeToolStripMenuItem.Checked = !this.settings.RBDS;
            this.logPSToolStripMenuItem.Checked = this.settings.LogPS;
            this.logRTToolStripMenuItem.Checked = this.settings.LogRT;
            this.logRawRDSToolStripMenuItem.Checked = this.settings.LogRaw;
            this.logHDToolStripMenuItem.Checked = this.settings.LogHD;
            this.saperateLogsToolStripMenuItem.Checked = this.settings.Saperate;
            // The LEDs must exist before fwterm_Shown, which may press the log buttons, and
            // ToggleLog drives these LEDs.
            this.PS_LED = new PictureBoxLED(this.pictureBox1);
            this.RT_LED = new PictureBoxLED(this.pictureBox2);
            this.HD_LED = new PictureBoxLED(this.pictureBox3);
            this.Raw_LED = new PictureBoxLED(this.pictureBox4);
            // Sets all sixteen group filters to the select-all box's state, so the filters start
            // consistent with it.
            this.SelectAllcheckBox_CheckedChanged(sender, e);
        }

        private void fwterm_Shown(object sender, EventArgs e)
        {
            // Each chosen log-on-startup setting presses its log button once; Shown runs after
            // Load, so the LEDs are already built.
            if (this.settings.LogPS)
            {
                this.btnLogPS_Click(sender, e);
            }
            if (this.settings.LogRT)
            {
                this.btnLogRT_Click(sender, e);
            }
            if (this.settings.LogRaw)
            {
                this.btnLogRaw_Click(sender, e);
            }
            if (this.settings.LogHD)
            {
                this.btnLogHD_Click(sender, e);
            }
        }

        private void fwterm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing the port also ends the worker's read loop, which tests IsOpen.
            if ((this.serialPort1 != null) && this.serialPort1.IsOpen)
            {
                this.serialPort1.Close();
            }
            this.SaveSettings();
        }
        #endregion

        #region Receive Path
        private void comPortToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // With no ports present, the saved PortName stays unchanged.
            string[] ports = SerialPort.GetPortNames();
            if (ports.Length == 0)
            {
                MessageBox.Show("No device found.", "Select Device");
                return;
            }
            // Ports are ordered by PortNumberParser.ParsePortNumber, with PassThrough as the
            // tie-break key.
            ports = ports.OrderBy(new PortNumberParser().ParsePortNumber).ThenBy(PassThrough).ToArray();
            using (Form dialog = new Form())
            {
                ListBox list = new ListBox();
                Button ok = new Button();
                dialog.Text = "Select Device";
                dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
                dialog.ClientSize = new Size(220, 160);
                list.Dock = DockStyle.Fill;
                list.Items.AddRange(ports);
                // IndexOf returns -1 when the saved port is absent, and Math.Max turns that into
                // the first entry.
                list.SelectedIndex = Math.Max(0, Array.IndexOf(ports, this.settings.PortName));
                ok.Text = "OK";
                ok.Dock = DockStyle.Bottom;
                ok.DialogResult = DialogResult.OK;
                dialog.AcceptButton = ok;
                dialog.Controls.Add(list);
                dialog.Controls.Add(ok);
                // Only OK stores the choice; closing the dialog keeps the old PortName. No port is
                // opened here, since CONNECT reads PortName later.
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.settings.PortName = (string)list.SelectedItem;
                }
            }
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            // The same button disconnects: once the port is closed, the read loop leaves at its
            // next IsOpen check.
            if ((this.serialPort1 != null) && this.serialPort1.IsOpen)
            {
                this.serialPort1.Close();
                this.btnConnect.Text = "CONNECT";
                return;
            }
            if (this.settings.PortName.Length == 0)
            {
                MessageBox.Show("No device chosen: pick one under Settings > Select Device.", "CONNECT");
                return;
            }
            // An unplugged saved device gives a message here instead of an exception from Open.
            if (Array.IndexOf(SerialPort.GetPortNames(), this.settings.PortName) < 0)
            {
                MessageBox.Show("The device " + this.settings.PortName + " is not present.", "CONNECT");
                return;
            }
            // BaudRate is a string setting parsed here. ReadLine splits on CR LF, and the 500 ms
            // timeout lets the worker recheck IsOpen while no data comes.
            this.serialPort1 = new SerialPort(this.settings.PortName, int.Parse(this.settings.BaudRate));
            this.serialPort1.NewLine = "\r\n";
            this.serialPort1.ReadTimeout = 500;
            this.serialPort1.Open();
            this.btnConnect.Text = "DISCONNECT";
            // The read loop of a previous connection ends within its read timeout.
            while (this.backgroundWorker1.IsBusy)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            this.backgroundWorker1.RunWorkerAsync(this.serialPort1);
        }

        /// <summary>
        /// Reads the receiver's lines while the port is open and hands each group and HD line to
        /// the UI thread. The first group after CONNECT goes with boot set.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            SerialPort port = (SerialPort)e.Argument;
            bool boot = true;
            // The loop stops once the UI thread closes the port, or when a read fails with
            // anything but a timeout.
            while (port.IsOpen)
            {
                string line;
                try
                {
                    line = port.ReadLine().Trim();
                }
                catch (TimeoutException)
                {
                    // A timeout only means no line yet; looping again rechecks IsOpen.
                    continue;
                }
                catch (Exception)
                {
                    // Any other error, such as the port closing during ReadLine, ends the worker.
                    break;
                }
                // A group line is four space-separated blocks of exactly four hex digits: "54A8
                // 0400 E0CD 2020" gives the bytes 54 A8 04 00 E0 CD 20 20.
                string[] blocks = line.Split(' ');
                // A new array is made for each line because BeginInvoke runs ShowReceived later,
                // after the loop has moved on.
                byte[] value = new byte[8];
                bool group = blocks.Length == 4;
                for (int i = 0; group && (i < 4); i++)
                {
                    ushort block = 0;
                    // AllowHexSpecifier takes bare hex digits without a prefix. One bad block
                    // makes group false and ends the loop, and the array is not sent.
                    group = (blocks[i].Length == 4) && ushort.TryParse(blocks[i], NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out block);
                    value[i * 2] = (byte)(block >> 8);
                    value[(i * 2) + 1] = (byte)block;
                }
                if (group)
                {
                    // boot is cleared after the first group, so only the first group after each
                    // CONNECT clears the display.
                    this.BeginInvoke(new ShowReceivedDelegate(this.ShowReceived), value, boot);
                    boot = false;
                }
                else if (line.StartsWith("HD") && (line.IndexOf('=') > 0))
                {
                    this.BeginInvoke(new ShowReceivedHDDelegate(this.ShowReceivedHD), line);
                }
            }
        }

        /// <summary>
        /// Takes one group, high byte of block A first: counts it, keeps PI and PTY, shows and logs
        /// the raw line when its type passes the filter, and hands it to its decoder.
        /// </summary>
        private void ShowReceived(byte[] value, bool boot)
        {
            // A new connection starts from blank fields and zeroed counters.
            if (boot)
            {
                this.CLEAR_button_Click(this, EventArgs.Empty);
            }
            // RDS_data is filled before the parameterless decoders below are called.
            value.CopyTo(this.RDS_data, 0);
            int B = (this.RDS_data[2] << 8) | this.RDS_data[3];
            int C = (this.RDS_data[4] << 8) | this.RDS_data[5];
            int D = (this.RDS_data[6] << 8) | this.RDS_data[7];
            // Bits 15–12 of block B are the group type and bit 11 the version, so GroupCount keeps
            // 0A, 0B … 15B at indexes 0 to 31. For example, B = 0x2400 counts at index 4, which is
            // 2A.
            byte type = (byte)(B >> 12);
            int version = (B >> 11) & 1;
            this.GroupCount[(type * 2) + version]++;
            this.GroupSeen[type] = true;
            this.PI_code = (this.RDS_data[0] << 8) | this.RDS_data[1];
            // PTY is bits 9–5 of B: 0x04A0 >> 5 is 0x25, and 0x25 & 31 is 5, which is Rock in RBDS
            // and Education in RDS.
            this.PTY_code = (B >> 5) & 31;
            // Counting and the PI and PTY update happen for every group; the filter only decides
            // whether the raw line is shown and logged.
            if (this.FilterThisGroup(type))
            {
                string raw = this.PI_code.ToString("X4") + " " + B.ToString("X4") + " " + C.ToString("X4") + " " + D.ToString("X4");
                // Run gates only the display; the raw log goes on while paused.
                if (this.Run == 1)
                {
                    this.AddLine(this.RawRds, raw);
                }
                if (this.Raw_Log_Enabled)
                {
                    // Once a Save As name has been chosen, it overwrites the saved RawPath on
                    // every logged group.
                    if (this.Raw_Log_File_Name_Changed)
                    {
                        this.settings.RawPath = this.Raw_RDS.FileName;
                    }
                    this.WriteLog(this.settings.RawPath, "RAW", raw);
                }
            }
            // Only version A groups of these five types go to a decoder; B versions are only
            // counted.
            if (version == 0)
            {
                switch (type)
                {
                    case 0:
                        this.Group0A();
                        break;
                    case 2:
                        this.Group2A();
                        break;
                    case 3:
                        this.Group3A();
                        // In this 3A group, bits 4–1 of B name a group type; the AID line is shown
                        // when it equals the stored AID_group.
                        if ((this.Run == 1) && (this.AID_group == ((B & 30) >> 1)))
                        {
                            this.AddLine(this.ODA, "3A  " + this.AID_group + "A  AID " + this.AID.ToString("X4"));
                        }
                        break;
                    case 4:
                        this.Group4A();
                        break;
                    case 10:
                        this.Group10A();
                        break;
                }
            }
            // Type 5 groups and groups of the AID_group type, of either version, go to the ODA
            // box. AID_group 0, as after CLEAR, routes no type this way.
            if ((type == 5) || ((type == this.AID_group) && (this.AID_group != 0)))
            {
                if (this.Run == 1)
                {
                    // For example, a 5A group with C 1234 and D ABCD shows as "5A  1234 ABCD".
                    this.AddLine(this.ODA, (type + (version == 0 ? "A" : "B")).PadRight(4) + C.ToString("X4") + " " + D.ToString("X4"));
                }
                // Only an AID of 0x4BD7 sends the blocks on to parse_RTP_packet.
                if ((type == this.AID_group) && (this.AID == 0x4BD7))
                {
                    this.parse_RTP_packet(B, C, D);
                }
            }
        }

        /// <summary>
        /// Takes one HD line, FIELD=text: shows it on the HD Info tab and logs a value not yet logged.
        /// </summary>
        private void ShowReceivedHD(string value)
        {
            // The worker only passes lines with '=' after the first character; "HDTITLE=Blue
            // Train" splits into HDTITLE and "Blue Train".
            int index = value.IndexOf('=');
            string field = value.Substring(0, index);
            string text = value.Substring(index + 1);
            Label[] labels = new Label[] { this.hd_name, this.hd_slogan, this.hd_pty, this.hd_artist, this.hd_title, this.hd_album, this.hd_genre };
            // The labels and field names line up by position; an unknown field is ignored.
            int slot = Array.IndexOf(new string[] { "HDNAME", "HDSLOGAN", "HDPTY", "HDARTIST", "HDTITLE", "HDALBUM", "HDGENRE" }, field);
            if (slot < 0)
            {
                return;
            }
            // HDPTY carries a number, which is always shown with the RBDS names whatever the
            // region setting; a non-number or out-of-range value shows blank.
            if (slot == 2)
            {
                int pty;
                text = (int.TryParse(text, out pty) && (pty >= 0) && (pty < RBDS_PTY.Length)) ? RBDS_PTY[pty] : "";
            }
            if (this.Run == 1)
            {
                labels[slot].Text = text;
            }
            string last;
            // A value equal to the last one logged for its field is not logged again.
            if (this.HD_last.TryGetValue(field, out last) && (last == text))
            {
                return;
            }
            if (this.HD_Log_Enabled)
            {
                // HD_last is only updated while logging, so a value seen before START LOG is still
                // logged once the log starts.
                this.HD_last[field] = text;
                if (this.HD_Log_File_Name_Changed)
                {
                    this.settings.HDpath = this.HD_RDS.FileName;
                }
                this.WriteLog(this.settings.HDpath, "HD", field + ", " + text);
            }
        }

        private void tmrCheckComPorts_Tick(object sender, EventArgs e)
        {
            // If the open port's device has vanished from the system, the port is closed through
            // the CONNECT handler, which also resets the button text.
            if ((this.serialPort1 != null) && this.serialPort1.IsOpen && (Array.IndexOf(SerialPort.GetPortNames(), this.settings.PortName) < 0))
            {
                this.btnConnect_Click(sender, e);
            }
        }
        #endregion

        #region Displays
        /// <summary>
        /// Adds a line at the bottom of a box, keeps the last 20 and scrolls to the newest.
        /// </summary>
        private void AddLine(RichTextBox box, string line)
        {
            // After every call the box text ends in "\n", so the last piece of the split is the
            // new line. A box of 20 lines plus one gives 21 pieces, and the oldest is dropped.
            string[] lines = (box.Text + line).Split('\n');
            int first = Math.Max(0, lines.Length - 20);
            box.Text = string.Join("\n", lines, first, lines.Length - first) + "\n";
            box.SelectionStart = box.Text.Length;
            box.ScrollToCaret();
        }

        private void tmrRdsSync_Tick(object sender, EventArgs e)
        {
            if (this.Run != 1)
            {
                return;
            }
            // A PI_code of -1, set by CLEAR, blanks PI and call letters until a group arrives.
            this.PI.Text = (this.PI_code < 0) ? "" : this.PI_code.ToString("X4");
            // Call letters are derived only in RBDS mode.
            this.CallLetter.Text = ((this.PI_code < 0) || !this.settings.RBDS) ? "" : CallLetters(this.PI_code);
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < this.GroupCount.Length; i++)
            {
                if (this.GroupCount[i] > 0)
                {
                    // Index i is group type i/2, with A for even indexes: index 5 prints as "2B"
                    // padded to five characters, then its count.
                    builder.AppendLine(((i / 2) + ((i % 2 == 0) ? "A" : "B")).PadRight(5) + this.GroupCount[i]);
                }
            }
            this.Groups.Text = builder.ToString();
            this.MarkGroups();
        }

        /// <summary>
        /// Marks the Group0..Group15 labels of the types seen since the last call.
        /// </summary>
        private void MarkGroups()
        {
            Label[] marks = new Label[] {
                this.Group0, this.Group1, this.Group2, this.Group3, this.Group4, this.Group5, this.Group6, this.Group7,
                this.Group8, this.Group9, this.Group10, this.Group11, this.Group12, this.Group13, this.Group14, this.Group15 };
            // Clearing each flag after painting makes a label green only if its type arrived since
            // the previous call.
            for (int j = 0; j < marks.Length; j++)
            {
                marks[j].BackColor = this.GroupSeen[j] ? Color.LightGreen : SystemColors.Control;
                this.GroupSeen[j] = false;
            }
        }

        private void tmrPTYNSync_Tick(object sender, EventArgs e)
        {
            if ((this.Run == 1) && (this.PI_code >= 0))
            {
                // The PTY name follows the region menu from the next tick on.
                this.PTY.Text = (this.settings.RBDS ? RBDS_PTY : RDS_PTY)[this.PTY_code];
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
        }

        private void timer2_Tick(object sender, EventArgs e)
        {
            // Redrawing the four LEDs on each tick is what makes a blinking LED show its changes.
            this.PS_LED.LedDraw();
            this.RT_LED.LedDraw();
            this.HD_LED.LedDraw();
            this.Raw_LED.LedDraw();
        }
        #endregion

        #region Buttons
        private void btnRun_Click(object sender, EventArgs e)
        {
            // Run 1 shows decoded data and 0 freezes the displays. While paused, groups are still
            // counted, handed to the decoders and raw-logged.
            if (this.Run == 1)
            {
                this.Run = 0;
                this.btnRun.Text = "RUN RDS";
            }
            else
            {
                this.Run = 1;
                this.btnRun.Text = "PAUSE RDS";
            }
        }

        /// <summary>
        /// Blanks the decoded fields of the first two tabs and zeroes the decoder's buffers and
        /// counters.
        /// </summary>
        private void CLEAR_button_Click(object sender, EventArgs e)
        {
            // The ODA, RawRds and Groups boxes are cleared too, so AddLine starts again from an
            // empty box.
            Control[] fields = new Control[] {
                this.PI, this.CallLetter, this.PTY, this.PTYN_Text, this.PS, this.MS, this.DI, this.TP, this.TA,
                this.Radiotext, this.RadiotextAB_label, this.RTPTag1_Type_Text, this.RTPTag1_Text, this.RTPTag2_Type_Text,
                this.RTPTag2_Text, this.TIME, this.DATE, this.tbAfCount, this.RawRds, this.Groups, this.ODA };
            foreach (Control field in fields)
            {
                field.Text = "";
            }
            foreach (Control field in this.AFpanel.Controls)
            {
                field.Text = "";
            }
            Array.Clear(this.PS_temp, 0, this.PS_temp.Length);
            Array.Clear(this.RT_temp, 0, this.RT_temp.Length);
            Array.Clear(this.PTYN, 0, this.PTYN.Length);
            Array.Clear(this.GroupCount, 0, this.GroupCount.Length);
            Array.Clear(this.GroupSeen, 0, this.GroupSeen.Length);
            for (int i = 0; i < this.af_array.Length; i++)
            {
                this.af_array[i] = "";
            }
            this.AF_count = 0;
            this.AF_index = 1;
            // Zero AID and AID_group stop the ODA routing in ShowReceived until they are set
            // again.
            this.AID = 0;
            this.AID_group = 0;
            this.PI_code = -1;
            // GroupSeen was just cleared, so all sixteen labels repaint as unseen.
            this.MarkGroups();
        }

        private void SelectAllcheckBox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox[] filters = new CheckBox[] {
                this.GroupFilter0, this.GroupFilter1, this.GroupFilter2, this.GroupFilter3, this.GroupFilter4, this.GroupFilter5,
                this.GroupFilter6, this.GroupFilter7, this.GroupFilter8, this.GroupFilter9, this.GroupFilter10, this.GroupFilter11,
                this.GroupFilter12, this.GroupFilter13, this.GroupFilter14, this.GroupFilter15 };
            foreach (CheckBox filter in filters)
            {
                filter.Checked = this.SelectAllcheckBox.Checked;
            }
        }
        #endregion

        #region Logs
        /// <summary>
        /// The ".txt" extension cut from a log's file name, so that the day can go before it.
        /// </summary>
        private static string WithoutTxt(string file)
        {
            // Case is ignored, so "log.TXT" becomes "log"; a name without the extension is kept
            // whole.
            return file.EndsWith(".txt", StringComparison.OrdinalIgnoreCase) ? file.Substring(0, file.Length - 4) : file;
        }

        /// <summary>
        /// Appends one record to the raw or HD log by the path rule of Group0A: the chosen or saved
        /// path, else the Desktop as name.txt; with separate logs the day goes before ".txt". A new
        /// file starts with the header "DATE, TIME, name".
        /// </summary>
        private void WriteLog(string path, string name, string record)
        {
            DateTime now = DateTime.Now;
            // An empty path, or one whose folder is missing, falls back to the Desktop. A bare
            // file name has an empty folder part, so it falls back too.
            if ((path.Length == 0) || !Directory.Exists(Path.GetDirectoryName(path)))
            {
                path = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\" + name + ".txt";
            }
            if (this.saperateLogsToolStripMenuItem.Checked)
            {
                // One DateTime serves both the name and the record, so each record lands in the
                // file of the day it carries: test.txt becomes test, then the SaveTimeFormat day
                // text, then .txt.
                path = WithoutTxt(path) + now.ToString(this.SaveTimeFormat) + ".txt";
            }
            // The header goes only into a file that does not exist yet, so each new day file
            // starts with one.
            if (!File.Exists(path))
            {
                File.WriteAllText(path, "DATE, TIME, " + name + Environment.NewLine);
            }
            // Each record is prefixed with the time text from TimeFormat.
            File.AppendAllText(path, now.ToString(this.TimeFormat) + record + Environment.NewLine);
        }

        /// <summary>
        /// Turns a log on or off: the button's text follows, and its LED blinks while the log is on.
        /// </summary>
        private bool ToggleLog(bool enabled, Button button, IBitmapLED led)
        {
            // The new state is returned rather than stored, so each button handler keeps its own
            // flag.
            enabled = !enabled;
            button.Text = enabled ? "STOP LOG" : "START LOG";
            if (enabled)
            {
                led.BlinkEnable();
                led.LedOn();
            }
            else
            {
                led.BlinkDisable();
                led.LedOff();
            }
            return enabled;
        }

        private void btnLogPS_Click(object sender, EventArgs e)
        {
            this.PS_Log_Enabled = this.ToggleLog(this.PS_Log_Enabled, this.btnLogPS, this.PS_LED);
        }

        private void btnLogRT_Click(object sender, EventArgs e)
        {
            this.RT_Log_Enabled = this.ToggleLog(this.RT_Log_Enabled, this.btnLogRT, this.RT_LED);
        }

        private void btnLogRaw_Click(object sender, EventArgs e)
        {
            this.Raw_Log_Enabled = this.ToggleLog(this.Raw_Log_Enabled, this.btnLogRaw, this.Raw_LED);
        }

        private void btnLogHD_Click(object sender, EventArgs e)
        {
            this.HD_Log_Enabled = this.ToggleLog(this.HD_Log_Enabled, this.btnLogHD, this.HD_LED);
        }

        /// <summary>
        /// Asks for a text file to log to; true on OK.
        /// </summary>
        private bool SaveLogAs(SaveFileDialog dialog)
        {
            dialog.Filter = "Text files (*.txt)|*.txt";
            dialog.DefaultExt = "txt";
            return dialog.ShowDialog(this) == DialogResult.OK;
        }

        private void savePSLogAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The |= keeps the flag true once a name is chosen; a later cancelled dialog does not
            // undo it.
            this.PS_Log_File_Name_Changed |= this.SaveLogAs(this.PS_RDS);
        }

        private void saveRTLogAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.RT_Log_File_Name_Changed |= this.SaveLogAs(this.RT_RDS);
        }

        private void saveRawRDSLogAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Raw_Log_File_Name_Changed |= this.SaveLogAs(this.Raw_RDS);
        }

        private void saveHDLogAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.HD_Log_File_Name_Changed |= this.SaveLogAs(this.HD_RDS);
        }
        #endregion

        #region Menus
        private void saveSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SaveSettings();
        }

        /// <summary>
        /// Saves the settings. Mono writes a setting still at its default as an empty value, which
        /// comes back as "" (BaudRate) or fails (the flags), so each is set to itself first.
        /// </summary>
        private void SaveSettings()
        {
            foreach (System.Configuration.SettingsProperty property in this.settings.Properties)
            {
                this.settings[property.Name] = this.settings[property.Name];
            }
            this.settings.Save();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The version shown is the one stamped on this assembly.
            MessageBox.Show(this.Text + Environment.NewLine + "Version " + typeof(fwterm).Assembly.GetName().Version, "About");
        }

        private void rBDSNorthAmericaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The two region items are kept exclusive, and the timers pick up the new region at
            // their next tick.
            this.settings.RBDS = true;
            this.rBDSNorthAmericaToolStripMenuItem.Checked = true;
            this.rDSEuropeToolStripMenuItem.Checked = false;
        }

        private void rDSEuropeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.settings.RBDS = false;
            this.rBDSNorthAmericaToolStripMenuItem.Checked = false;
            this.rDSEuropeToolStripMenuItem.Checked = true;
        }

        private void logPSToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // These items only set the log-on-startup choice; fwterm_Shown acts on it at the next
            // start.
            this.settings.LogPS = this.logPSToolStripMenuItem.Checked = !this.logPSToolStripMenuItem.Checked;
        }

        private void logRTToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.settings.LogRT = this.logRTToolStripMenuItem.Checked = !this.logRTToolStripMenuItem.Checked;
        }

        private void logRawRDSToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.settings.LogRaw = this.logRawRDSToolStripMenuItem.Checked = !this.logRawRDSToolStripMenuItem.Checked;
        }

        private void logHDToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.settings.LogHD = this.logHDToolStripMenuItem.Checked = !this.logHDToolStripMenuItem.Checked;
        }

        private void saperateLogsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // WriteLog reads the menu item's check directly; the setting carries the choice to the
            // next start through fwterm_Load.
            this.settings.Saperate = this.saperateLogsToolStripMenuItem.Checked;
        }
        #endregion
    }
}
