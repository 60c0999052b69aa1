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
        /// Decodes one group 0A: two characters of the station name per call, plus the
        /// music/speech, stereo, TP and TA flags and the alternative-frequency list. RDS_data[2..3]
        /// hold block B, [4..5] block C and [6..7] block D, each high byte first.
        /// </summary>
        private void Group0A()
        {
            int num;
            string str;
            byte num2 = this.RDS_data[3];
            DateTime now = DateTime.Now;
			StreamWriter logFile;
            StringBuilder builder = new StringBuilder();
            // The log path comes from the first match: a newly chosen file, then the saved PSpath,
            // then the Desktop. With separate logs on, a timestamp from SaveTimeFormat is put
            // before ".txt".
            if (this.PS_Log_File_Name_Changed)
            {
                this.settings.PSpath = this.PS_RDS.FileName;
                if (this.saperateLogsToolStripMenuItem.Checked)
                {
                    // Only the ".txt" extension is cut; the timestamp goes before it.
                    str = WithoutTxt(this.PS_RDS.FileName) + now.ToString(this.SaveTimeFormat) + ".txt";
                }
                else
                {
                    str = this.PS_RDS.FileName;
                }
            }
            else if (this.settings.PSpath.Length == 0)
            {
                if (this.saperateLogsToolStripMenuItem.Checked)
                {
                    str = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\PS" + now.ToString(this.SaveTimeFormat) + ".txt";
                }
                else
                {
                    str = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\PS.txt";
                }
            }
            else if (this.saperateLogsToolStripMenuItem.Checked)
            {
                str = WithoutTxt(this.settings.PSpath) + now.ToString(this.SaveTimeFormat) + ".txt";
            }
            else
            {
                str = this.settings.PSpath;
            }

            if (this.PS_Log_Enabled)
            {
                // A bare file name gives an empty directory, which does not exist, so it also
                // falls back to the Desktop.
                if (!Directory.Exists(Path.GetDirectoryName(str)))
                {
                    if (this.saperateLogsToolStripMenuItem.Checked)
                    {
                        str = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\PS" + now.ToString(this.SaveTimeFormat) + ".txt";
                    }
                    else
                    {
                        str = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\PS.txt";
                    }
                }
                // The header line is written only when the file is first created. Later writes
                // append to it.
                if (!File.Exists(str))
                {
                    using (logFile = File.CreateText(str))
                    {
                        logFile.WriteLine("DATE, TIME, PS");
                    }
                }
            }

            // The low two bits of block B are the segment address 0..3. Segment n fills
            // PS_temp[2n] and [2n+1], so all 8 characters are in place once segment 3 arrives.
            num2 = (byte)(num2 & 3);
            this.PS_temp[num2 * 2] = this.RDS_data[6];
            this.PS_temp[(num2 * 2) + 1] = this.RDS_data[7];
            // Controls are updated only while Run is 1. Decoding state and logging carry on
            // regardless.
            if ((num2 == 3) && (this.Run == 1))
            {
                this.PS.Text = Encoding.ASCII.GetString(this.PS_temp);
            }
            if (num2 == 3)
            {
                this.PS_string = Encoding.ASCII.GetString(this.PS_temp).ToString();
                // AppendLine adds a line break after the trimmed name, so each logged record ends
                // its own line even though Write is used below.
                builder.AppendLine(this.PS_string.Trim(new char[] { ' ', '\r', '\n' }));
                this.presentPS = now.ToString(this.TimeFormat) + builder.ToString();
                // str2 is presentPS without its first 22 characters, padded at the end with '\0'
                // to the same length. If presentPS is 22 characters or shorter, str2 is all '\0'.
                char[] ch = this.presentPS.ToCharArray();
                char[] chArray2 = new char[ch.Length];
                for (int i = 0x16; i < ch.Length; i++)
                {
                    int index = i - 0x16;
                    chArray2[index] = ch[i];
                }
                string str2 = new string(chArray2);
				if (this.PS_Log_Enabled) {
					using (logFile = File.AppendText(str))
	                {
						// A name is logged only when str2 differs from the last logged one. This
						// ignores the leading 22 characters, so the time prefix alone never causes
						// a new record.
						if ((str2 != this.lastPSstr) && (str2.Length > 24))
						{
							logFile.Write(this.presentPS.ToString());
	                        this.lastPSstr = str2;
						}
	                }
				}
            }
            // Bit 3 of block B is the music/speech flag. It is read for every segment.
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
            // The decoder-info bit sent with segment 3 is the stereo flag. DI bits from other
            // segments are not shown.
            if (num2 == 3)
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
            if (this.Run == 1)
            {
                // Bit 10 of block B (bit 2 of its high byte) is the traffic-programme flag.
                if ((this.RDS_data[2] & 4) > 0)
                {
                    this.TP.Text = "ON";
                }
                else
                {

                    this.TP.Text = "OFF";
                }
                // Bit 4 of block B is the traffic-announcement flag.
                if ((this.RDS_data[3] & 0x10) > 0)
                {
                    this.TA.Text = "ON";
                }
                else
                {
                    this.TA.Text = "OFF";
                }
            }
            num = this.RDS_data[4];
            // Codes 224..249 in block C's high byte announce how many AFs follow (0..24). The
            // frequency in the low byte is kept in slot 0.
            if ((num >= 0xe0) && (num <= 0xf9))
            {
                this.AF_count = num - 0xe0;
                int num3 = this.RDS_data[5];
                if ((num3 > 0) && (num3 <= 0xcc))
                {
                    // Codes 1..204 map to (code + 875) / 10 MHz. For example, code 1 gives 87.6
                    // and code 204 gives 107.9. Other codes are not stored.
                    decimal num4 = new decimal(num3 + 0x36b) / 10M;
                    str = num4.ToString("00.0");
                    this.af_array[0] = str;
                }
            }
            else
            {
                if ((num > 0) && (num <= 0xcc) && (this.AF_count > 0))
                {
                    decimal num5 = new decimal(num + 0x36b) / 10M;
                    str = num5.ToString("00.0");
                    // Frequencies that follow the header fill slots from AF_index upward, two per
                    // group at most.
                    this.af_array[this.AF_index++] = str;
                }
                num = this.RDS_data[5];
                if ((num > 0) && (num <= 0xcc) && (this.AF_count > 0))
                {
                    decimal num6 = new decimal(num + 0x36b) / 10M;
                    str = num6.ToString("00.0");
                    this.af_array[this.AF_index++] = str;
                }
            }
            // AF_index restarts at 1, not 0, because slot 0 holds the frequency sent with the
            // count header.
            if (this.AF_index >= this.AF_count)
            {
                this.AF_index = 1;
            }
            // A count of 0 (code 224) blanks all 25 slots. The clearing loop and the 25 text boxes
            // below depend on the array holding at least 25 entries.
            if (this.AF_count == 0)
            {
                for (int j = 0; j < 0x19; j++)
                {
                    this.af_array[j] = "";
                }
            }
            TextBox[] objArray = new TextBox[] {
        this.tbAF0, this.tbAF1, this.tbAF2, this.tbAF3, this.tbAF4, this.tbAF5, this.tbAF6, this.tbAF7, this.tbAF8, this.tbAF9,
        this.tbAF10, this.tbAF11, this.tbAF12, this.tbAF13, this.tbAF14, this.tbAF15, this.tbAF16, this.tbAF17, this.tbAF18, this.tbAF19,
        this.tbAF20, this.tbAF21, this.tbAF22, this.tbAF23, this.tbAF24
     };
            if (this.Run == 1)
            {
                this.tbAfCount.Text = "# " + this.AF_count.ToString();
                // Only the first AF_count boxes show frequencies. The rest are cleared, so
                // lowering the count leaves no stale entries.
                for (int k = 0; k < this.AF_count; k++)
                {
                    objArray[k].Text = this.af_array[k].ToString();
                }
                for (int m = this.AF_count; m < objArray.Length; m++)
                {
                    objArray[m].Text = "";
                }
            }
        }
		#endregion
		
		#region RDS Group 2A
        /// <summary>
        /// Decodes one group 2A: four RadioText characters per call into the 64-byte RT_temp. It
        /// logs the text once a message ends, deduplicated separately for the A and B flag states.
        /// </summary>
        private void Group2A()
        {
			int i, j;
            byte upperBits = this.RDS_data[3];
            byte[] buffer = new byte[0x40];
            string str;
            StringBuilder builderA = new StringBuilder();
            StringBuilder builderB = new StringBuilder();
            DateTime now = DateTime.Now;
			StreamWriter logFile;
            string str2;
            string str3;
            if (this.RT_Log_File_Name_Changed)
            {
                this.settings.RTpath = this.RT_RDS.FileName;
                if (this.saperateLogsToolStripMenuItem.Checked)
                {
                    str = WithoutTxt(this.RT_RDS.FileName) + now.ToString(this.SaveTimeFormat) + ".txt";
                }
                else
                {
                    str = this.RT_RDS.FileName;
                }
            }
            else if (this.settings.RTpath.Length == 0)
            {
                if (this.saperateLogsToolStripMenuItem.Checked)
                {
                    str = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\RT" + now.ToString(this.SaveTimeFormat) + ".txt";
                }
                else
                {
                    str = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\RT.txt";
                }
            }
            else if (this.saperateLogsToolStripMenuItem.Checked)
            {
                str = WithoutTxt(this.settings.RTpath) + now.ToString(this.SaveTimeFormat) + ".txt";
            }
            else
            {
                str = this.settings.RTpath;
            }
            if (this.RT_Log_Enabled)
            {
                if (!Directory.Exists(Path.GetDirectoryName(str)))
                {
                    if (this.saperateLogsToolStripMenuItem.Checked)
                    {
                        str = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\RT" + now.ToString(this.SaveTimeFormat) + ".txt";
                    }
                    else
                    {
                        str = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\RT.txt";
                    }
                }
                if (!File.Exists(str))
                {
                    using (logFile = File.CreateText(str))
                    {
                        logFile.WriteLine("DATE, TIME, RT");
                    }
                }
            }
            // Blocks C and D carry the four characters, high byte first.
            buffer[0] = this.RDS_data[4];
            buffer[1] = this.RDS_data[5];
            buffer[2] = this.RDS_data[6];
            buffer[3] = this.RDS_data[7];
            // The low four bits of block B give segment 0..15. Times 4 this is the offset 0..60
            // into RT_temp. For example, segment 14 starts at 56.
            upperBits = (byte)(upperBits & 15);
            upperBits = (byte)(upperBits * 4);
            for (i = 0; i < 4; i++)
            {
                this.RT_temp[upperBits + i] = buffer[i];
                // A carriage return ends the text. Every byte after it, up to 63, is zeroed so
                // leftovers of a longer earlier message do not show.
                if (buffer[i] == 13)
                {
                    for (j = upperBits + i + 1; j < 0x40; j++)
                    {
                        this.RT_temp[j] = 0;
                    }
                }
            }
            this.RadioText_temp = Encoding.ASCII.GetString(this.RT_temp);
            if (this.Run == 1)
            {
                // The carriage return is shown as a space. Zeroed bytes stay in the string as
                // '\0'.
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
            // Bit 4 of block B is the text A/B flag. Each flag state keeps its own last-logged
            // text, so switching between them does not suppress a record.
            if ((this.RDS_data[3] & 0x10) > 0)
            {
                str2 = null;
				if (this.Run == 1) {
					this.RadiotextAB_label.Text = "B";
				}
                // A message counts as complete when segment 15 (offset 60) arrives or any of the
                // four new bytes is a carriage return.
                if (((((upperBits == 60) || (this.RDS_data[4] == 13)) || ((this.RDS_data[5] == 13) || (this.RDS_data[6] == 13))) || (this.RDS_data[7] == 13)) && (this.RadioText_temp.ToString() != string.Empty))
                {
                    builderB.AppendLine(this.RadioText_temp.Trim(new char[] { ' ', '\r', '\n', '\0' }));
                    str2 = builderB.ToString();
                    // Nothing is logged while the first character of RT_temp is a space.
                    if (this.RT_Log_Enabled && (this.RT_temp[0] != 0x20)) {
						using (logFile = File.AppendText(str))
	                    {
							// AppendLine adds the two-character Windows line break, so Length > 2
							// skips a record that is only that break.
							if ((str2 != this.lastRT_B) && (str2.Length > 2))
							{
								logFile.Write(now.ToString(this.TimeFormat) + str2.ToString());
								this.lastRT_B = str2;
							}
	                    }
					}
                }
            }
            else
            {
                str3 = null;
				if (this.Run == 1){
					this.RadiotextAB_label.Text = "A";
				}
                if ((((upperBits == 60) || (this.RDS_data[4] == 13)) || (this.RDS_data[5] == 13)) || ((this.RDS_data[6] == 13) || (this.RDS_data[7] == 13)))
                {
                    if (this.RadioText_temp.ToString() != string.Empty)
                    {
                        builderA.AppendLine(this.RadioText_temp.Trim(new char[] { ' ', '\r', '\n', '\0' }));
                        str3 = builderA.ToString();
                        if (this.RT_Log_Enabled && (this.RT_temp[0] != 0x20))
                        {
                            using (logFile = File.AppendText(str))
                            {
                                if ((str3 != this.lastRT_A) && (str3.Length > 2))
                                {
                                    logFile.Write(now.ToString(this.TimeFormat) + str3.ToString());
                                    this.lastRT_A = str3;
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
        /// Decodes one group 3A: it records which group type carries an application and that
        /// application's AID.
        /// </summary>
        private void Group3A() {
			
            byte upperBits = this.RDS_data[3];
            // Bits 4..1 of block B give the application group type 0..15. Bit 0 is not used.
            upperBits = (byte)(upperBits & 30);
            upperBits = (byte)(upperBits >> 1);
			
			// Only types 5..9 and 11..13 are accepted. Type 10 and every other value leave
			// AID_group and AID unchanged.
			switch (upperBits)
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
            this.AID_group = upperBits;
		    // The AID is block D taken as one 16-bit value. AID_group and AID are always updated
		    // together.
		    int lowBits = this.RDS_data[6];
		    lowBits = lowBits << 8;
		    this.AID = this.RDS_data[7];
		    this.AID = this.AID | lowBits;
		}
		#endregion
		
		#region RTP Tags
		/// <summary>
		/// Splits an RT+ payload into two tags of {content type, start, length field}. Only the low
		/// five bits of B are read: bit 4 is the toggle bit and bit 3 the running bit.
		/// </summary>
		private void parse_RTP_packet(int B, int C, int D) {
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
			
            // Tag 1: the type is bits 2..0 of B joined with bits 15..13 of C (0..63). The start is
            // C bits 12..7, and the length field is C bits 6..1. For example, B=0 and C=0x250A
            // give type 1, start 10 and length field 5.
            int A = ((B & 7) << 3) | ((C & 57344) >> 13);
            int d1 = (C & 8064) >> 7;
            int d2 = (C & 126) >> 1;
            this.RTP_tag1[0] = A;
            this.RTP_tag1[1] = d1;
            this.RTP_tag1[2] = d2;
            if (this.Run == 1) {
                this.Show_RTP1(this.RTP_tag1);
            }
			
            // Tag 2: the type is bit 0 of C joined with bits 15..11 of D. The start is D bits
            // 10..5, and the length field is D bits 4..0, so only 0..31.
            A = ((C & 1) << 5) | ((D & 63488) >> 11);
            d1 = (D & 2016) >> 5;
            d2 = D & 31;
            this.RTP_tag2[0] = A;
            this.RTP_tag2[1] = d1;
            this.RTP_tag2[2] = d2;
            if (this.Run == 1) {
                this.Show_RTP2(this.RTP_tag2);
            }
        }

        /// <summary>
        /// Shows tag 1 as a type label and the text it marks inside the current RadioText in
        /// RT_temp.
        /// </summary>
        private void Show_RTP1(int[] data) {
            int num, num2, num3, num4;
            byte[] buffer = new byte[0x40];
            num2 = data[0];
            num3 = data[1];
            // The length field counts one less than the number of characters. Field 5 means 6
            // characters.
            num4 = data[2] + 1;
            // Maps the 6-bit content type to a fixed label. Types 0 and 54..58 show blanks.
            switch (num2) {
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
            // Type 0 leaves the previously shown tag text in place.
            if (num2 == 0)
                return;
            // Start plus length must stay within the 64 bytes of RT_temp. Otherwise the text is
            // not updated. For example, start 60 with 6 characters is rejected.
            if ((num3 + num4) > 64)
                return;
            // The rest of the 64-byte buffer stays zero, so the shown string ends in '\0'
            // characters.
            for (num = 0; num < num4; num++) {
                buffer[num] = this.RT_temp[num + num3];
            }
            this.RTPTag1_Text.Text = Encoding.ASCII.GetString(buffer).Replace('\r', ' ');
        }

        /// <summary>
        /// Same as Show_RTP1 for tag 2. Its 5-bit length field allows at most 32 characters.
        /// </summary>
        private void Show_RTP2(int[] data) {
            int num, num2, num3, num4;
            byte[] buffer = new byte[0x40];
            num2 = data[0];
            num3 = data[1];
            num4 = data[2] + 1;
            switch (num2) {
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
            if (num2 == 0)
                return;
            if ((num3 + num4) > 64)
                return;
            for (num = 0; num < num4; num++) {
                buffer[num] = this.RT_temp[num + num3];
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
            byte num, num2, num3, num4, num5;
            // The MJD is 17 bits: the two low bits of block B are its top bits and block C shifted
            // right by one supplies the rest.
            int num6 = this.RDS_data[4];
            num6 = (num6 << 8);
            num6 |= this.RDS_data[5];
            num6 = (num6 >> 1);
            int num7 = this.RDS_data[3] & 3;
            num7 = num7 << 15;
            num6 = num6 | num7;
            num6 = num6 & 262143;
            // Block D bits 4..0 give the offset in half hours, and bit 5 is its sign. num7 is its
            // whole hours, as shown, and num8 its size in minutes. For example, code 11 is 5:30.
            num5 = this.RDS_data[7];
            num5 = (byte)(num5 & 31);
            num7 = num5 / 2;
            int num8 = num5 * 30;
            bool flag = false;
            if ((this.RDS_data[7] & 32) > 0) {
                num7 = num7 * -1;
                flag = true;
            }
            // The minute is block D bits 11..6 (0..63).
            num5 = this.RDS_data[7];
            num5 = (byte)(num5 >> 6);
            num4 = this.RDS_data[6];
            num4 = (byte)(num4 << 2);
            num4 = (byte)(num4 | num5);
            num4 = (byte)(num4 & 63);
            // The hour is block C bit 0 joined with block D bits 15..12 (0..31).
            num5 = this.RDS_data[6];
            num5 = (byte)(num5 >> 4);
            num3 = this.RDS_data[5];
            num3 = (byte)(num3 << 4);
            num3 = (byte)(num3 | num5);
            num3 = (byte)(num3 & 31);
            // num9 is the time of day in minutes, UTC and then local.
            int num9 = (num3 * 60) + num4;
            // With a negative offset larger than the UTC time, the time is moved into the previous
            // day and the day number is decremented.
            if (flag) {
                if ((num9 >= 0) && (num9 < num8)) {
                    num9 = num9 + 1440;
                    num6 = num6 - 1;
                }
                num9 -= num8;
            }
            else {
                num9 += num8;
            }
            // A time pushed past 23:59 wraps and advances the day number, so the date follows the
            // local time.
            if (num9 >= 1440) {
                num9 -= 1440;
                num6++;
            }
            if (this.Run == 1) {
                // The hour is not zero-padded. The offset is shown in brackets, for example
                // "(-05)".
                this.TIME.Text = (num9 / 60) + ":" + (num9 % 60).ToString("00");
                Label time = this.TIME;
                time.Text = time.Text + "  (" + num7.ToString("00") + ")";
            }
            // num10 is ten times (MJD + 2400000.5). num12 therefore always comes out as 10, so
            // num11 ends as MJD + 2400001. For example, MJD 60000 gives 2460001.
            long num10 = (num6 * 10) + 0x16e3605;
            long num11 = num6 + 0x249f00;
            int num12 = Convert.ToInt16((num10 - (num11 * 10L)) + 5L);
            if (num12 >= 10) {
                num12 -= 10;
                num11 += 1L;
            }
            // Integer arithmetic turns the day number into a Gregorian day (num2), month (num) and
            // year (num15). Every division must stay integer division.
            long num13 = num11 + 68569L;
            long num14 = (4L * num13) / 146097L;
            num13 = num13 - (((146097L * num14) + 3L) / 4L);
            long num15 = (4000L * (num13 + 1L)) / 1461001L;
            num13 = num13 - ((1461L * num15) / 4L) + 31L;
            num = Convert.ToByte((80L * num13) / 2447L);
            num2 = Convert.ToByte(num13 - ((2447 * num) / 80));
            num13 = num / 11;
            num = Convert.ToByte(num + 2 - 12L * num13);
            num15 = 100L * (num14 - 49L) + num15 + num13;
            if (this.Run == 1) {
                // The date is shown month first, with the year unpadded.
                this.DATE.Text = num.ToString("00") + "/" + num2.ToString("00") + "/" + num15;
            }
        }
		#endregion
		
		#region RDS Group 10A
        /// <summary>
        /// Decodes one group 10A: four of the eight programme-type-name characters. Bit 0 of block
        /// B chooses the first or second half.
        /// </summary>
        private void Group10A() {
            byte num;
            byte upperBits = this.RDS_data[3];
            upperBits = (byte)(upperBits & 1);
            upperBits = (byte)(upperBits * 4);
            // Control bytes below 0x20 become spaces in RDS_data itself, before they are copied
            // into PTYN.
            for (num = 4; num < 8; num = (byte)(num + 1)) {
                if (this.RDS_data[num] < 0x20) {
                    this.RDS_data[num] = 0x20;
                }
            }
            this.PTYN[upperBits] = this.RDS_data[4];
            this.PTYN[upperBits + 1] = this.RDS_data[5];
            this.PTYN[upperBits + 2] = this.RDS_data[6];
            this.PTYN[upperBits + 3] = this.RDS_data[7];
            if (this.Run == 1) {
                this.PTYN_Text.Text = Encoding.ASCII.GetString(this.PTYN);
            }
        }
		#endregion
		
		#region RDS Group Filtering
		/// <summary>
		/// Returns the checked state of the checkbox for group type 0..15. Any other value returns
		/// false.
		/// </summary>
		private bool FilterThisGroup(byte group)
        {
            bool flag = false;
            switch (group)
            {
				
                case 0:
                    if (this.GroupFilter0.Checked)
                    {
                        flag = true;
                    }
                    break;

				case 1:
                    if (this.GroupFilter1.Checked)
					{
						flag = true;
					}
					break;

				case 2:
                    if (this.GroupFilter2.Checked)
                    {
                        flag = true;
                    }
                    break;
				
                case 3:
                    if (this.GroupFilter3.Checked)
                    {
                        flag = true;
                    }
                    break;

                case 4:
                    if (this.GroupFilter4.Checked)
                    {
                        flag = true;
                    }
                    break;

				case 5:
                    if (this.GroupFilter5.Checked)
					{
						flag = true;
					}
					break;

				case 6:
                    if (this.GroupFilter6.Checked)
                    {
                        flag = true;
                    }
                    break;
				
                case 7:
                    if (this.GroupFilter7.Checked)
                    {
                        flag = true;
                    }
                    break;

                case 8:
                    if (this.GroupFilter8.Checked)
                    {
                        flag = true;
                    }
                    break;

				case 9:
                    if (this.GroupFilter9.Checked)
					{
						flag = true;
					}
					break;

				case 10:
					if (this.GroupFilter10.Checked)
					{
						flag = true;
					}
					break;
				
                case 11:
                    if (this.GroupFilter11.Checked)
                    {
                        flag = true;
                    }
                    break;

                case 12:
                    if (this.GroupFilter12.Checked)
                    {
                        flag = true;
                    }
                    break;

				case 13:
                    if (this.GroupFilter13.Checked)
					{
						flag = true;
					}
					break;

				case 14:
					if (this.GroupFilter14.Checked)
					{
						flag = true;
					}
					break;
				
                case 15:
                    if (this.GroupFilter15.Checked)
                    {
                        flag = true;
                    }
                    break;

            }
            return flag;
        }
		#endregion
		
		#endregion
	}
}
