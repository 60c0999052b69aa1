/*
 * Decodes RDS groups from the shared RDS_data buffer into text on the form and into log files.
 * Bytes 2 and 3 of that buffer are read as block B, 4 and 5 as block C, and 6 and 7 as block D.
 * PS, RT and PTYN text arrive a few characters per group, so each decoder writes them into a
 * persistent buffer at the position block B gives, and the buffer keeps its contents between
 * calls; the alternative frequency list builds up the same way. Controls change only while Run is
 * 1, but buffers and log records are updated whatever Run is. The RT tag display methods cut their
 * text out of RT_temp, so they show whatever the RT decoder has stored so far.
 */
namespace wTerm {
    using Microsoft.VisualBasic.CompilerServices;
    using Microsoft.VisualBasic.FileIO;
    using System;
    using System.CodeDom.Compiler;
    using System.IO;
    using System.IO.Ports;
    using System.Management;
    using System.Text;
    using System.Windows.Forms;

    public partial class fwterm : Form
    {

        #region Basic RBDS Decoders
		
		#region RDS Group 0A
        /// <summary>
        /// Each call stores two PS characters from block D in PS_temp at the slot set by the
        /// segment address. It updates the music/speech, stereo, TP and TA labels from block B and
        /// collects alternative frequency codes from block C into af_array. The name is shown and
        /// logged only once the last slot arrives.
        /// </summary>
        private void Group0A()
        {
            int code;
            string path;
            byte segment = this.RDS_data[3];
            DateTime now = DateTime.Now;
			StreamWriter logFile;
            StringBuilder builder = new StringBuilder();
            // The log path is chosen in this order: a name just picked in the PS_RDS dialog, which
            // is also saved into settings.PSpath; PS.txt on the Desktop when no path is saved;
            // otherwise the saved path. With separate logs checked, a timestamp in SaveTimeFormat
            // is added to the file name.
            if (this.PS_Log_File_Name_Changed)
            {
                this.settings.PSpath = this.PS_RDS.FileName;
                if (this.saperateLogsToolStripMenuItem.Checked)
                {
                    // Only the ".txt" extension is cut; the timestamp goes before it.
                    path = WithoutTxt(this.PS_RDS.FileName) + now.ToString(this.SaveTimeFormat) + ".txt";
                }
                else
                {
                    path = this.PS_RDS.FileName;
                }
            }
            else if (this.settings.PSpath.Length == 0)
            {
                if (this.saperateLogsToolStripMenuItem.Checked)
                {
                    path = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\PS" + now.ToString(this.SaveTimeFormat) + ".txt";
                }
                else
                {
                    path = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\PS.txt";
                }
            }
            else if (this.saperateLogsToolStripMenuItem.Checked)
            {
                path = WithoutTxt(this.settings.PSpath) + now.ToString(this.SaveTimeFormat) + ".txt";
            }
            else
            {
                path = this.settings.PSpath;
            }

            if (this.PS_Log_Enabled)
            {
                // If the chosen folder no longer exists, the log falls back to the Desktop with
                // the same naming rule, so a missing folder does not stop logging.
                if (!Directory.Exists(Path.GetDirectoryName(path)))
                {
                    if (this.saperateLogsToolStripMenuItem.Checked)
                    {
                        path = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\PS" + now.ToString(this.SaveTimeFormat) + ".txt";
                    }
                    else
                    {
                        path = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\PS.txt";
                    }
                }
                // The header line is written only when the file is created, so repeated appends to
                // one file keep a single header, while each new timestamped file gets its own.
                if (!File.Exists(path))
                {
                    using (logFile = File.CreateText(path))
                    {
                        logFile.WriteLine("DATE, TIME, PS");
                    }
                }
            }

            // The low two bits of block B are the segment address, 0 to 3, and each segment
            // carries two characters. For example, segment 2 writes PS_temp[4] and PS_temp[5].
            segment = (byte)(segment & 3);
            this.PS_temp[segment * 2] = this.RDS_data[6];
            this.PS_temp[(segment * 2) + 1] = this.RDS_data[7];
            // Display waits for segment 3, so the other slots hold whatever the earlier segments
            // left there, including characters from a previous name if segments were missed.
            if ((segment == 3) && (this.Run == 1))
            {
                this.PS.Text = Encoding.ASCII.GetString(this.PS_temp);
            }
            if (segment == 3)
            {
                this.PS_string = Encoding.ASCII.GetString(this.PS_temp);
                // Spaces and line breaks are trimmed before AppendLine adds one line ending, so
                // every log record ends in exactly one line break.
                builder.AppendLine(this.PS_string.Trim(new char[] { ' ', '\r', '\n' }));
                this.presentPS = now.ToString(this.TimeFormat) + builder.ToString();
                // psWithoutTime is presentPS without its first 22 characters, padded at the end with
                // '\0' to the same length. If presentPS is 22 characters or shorter, it is all '\0'.
                char[] chars = this.presentPS.ToCharArray();
                char[] withoutTime = new char[chars.Length];
                for (int i = 22; i < chars.Length; i++)
                {
                    int index = i - 22;
                    withoutTime[index] = chars[i];
                }
                string psWithoutTime = new string(withoutTime);
				if (this.PS_Log_Enabled) {
					using (logFile = File.AppendText(path))
	                {
						// A name is logged only when psWithoutTime differs from the last logged one.
						// This ignores the leading 22 characters, so the time prefix alone never
						// causes a new record.
						if ((psWithoutTime != this.lastPSstr) && (psWithoutTime.Length > 24))
						{
							logFile.Write(this.presentPS);
	                        this.lastPSstr = psWithoutTime;
						}
	                }
				}
            }
            // Bit 3 of block B's low byte selects the music or speech label and is read from every
            // segment.
            if ((this.RDS_data[3] & 8) > 0)
            {
                if (this.Run == 1)
                {
                    this.MS.Text = "Music";
                }
            }
            else if (this.Run == 1)
            {
                this.MS.Text = "Speech";
            }
            // The stereo flag is read only on segment 3, because each segment's bit 2 carries a
            // different decoder identification flag.
            if (segment == 3)
            {
                if ((this.RDS_data[3] & 4) > 0)
                {
                    if (this.Run == 1)
                    {
                        this.DI.Text = "Stereo";
                    }
                }
                else if (this.Run == 1)
                {
                    this.DI.Text = "Mono";
                }
            }
            // TP is bit 10 of block B, which is bit 2 of its high byte, and TA is bit 4 of the low
            // byte.
            if (this.Run == 1)
            {
                if ((this.RDS_data[2] & 4) > 0)
                {
                    this.TP.Text = "ON";
                }
                else
                {

                    this.TP.Text = "OFF";
                }
                if ((this.RDS_data[3] & 0x10) > 0)
                {
                    this.TA.Text = "ON";
                }
                else
                {
                    this.TA.Text = "OFF";
                }
            }
            // A block C byte from 224 to 249 announces how many frequencies follow, 0 to 25, and
            // its partner byte is the first frequency. Any other byte is tested as a frequency
            // code on its own.
            code = this.RDS_data[4];
            if ((code >= 224) && (code <= 249))
            {
                // For example, 227 sets AF_count to 3. A partner byte of 1 becomes "87.6", since
                // (1 + 875) / 10 is 87.6, and 204 becomes "107.9".
                this.AF_count = code - 224;
                int firstCode = this.RDS_data[5];
                if ((firstCode > 0) && (firstCode <= 204))
                {
                    this.af_array[0] = (new decimal(firstCode + 875) / 10M).ToString("00.0");
                }
            }
            else
            {
                // Codes are stored only after a count header has set AF_count above zero. Codes
                // outside 1 to 204 are skipped and do not move AF_index.
                if ((code > 0) && (code <= 204) && (this.AF_count > 0))
                {
                    this.af_array[this.AF_index++] = (new decimal(code + 875) / 10M).ToString("00.0");
                }
                code = this.RDS_data[5];
                if ((code > 0) && (code <= 204) && (this.AF_count > 0))
                {
                    this.af_array[this.AF_index++] = (new decimal(code + 875) / 10M).ToString("00.0");
                }
            }
            // Slot 0 belongs to the header's first frequency, so the index wraps back to 1. With
            // AF_count 3, pairs fill slots 1 and 2, then AF_index reaches 3 and is reset to 1.
            if (this.AF_index >= this.AF_count)
            {
                this.AF_index = 1;
            }
            // A header announcing zero frequencies empties all 25 slots.
            if (this.AF_count == 0)
            {
                for (int j = 0; j < 25; j++)
                {
                    this.af_array[j] = "";
                }
            }
            // The 25 boxes line up one to one with af_array slots 0 to 24, the largest count a
            // header can give.
            TextBox[] boxes = new TextBox[] {
        this.tbAF0, this.tbAF1, this.tbAF2, this.tbAF3, this.tbAF4, this.tbAF5, this.tbAF6, this.tbAF7, this.tbAF8, this.tbAF9,
        this.tbAF10, this.tbAF11, this.tbAF12, this.tbAF13, this.tbAF14, this.tbAF15, this.tbAF16, this.tbAF17, this.tbAF18, this.tbAF19,
        this.tbAF20, this.tbAF21, this.tbAF22, this.tbAF23, this.tbAF24
     };
            if (this.Run == 1)
            {
                this.tbAfCount.Text = "# " + this.AF_count.ToString();
                // The first AF_count boxes show stored frequencies and the rest are blanked, so a
                // shorter list never leaves stale entries on screen.
                for (int k = 0; k < this.AF_count; k++)
                {
                    boxes[k].Text = this.af_array[k];
                }
                for (int m = this.AF_count; m < boxes.Length; m++)
                {
                    boxes[m].Text = "";
                }
            }
        }
		#endregion
		
		#region RDS Group 2A
        /// <summary>
        /// Each call copies four RT characters from blocks C and D into RT_temp at the segment's
        /// position, then decides whether the message is complete. A complete message is logged
        /// under the A or B flag, with a separate last-logged copy kept for each flag.
        /// </summary>
        private void Group2A()
        {
			int i, j;
            byte offset = this.RDS_data[3];
            byte[] buffer = new byte[0x40];
            string path;
            StringBuilder builderA = new StringBuilder();
            StringBuilder builderB = new StringBuilder();
            DateTime now = DateTime.Now;
			StreamWriter logFile;
            string textB;
            string textA;
            // The path is chosen with the same precedence and Desktop fallback as the PS log,
            // using RT_RDS, settings.RTpath and the RT file names.
            if (this.RT_Log_File_Name_Changed)
            {
                this.settings.RTpath = this.RT_RDS.FileName;
                if (this.saperateLogsToolStripMenuItem.Checked)
                {
                    path = WithoutTxt(this.RT_RDS.FileName) + now.ToString(this.SaveTimeFormat) + ".txt";
                }
                else
                {
                    path = this.RT_RDS.FileName;
                }
            }
            else if (this.settings.RTpath.Length == 0)
            {
                if (this.saperateLogsToolStripMenuItem.Checked)
                {
                    path = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\RT" + now.ToString(this.SaveTimeFormat) + ".txt";
                }
                else
                {
                    path = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\RT.txt";
                }
            }
            else if (this.saperateLogsToolStripMenuItem.Checked)
            {
                path = WithoutTxt(this.settings.RTpath) + now.ToString(this.SaveTimeFormat) + ".txt";
            }
            else
            {
                path = this.settings.RTpath;
            }
            if (this.RT_Log_Enabled)
            {
                if (!Directory.Exists(Path.GetDirectoryName(path)))
                {
                    if (this.saperateLogsToolStripMenuItem.Checked)
                    {
                        path = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\RT" + now.ToString(this.SaveTimeFormat) + ".txt";
                    }
                    else
                    {
                        path = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\RT.txt";
                    }
                }
                if (!File.Exists(path))
                {
                    using (logFile = File.CreateText(path))
                    {
                        logFile.WriteLine("DATE, TIME, RT");
                    }
                }
            }
            // Blocks C and D together carry four characters per segment.
            buffer[0] = this.RDS_data[4];
            buffer[1] = this.RDS_data[5];
            buffer[2] = this.RDS_data[6];
            buffer[3] = this.RDS_data[7];
            // The low four bits of block B give 16 segments of four bytes, which covers offsets 0
            // to 63. For example, segment 3 gives offset 12 and fills RT_temp[12] to RT_temp[15].
            offset = (byte)(offset & 15);
            offset = (byte)(offset * 4);
            for (i = 0; i < 4; i++)
            {
                this.RT_temp[offset + i] = buffer[i];
                // A carriage return ends the message, and every byte after it in RT_temp is zeroed
                // so a longer earlier message does not show through. Bytes from this group that
                // come after the return are still written at their own positions.
                if (buffer[i] == 13)
                {
                    for (j = offset + i + 1; j < this.RT_temp.Length; j++)
                    {
                        this.RT_temp[j] = 0;
                    }
                }
            }
            // RadioText_temp holds the whole buffer, zero bytes included, and is what the
            // completeness check and log record are built from.
            this.RadioText_temp = Encoding.ASCII.GetString(this.RT_temp);
            if (this.Run == 1)
            {
                // The display shows the carriage return as a space. TP is refreshed here too,
                // because group 2A also carries that bit.
                this.Radiotext.Text = Encoding.ASCII.GetString(this.RT_temp).Replace('\r', ' ');
                if ((this.RDS_data[2] & 4) > 0)
                {
                    this.TP.Text = "ON";
                }
                else
                {
                    this.TP.Text = "OFF";
                }
            }
            // Bit 4 of block B's low byte is the A/B flag, and it selects which branch handles the
            // message and which last-logged copy it is compared with.
            if ((this.RDS_data[3] & 0x10) > 0)
            {
                textB = null;
				if (this.Run == 1) {
					this.RadiotextAB_label.Text = "B";
				}
                // A message counts as complete when segment 15 (offset 60) arrives or any of the
                // four new bytes is a carriage return.
                if (((((offset == 60) || (this.RDS_data[4] == 13)) || ((this.RDS_data[5] == 13) || (this.RDS_data[6] == 13))) || (this.RDS_data[7] == 13)) && (this.RadioText_temp != string.Empty))
                {
                    // Trimming removes spaces, line breaks and the zero padding, then AppendLine
                    // adds one line ending. A length above 2 therefore means the trimmed text was
                    // not empty, given a two-character line ending.
                    builderB.AppendLine(this.RadioText_temp.Trim(new char[] { ' ', '\r', '\n', '\0' }));
                    textB = builderB.ToString();
                    // Messages whose first stored byte is a space are not logged.
                    if (this.RT_Log_Enabled && (this.RT_temp[0] != 0x20)) {
						using (logFile = File.AppendText(path))
	                    {
							if ((textB != this.lastRT_B) && (textB.Length > 2))
							{
								logFile.Write(now.ToString(this.TimeFormat) + textB);
								this.lastRT_B = textB;
							}
	                    }
					}
                }
            }
            else
            {
                textA = null;
				if (this.Run == 1){
					this.RadiotextAB_label.Text = "A";
				}
                // The A branch applies the same completeness test and logging rules as the B
                // branch, with the empty-text check moved inside.
                if ((((offset == 60) || (this.RDS_data[4] == 13)) || (this.RDS_data[5] == 13)) || ((this.RDS_data[6] == 13) || (this.RDS_data[7] == 13)))
                {
                    if (this.RadioText_temp != string.Empty)
                    {
                        builderA.AppendLine(this.RadioText_temp.Trim(new char[] { ' ', '\r', '\n', '\0' }));
                        textA = builderA.ToString();
                        if (this.RT_Log_Enabled && (this.RT_temp[0] != 0x20))
                        {
                            using (logFile = File.AppendText(path))
                            {
                                if ((textA != this.lastRT_A) && (textA.Length > 2))
                                {
                                    logFile.Write(now.ToString(this.TimeFormat) + textA);
                                    this.lastRT_A = textA;
                                }
                            }
                        }
                    }
                }
            }
        }
		#endregion
		
		#region RDS Group 3A
        /// <summary>
        /// Reads the application group type from block B and, only for the accepted types, records
        /// it in AID_group and the 16-bit value of block D in AID.
        /// </summary>
        private void Group3A() {
			
            byte groupType = this.RDS_data[3];
            // Bits 4 to 1 of block B's low byte hold the group type number, and bit 0, dropped
            // here, is the version. For example, 22 masks to 22 and shifts to 11.
            groupType = (byte)(groupType & 30);
            groupType = (byte)(groupType >> 1);
			
			// Types 5 to 9 and 11 to 13 fall through to storage, while 10 and every other value
			// return without changing AID_group or AID.
			switch (groupType)
            {
				case (5):
					{
						break;
					}
				case (6):
					{
						break;
					}
				case (7):
					{
						break;
					}
				case (8):
					{
						break;
					}
				case (9):
					{
						break;
					}
				case (10):
					{
						return;
					}
				case (11):
					{
						break;
					}
				case (12):
					{
						break;
					}
				case (13):
					{
						break;
					}
				default:
					{
						return;
					}
		    }
            this.AID_group = groupType;
		    // Block D's high byte is shifted into bits 15 to 8 and OR'd with its low byte. For
		    // example, 0x12 and 0x34 give AID 0x1234.
		    int highByte = this.RDS_data[6];
		    highByte = highByte << 8;
		    this.AID = this.RDS_data[7];
		    this.AID = this.AID | highByte;
		}
		#endregion
		
		#region RTP Tags
		/// <summary>
		/// Splits the fields of B, C and D into a toggle bit, a running bit and two tags, each
		/// stored as type, start and length. Tag 1's fields are read into RTP_tag1 and tag 2's into
		/// RTP_tag2, and each is shown while Run is 1.
		/// </summary>
		private void parse_RTP_packet(int B, int C, int D) {
            // The toggle bit is bit 4 of B and the running bit is bit 3, each stored as 0 or 1.
            if (((B & 16) >> 4) == 1) {
                this.RTP_toggle_bit = 1;
            }
            else {
                this.RTP_toggle_bit = 0;
            }
            if (((B & 8) >> 3) == 1) {
                this.RTP_run_bit = 1;
            }
            else {
                this.RTP_run_bit = 0;
            }
			
            // Tag 1's six-bit type joins B's low three bits with C's bits 15 to 13. Its start is
            // C's bits 12 to 7 and its length field is C's bits 6 to 1. For example, B = 0 and C =
            // 8210 give type 1, start 0 and length field 9.
            int type = ((B & 7) << 3) | ((C & 57344) >> 13);
            int start = (C & 8064) >> 7;
            int lengthField = (C & 126) >> 1;
            this.RTP_tag1[0] = type;
            this.RTP_tag1[1] = start;
            this.RTP_tag1[2] = lengthField;
            if (this.Run == 1) {
                this.Show_RTP1(this.RTP_tag1);
            }
			
            // Tag 2's type joins C's bit 0 with D's bits 15 to 11, and its start is D's bits 10 to
            // 5. Its length field has only five bits, D's bits 4 to 0, so it reaches at most 31,
            // where tag 1's reaches 63.
            type = ((C & 1) << 5) | ((D & 63488) >> 11);
            start = (D & 2016) >> 5;
            lengthField = D & 31;
            this.RTP_tag2[0] = type;
            this.RTP_tag2[1] = start;
            this.RTP_tag2[2] = lengthField;
            if (this.Run == 1) {
                this.Show_RTP2(this.RTP_tag2);
            }
        }

        /// <summary>
        /// Shows tag 1's type label, then copies its characters out of RT_temp into RTPTag1_Text.
        /// The label is set before any check, so it changes even when the text is left as it was.
        /// </summary>
        private void Show_RTP1(int[] data) {
            int i, type, start, length;
            byte[] buffer = new byte[0x40];
            type = data[0];
            start = data[1];
            // The stored length field counts one less than the number of characters, so a field of
            // 9 copies 10 bytes, RT_temp[start] to RT_temp[start + 9].
            length = data[2] + 1;
            switch (type) {
				case (0):
					{
						this.RTPTag1_Type_Text.Text = "           ";
						break;
					}
				case (1):
					{
						this.RTPTag1_Type_Text.Text = "01 Title   ";
						break;
					}
				case (2):
					{
						this.RTPTag1_Type_Text.Text = "02 Album   ";
						break;
					}
				case (3):
					{
						this.RTPTag1_Type_Text.Text = "03 Track # ";
						break;
					}
				case (4):
					{
						this.RTPTag1_Type_Text.Text = "04 Artist  ";
						break;
					}
				case (5):
					{
						this.RTPTag1_Type_Text.Text = "05 Compsition";
						break;
					}
				case (6):
					{
						this.RTPTag1_Type_Text.Text = "06 Movement";
						break;
					}
				case (7):
					{
						this.RTPTag1_Type_Text.Text = "07 Conductr";
						break;
					}
				case (8):
					{
						this.RTPTag1_Type_Text.Text = "08 Composer";
						break;
					}
				case (9):
					{
						this.RTPTag1_Type_Text.Text = "09 Band    ";
						break;
					}
				case (10):
					{
						this.RTPTag1_Type_Text.Text = "10 Comment ";
						break;
					}
				case (11):
					{
						this.RTPTag1_Type_Text.Text = "11 Genre   ";
						break;
					}
				case (12):
					{
						this.RTPTag1_Type_Text.Text = "12 News    ";
						break;
					}
				case (13):
					{
						this.RTPTag1_Type_Text.Text = "13 NewsLocl";
						break;
					}
				case (14):
					{
						this.RTPTag1_Type_Text.Text = "14 StckMrkt";
						break;
					}
				case (15):
					{
						this.RTPTag1_Type_Text.Text = "15 Sport   ";
						break;
					}
				case (16):
					{
						this.RTPTag1_Type_Text.Text = "16 Lottery ";
						break;
					}
				case (17):
					{
						this.RTPTag1_Type_Text.Text = "17 Horoscpe";
						break;
					}
				case (18):
					{
						this.RTPTag1_Type_Text.Text = "18 DailyDiversion";
						break;
					}
				case (19):
					{
						this.RTPTag1_Type_Text.Text = "19 Health  ";
						break;
					}
				case (20):
					{
						this.RTPTag1_Type_Text.Text = "20 Event   ";
						break;
					}
				case (21):
					{
						this.RTPTag1_Type_Text.Text = "21 Scene   ";
						break;
					}
				case (22):
					{
						this.RTPTag1_Type_Text.Text = "22 Cinema  ";
						break;
					}
				case (23):
					{
						this.RTPTag1_Type_Text.Text = "23 TV      ";
						break;
					}
				case (24):
					{
						this.RTPTag1_Type_Text.Text = "24 DateTime";
						break;
					}
				case (25):
					{
						this.RTPTag1_Type_Text.Text = "25 Weather ";
						break;
					}
				case (26):
					{
						this.RTPTag1_Type_Text.Text = "26 Traffic ";
						break;
					}
				case (27):
					{
						this.RTPTag1_Type_Text.Text = "27 Alarm   ";
						break;
					}
				case (28):
					{
						this.RTPTag1_Type_Text.Text = "28 Advertisement";
						break;
					}
				case (29):
					{
						this.RTPTag1_Type_Text.Text = "29 URL     ";
						break;
					}
				case (30):
					{
						this.RTPTag1_Type_Text.Text = "30 Other   ";
						break;
					}
				case (31):
					{
						this.RTPTag1_Type_Text.Text = "31 NmeShort";
						break;
					}
				case (32):
					{
						this.RTPTag1_Type_Text.Text = "32 Nme.Long";
						break;
					}
				case (33):
					{
						this.RTPTag1_Type_Text.Text = "33 ProgNow ";
						break;
					}
				case (34):
					{
						this.RTPTag1_Type_Text.Text = "34 ProgNext";
						break;
					}
				case (35):
					{
						this.RTPTag1_Type_Text.Text = "35 ProgPart";
						break;
					}
				case (36):
					{
						this.RTPTag1_Type_Text.Text = "36 ProgHost";
						break;
					}
				case (37):
					{
						this.RTPTag1_Type_Text.Text = "37 ProgEdit";
						break;
					}
				case (38):
					{
						this.RTPTag1_Type_Text.Text = "38 ProgFreq";
						break;
					}
				case (39):
					{
						this.RTPTag1_Type_Text.Text = "39 ProgHome";
						break;
					}
				case (40):
					{
						this.RTPTag1_Type_Text.Text = "40 ProgSubC";
						break;
					}
				case (41):
					{
						this.RTPTag1_Type_Text.Text = "41 PhoneHotline";
						break;
					}
				case (42):
					{
						this.RTPTag1_Type_Text.Text = "42 PhoneStudio";
						break;
					}
				case (43):
					{
						this.RTPTag1_Type_Text.Text = "43 PhoneOther";
						break;
					}
				case (44):
					{
						this.RTPTag1_Type_Text.Text = "44 SMSStudio";
						break;
					}
				case (45):
					{
						this.RTPTag1_Type_Text.Text = "45 SMSOther";
						break;
					}
				case (46):
					{
						this.RTPTag1_Type_Text.Text = "46 EmailHotline";
						break;
					}
				case (47):
					{
						this.RTPTag1_Type_Text.Text = "47 EmailStudio";
						break;
					}
				case (48):
					{
						this.RTPTag1_Type_Text.Text = "48 EmailOther";
						break;
					}
				case (49):
					{
						this.RTPTag1_Type_Text.Text = "49 MMSOther";
						break;
					}
				case (50):
					{
						this.RTPTag1_Type_Text.Text = "50 Chat    ";
						break;
					}
				case (51):
					{
						this.RTPTag1_Type_Text.Text = "51 ChatOther";
						break;
					}
				case (52):
					{
						this.RTPTag1_Type_Text.Text = "52 VoteQuestion";
						break;
					}
				case (53):
					{
						this.RTPTag1_Type_Text.Text = "53 VoteCenter";
						break;
					}
				case (54):
					{
						this.RTPTag1_Type_Text.Text = "           ";
						break;
					}
				case (55):
					{
						this.RTPTag1_Type_Text.Text = "           ";
						break;
					}
				case (56):
					{
						this.RTPTag1_Type_Text.Text = "           ";
						break;
					}
				case (57):
					{
						this.RTPTag1_Type_Text.Text = "           ";
						break;
					}
				case (58):
					{
						this.RTPTag1_Type_Text.Text = "           ";
						break;
					}
				case (59):
					{
						this.RTPTag1_Type_Text.Text = "59 Place   ";
						break;
					}
				case (60):
					{
						this.RTPTag1_Type_Text.Text = "60 Appointment";
						break;
					}
				case (61):
					{
						this.RTPTag1_Type_Text.Text = "61 Identifier";
						break;
					}
				case (62):
					{
						this.RTPTag1_Type_Text.Text = "62 Purchase";
						break;
					}
				case (63):
					{
						this.RTPTag1_Type_Text.Text = "63 Get_Data";
						break;
					}
				default:
					{
						this.RTPTag1_Type_Text.Text = "           ";
						break;
					}
            }
            // Type 0 leaves RTPTag1_Text unchanged.
            if (type == 0)
                return;
            // A tag reaching past the end of RT_temp also leaves the previous text in place.
            if ((start + length) > this.RT_temp.Length)
                return;
            for (i = 0; i < length; i++) {
                buffer[i] = this.RT_temp[i + start];
            }
            // The whole 64-byte buffer is decoded, so any bytes after the copied length are zero
            // characters in the shown text, and carriage returns appear as spaces.
            this.RTPTag1_Text.Text = Encoding.ASCII.GetString(buffer).Replace('\r', ' ');
        }

        /// <summary>
        /// Works like Show_RTP1, with tag 2's fields and controls.
        /// </summary>
        private void Show_RTP2(int[] data) {
            int i, type, start, length;
            byte[] buffer = new byte[0x40];
            type = data[0];
            start = data[1];
            length = data[2] + 1;
            switch (type) {
				case (0):
					{
						this.RTPTag2_Type_Text.Text = "           ";
						break;
					}
				case (1):
					{
						this.RTPTag2_Type_Text.Text = "01 Title   ";
						break;
					}
				case (2):
					{
						this.RTPTag2_Type_Text.Text = "02 Album   ";
						break;
					}
				case (3):
					{
						this.RTPTag2_Type_Text.Text = "03 Track # ";
						break;
					}
				case (4):
					{
						this.RTPTag2_Type_Text.Text = "04 Artist  ";
						break;
					}
				case (5):
					{
						this.RTPTag2_Type_Text.Text = "05 Compsition";
						break;
					}
				case (6):
					{
						this.RTPTag2_Type_Text.Text = "06 Movement";
						break;
					}
				case (7):
					{
						this.RTPTag2_Type_Text.Text = "07 Conductr";
						break;
					}
				case (8):
					{
						this.RTPTag2_Type_Text.Text = "08 Composer";
						break;
					}
				case (9):
					{
						this.RTPTag2_Type_Text.Text = "09 Band    ";
						break;
					}
				case (10):
					{
						this.RTPTag2_Type_Text.Text = "10 Comment ";
						break;
					}
				case (11):
					{
						this.RTPTag2_Type_Text.Text = "11 Genre   ";
						break;
					}
				case (12):
					{
						this.RTPTag2_Type_Text.Text = "12 News    ";
						break;
					}
				case (13):
					{
						this.RTPTag2_Type_Text.Text = "13 NewsLocl";
						break;
					}
				case (14):
					{
						this.RTPTag2_Type_Text.Text = "14 StckMrkt";
						break;
					}
				case (15):
					{
						this.RTPTag2_Type_Text.Text = "15 Sport   ";
						break;
					}
				case (16):
					{
						this.RTPTag2_Type_Text.Text = "16 Lottery ";
						break;
					}
				case (17):
					{
						this.RTPTag2_Type_Text.Text = "17 Horoscpe";
						break;
					}
				case (18):
					{
						this.RTPTag2_Type_Text.Text = "18 DailyDiversion";
						break;
					}
				case (19):
					{
						this.RTPTag2_Type_Text.Text = "19 Health  ";
						break;
					}
				case (20):
					{
						this.RTPTag2_Type_Text.Text = "20 Event   ";
						break;
					}
				case (21):
					{
						this.RTPTag2_Type_Text.Text = "21 Scene   ";
						break;
					}
				case (22):
					{
						this.RTPTag2_Type_Text.Text = "22 Cinema  ";
						break;
					}
				case (23):
					{
						this.RTPTag2_Type_Text.Text = "23 TV      ";
						break;
					}
				case (24):
					{
						this.RTPTag2_Type_Text.Text = "24 DateTime";
						break;
					}
				case (25):
					{
						this.RTPTag2_Type_Text.Text = "25 Weather ";
						break;
					}
				case (26):
					{
						this.RTPTag2_Type_Text.Text = "26 Traffic ";
						break;
					}
				case (27):
					{
						this.RTPTag2_Type_Text.Text = "27 Alarm   ";
						break;
					}
				case (28):
					{
						this.RTPTag2_Type_Text.Text = "28 Advertisement";
						break;
					}
				case (29):
					{
						this.RTPTag2_Type_Text.Text = "29 URL     ";
						break;
					}
				case (30):
					{
						this.RTPTag2_Type_Text.Text = "30 Other   ";
						break;
					}
				case (31):
					{
						this.RTPTag2_Type_Text.Text = "31 NmeShort";
						break;
					}
				case (32):
					{
						this.RTPTag2_Type_Text.Text = "32 Nme.Long";
						break;
					}
				case (33):
					{
						this.RTPTag2_Type_Text.Text = "33 ProgNow ";
						break;
					}
				case (34):
					{
						this.RTPTag2_Type_Text.Text = "34 ProgNext";
						break;
					}
				case (35):
					{
						this.RTPTag2_Type_Text.Text = "35 ProgPart";
						break;
					}
				case (36):
					{
						this.RTPTag2_Type_Text.Text = "36 ProgHost";
						break;
					}
				case (37):
					{
						this.RTPTag2_Type_Text.Text = "37 ProgEdit";
						break;
					}
				case (38):
					{
						this.RTPTag2_Type_Text.Text = "38 ProgFreq";
						break;
					}
				case (39):
					{
						this.RTPTag2_Type_Text.Text = "39 ProgHome";
						break;
					}
				case (40):
					{
						this.RTPTag2_Type_Text.Text = "40 ProgSubC";
						break;
					}
				case (41):
					{
						this.RTPTag2_Type_Text.Text = "41 PhoneHotline";
						break;
					}
				case (42):
					{
						this.RTPTag2_Type_Text.Text = "42 PhoneStudio";
						break;
					}
				case (43):
					{
						this.RTPTag2_Type_Text.Text = "43 PhoneOther";
						break;
					}
				case (44):
					{
						this.RTPTag2_Type_Text.Text = "44 SMSStudio";
						break;
					}
				case (45):
					{
						this.RTPTag2_Type_Text.Text = "45 SMSOther";
						break;
					}
				case (46):
					{
						this.RTPTag2_Type_Text.Text = "46 EmailHotline";
						break;
					}
				case (47):
					{
						this.RTPTag2_Type_Text.Text = "47 EmailStudio";
						break;
					}
				case (48):
					{
						this.RTPTag2_Type_Text.Text = "48 EmailOther";
						break;
					}
				case (49):
					{
						this.RTPTag2_Type_Text.Text = "49 MMSOther";
						break;
					}
				case (50):
					{
						this.RTPTag2_Type_Text.Text = "50 Chat    ";
						break;
					}
				case (51):
					{
						this.RTPTag2_Type_Text.Text = "51 ChatOther";
						break;
					}
				case (52):
					{
						this.RTPTag2_Type_Text.Text = "52 VoteQuestion";
						break;
					}
				case (53):
					{
						this.RTPTag2_Type_Text.Text = "53 VoteCenter";
						break;
					}
				case (54):
					{
						this.RTPTag2_Type_Text.Text = "           ";
						break;
					}
				case (55):
					{
						this.RTPTag2_Type_Text.Text = "           ";
						break;
					}
				case (56):
					{
						this.RTPTag2_Type_Text.Text = "           ";
						break;
					}
				case (57):
					{
						this.RTPTag2_Type_Text.Text = "           ";
						break;
					}
				case (58):
					{
						this.RTPTag2_Type_Text.Text = "           ";
						break;
					}
				case (59):
					{
						this.RTPTag2_Type_Text.Text = "59 Place   ";
						break;
					}
				case (60):
					{
						this.RTPTag2_Type_Text.Text = "60 Appointment";
						break;
					}
				case (61):
					{
						this.RTPTag2_Type_Text.Text = "61 Identifier";
						break;
					}
				case (62):
					{
						this.RTPTag2_Type_Text.Text = "62 Purchase";
						break;
					}
				case (63):
					{
						this.RTPTag2_Type_Text.Text = "63 Get_Data";
						break;
					}
				default:
					{
						this.RTPTag2_Type_Text.Text = "           ";
						break;
					}
            }
            if (type == 0)
                return;
            // The same range check as tag 1 keeps the copy inside RT_temp.
            if ((start + length) > this.RT_temp.Length)
                return;
            for (i = 0; i < length; i++) {
                buffer[i] = this.RT_temp[i + start];
            }
            this.RTPTag2_Text.Text = Encoding.ASCII.GetString(buffer).Replace('\r', ' ');
        }
		#endregion
		
		#region RDS Group 4A
        /// <summary>
        /// Decodes one group 4A: UTC hour and minute adjusted by the local offset in half hours,
        /// and the Modified Julian Day turned into a month/day/year date.
        /// </summary>
        private void Group4A() {
            byte month, day, hour, minute, bits;
            // The day number has 17 bits. Bits 1 and 0 of block B's low byte become bits 16 and
            // 15, and block C shifted right by one supplies bits 14 to 0.
            int mjd = this.RDS_data[4];
            mjd = (mjd << 8);
            mjd |= this.RDS_data[5];
            mjd = (mjd >> 1);
            int topBits = this.RDS_data[3] & 3;
            topBits = topBits << 15;
            mjd = mjd | topBits;
            mjd = mjd & 262143;
            // Block D bits 4..0 give the offset in half hours, and bit 5 is its sign. offsetHours is
            // its whole hours, as shown, and offsetMinutes its size in minutes. For example, code 11
            // is 5:30.
            bits = this.RDS_data[7];
            bits = (byte)(bits & 31);
            int offsetHours = bits / 2;
            int offsetMinutes = bits * 30;
            bool negative = false;
            if ((this.RDS_data[7] & 32) > 0) {
                offsetHours = offsetHours * -1;
                negative = true;
            }
            // The minute joins the low four bits of block D's high byte with the top two bits of
            // its low byte.
            bits = this.RDS_data[7];
            bits = (byte)(bits >> 6);
            minute = this.RDS_data[6];
            minute = (byte)(minute << 2);
            minute = (byte)(minute | bits);
            minute = (byte)(minute & 63);
            // The hour joins bit 0 of block C's low byte with the top four bits of block D's high
            // byte.
            bits = this.RDS_data[6];
            bits = (byte)(bits >> 4);
            hour = this.RDS_data[5];
            hour = (byte)(hour << 4);
            hour = (byte)(hour | bits);
            hour = (byte)(hour & 31);
            // minutes is the time of day, UTC and then local.
            int minutes = (hour * 60) + minute;
            // With a negative offset larger than the UTC time, the time is moved into the previous
            // day and the day number is decremented.
            if (negative) {
                // For example, UTC 01:00 with code 10 and the sign bit set gives 60 minutes, under
                // 300. This becomes 1500 with the day number lowered by one, and then 1200, which
                // is 20:00.
                if ((minutes >= 0) && (minutes < offsetMinutes)) {
                    minutes = minutes + 1440;
                    mjd = mjd - 1;
                }
                minutes -= offsetMinutes;
            }
            else {
                // For example, UTC 23:30 with code 4 gives 1410 + 240 = 1650 minutes.
                minutes += offsetMinutes;
            }
            // A time pushed past 23:59 wraps and advances the day number, so the date follows the
            // local time.
            if (minutes >= 1440) {
                minutes -= 1440;
                mjd++;
            }
            // The time prints as hours, a colon and two-digit minutes, followed by the signed
            // whole-hour offset, such as "20:00  (-05)".
            if (this.Run == 1) {
                this.TIME.Text = (minutes / 60) + ":" + (minutes % 60).ToString("00");
                this.TIME.Text += "  (" + offsetHours.ToString("00") + ")";
            }
            // jdTimesTen is ten times (MJD + 2400000.5). tenths therefore always comes out as 10,
            // so julianDay ends as MJD + 2400001. For example, MJD 60000 gives 2460001.
            long jdTimesTen = (mjd * 10) + 24000005;
            long julianDay = mjd + 2400000;
            int tenths = Convert.ToInt16((jdTimesTen - (julianDay * 10L)) + 5L);
            if (tenths >= 10) {
                tenths -= 10;
                julianDay += 1L;
            }
            // Integer arithmetic turns the day number into a Gregorian day, month and year. Every
            // division must stay integer division.
            long l = julianDay + 68569L;
            long n = (4L * l) / 146097L;
            l = l - (((146097L * n) + 3L) / 4L);
            // The conversion counts months from March. l is first the day within a 400-year cycle
            // and then within a 4-year cycle, year is the year inside that cycle, and n picks the
            // century.
            long year = (4000L * (l + 1L)) / 1461001L;
            l = l - ((1461L * year) / 4L) + 31L;
            // For example, julianDay 2460001 leaves l at 392, which gives a raw month of 12 and a
            // day of 392 - 367 = 25.
            month = Convert.ToByte((80L * l) / 2447L);
            day = Convert.ToByte(l - ((2447 * month) / 80));
            // A raw month of 11 or more gives l = 1, which moves the month back by 10 into January
            // or February and adds one to the year. For example, raw 12 becomes month 2.
            l = month / 11;
            month = Convert.ToByte(month + 2 - 12L * l);
            year = 100L * (n - 49L) + year + l;
            if (this.Run == 1) {
                this.DATE.Text = month.ToString("00") + "/" + day.ToString("00") + "/" + year;
            }
        }
		#endregion
		
		#region RDS Group 10A
        /// <summary>
        /// Stores four PTYN characters from blocks C and D in the first or second half of PTYN,
        /// then shows the whole buffer.
        /// </summary>
        private void Group10A() {
            byte i;
            byte offset = this.RDS_data[3];
            // Bit 0 of block B's low byte picks the half, so offset is 0 or 4.
            offset = (byte)(offset & 1);
            offset = (byte)(offset * 4);
            // Control bytes below 0x20 are replaced by spaces inside RDS_data itself, so anything
            // that reads these bytes later sees the spaces.
            for (i = 4; i < 8; i++) {
                if (this.RDS_data[i] < 0x20) {
                    this.RDS_data[i] = 0x20;
                }
            }
            this.PTYN[offset] = this.RDS_data[4];
            this.PTYN[offset + 1] = this.RDS_data[5];
            this.PTYN[offset + 2] = this.RDS_data[6];
            this.PTYN[offset + 3] = this.RDS_data[7];
            if (this.Run == 1) {
                // The other half keeps whatever an earlier group left there, so the shown text can
                // mix old and new characters until both halves have arrived.
                this.PTYN_Text.Text = Encoding.ASCII.GetString(this.PTYN);
            }
        }
		#endregion
		
		#region RDS Group Filtering
		/// <summary>
		/// Returns the Checked state of the GroupFilter box whose number equals group. Values 0 to
		/// 15 each have a box, and any other value returns false.
		/// </summary>
		private bool FilterThisGroup(byte group)
        {
            bool isChecked = false;
            switch (group)
            {
				
                case 0:
                    if (this.GroupFilter0.Checked)
                    {
                        isChecked = true;
                    }
                    break;

				case 1:
                    if (this.GroupFilter1.Checked)
					{
						isChecked = true;
					}
					break;

				case 2:
                    if (this.GroupFilter2.Checked)
                    {
                        isChecked = true;
                    }
                    break;
				
                case 3:
                    if (this.GroupFilter3.Checked)
                    {
                        isChecked = true;
                    }
                    break;

                case 4:
                    if (this.GroupFilter4.Checked)
                    {
                        isChecked = true;
                    }
                    break;

				case 5:
                    if (this.GroupFilter5.Checked)
					{
						isChecked = true;
					}
					break;

				case 6:
                    if (this.GroupFilter6.Checked)
                    {
                        isChecked = true;
                    }
                    break;
				
                case 7:
                    if (this.GroupFilter7.Checked)
                    {
                        isChecked = true;
                    }
                    break;

                case 8:
                    if (this.GroupFilter8.Checked)
                    {
                        isChecked = true;
                    }
                    break;

				case 9:
                    if (this.GroupFilter9.Checked)
					{
						isChecked = true;
					}
					break;

				case 10:
					if (this.GroupFilter10.Checked)
					{
						isChecked = true;
					}
					break;
				
                case 11:
                    if (this.GroupFilter11.Checked)
                    {
                        isChecked = true;
                    }
                    break;

                case 12:
                    if (this.GroupFilter12.Checked)
                    {
                        isChecked = true;
                    }
                    break;

				case 13:
                    if (this.GroupFilter13.Checked)
					{
						isChecked = true;
					}
					break;

				case 14:
					if (this.GroupFilter14.Checked)
					{
						isChecked = true;
					}
					break;
				
                case 15:
                    if (this.GroupFilter15.Checked)
                    {
                        isChecked = true;
                    }
                    break;

            }
            return isChecked;
        }
		#endregion
		
		#endregion
	}
}
