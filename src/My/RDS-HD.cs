using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Management;
using System.Windows.Forms;
using PictureBoxLED16x16;

namespace My
{
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)SettingsBase.Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting, DebuggerNonUserCode, DefaultSettingValue("")]
        public string PortName
        {
            get { return (string)this["PortName"]; }
            set { this["PortName"] = value; }
        }

        [UserScopedSetting, DebuggerNonUserCode, DefaultSettingValue("115200")]
        public string BaudRate
        {
            get { return (string)this["BaudRate"]; }
            set { this["BaudRate"] = value; }
        }

        [UserScopedSetting, DebuggerNonUserCode, DefaultSettingValue("True")]
        public bool RBDS
        {
            get { return (bool)this["RBDS"]; }
            set { this["RBDS"] = value; }
        }

        [UserScopedSetting, DebuggerNonUserCode, DefaultSettingValue("False")]
        public bool LogPS
        {
            get { return (bool)this["LogPS"]; }
            set { this["LogPS"] = value; }
        }

        [UserScopedSetting, DebuggerNonUserCode, DefaultSettingValue("False")]
        public bool LogRT
        {
            get { return (bool)this["LogRT"]; }
            set { this["LogRT"] = value; }
        }

        [UserScopedSetting, DebuggerNonUserCode, DefaultSettingValue("False")]
        public bool LogHD
        {
            get { return (bool)this["LogHD"]; }
            set { this["LogHD"] = value; }
        }

        [UserScopedSetting, DebuggerNonUserCode, DefaultSettingValue("")]
        public string PSpath
        {
            get { return (string)this["PSpath"]; }
            set { this["PSpath"] = value; }
        }

        [UserScopedSetting, DebuggerNonUserCode, DefaultSettingValue("")]
        public string RTpath
        {
            get { return (string)this["RTpath"]; }
            set { this["RTpath"] = value; }
        }

        [UserScopedSetting, DebuggerNonUserCode, DefaultSettingValue("")]
        public string HDpath
        {
            get { return (string)this["HDpath"]; }
            set { this["HDpath"] = value; }
        }

        [UserScopedSetting, DebuggerNonUserCode, DefaultSettingValue("False")]
        public bool LogRaw
        {
            get { return (bool)this["LogRaw"]; }
            set { this["LogRaw"] = value; }
        }

        [UserScopedSetting, DebuggerNonUserCode, DefaultSettingValue("")]
        public string RawPath
        {
            get { return (string)this["RawPath"]; }
            set { this["RawPath"] = value; }
        }

        [UserScopedSetting, DebuggerNonUserCode, DefaultSettingValue("False")]
        public bool Saperate
        {
            get { return (bool)this["Saperate"]; }
            set { this["Saperate"] = value; }
        }
    }
}

namespace My.Resources
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), DebuggerNonUserCode]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        // Properties
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("SerialPort.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static Bitmap leds
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("leds", resourceCulture);
            }
        }

        internal static Bitmap save
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("save", resourceCulture);
            }
        }
    }
}

internal class PortLookup
{
    internal static Dictionary<string, int> NameIndex;
}

namespace PictureBoxLED16x16
{
    public delegate void ChangedLEDEventHandler(object sender, LEDEventArgs e);

    public class LEDEventArgs : EventArgs
    {
        public int LedState;

        public LEDEventArgs(int ledState)
        {
            this.LedState = ledState;
        }
    }

    /// <summary>
    /// A 16x16 LED on a PictureBox, drawn from the frames of My.Resources.Resources.leds (off, on).
    /// LedState is 0 off, 1 on, 2 disabled (drawn off). While blinking, an LED that is on
    /// alternates its frames BlinkRate times a second.
    /// </summary>
    public class PictureBoxLED : IBitmapLED
    {
        private PictureBox box;
        private Bitmap[] frames = new Bitmap[2];
        private int state;
        private float rate = 2f;
        private bool blink;
        private int shown = -1;

        public event ChangedLEDEventHandler LedChanged;

        public PictureBoxLED(PictureBox box)
        {
            Bitmap strip = My.Resources.Resources.leds;
            for (int i = 0; i < 2; i++)
            {
                this.frames[i] = strip.Clone(new Rectangle(i * 16, 0, 16, 16), strip.PixelFormat);
            }
            this.box = box;
            this.LedDraw();
        }

        public int LedState
        {
            get { return this.state; }
            set
            {
                this.state = value;
                if (this.LedChanged != null)
                {
                    this.LedChanged(this, new LEDEventArgs(value));
                }
            }
        }

        public float BlinkRate
        {
            get { return this.rate; }
            set { this.rate = value; }
        }

        public void BlinkDisable() { this.blink = false; }
        public void BlinkEnable() { this.blink = true; }
        public void LedDisable() { this.LedState = 2; }
        public void LedOff() { this.LedState = 0; }
        public void LedOn() { this.LedState = 1; }

        public void LedDraw()
        {
            int frame = 0;
            if ((this.state == 1) && (!this.blink || ((long)(Environment.TickCount * (double)this.rate / 500.0) % 2 == 0)))
            {
                frame = 1;
            }
            if (frame != this.shown)
            {
                this.box.Image = this.frames[frame];
                this.shown = frame;
            }
        }
    }

    public interface IBitmapLED
    {
        event ChangedLEDEventHandler LedChanged;

        int LedState { get; set; }
        float BlinkRate { get; set; }

        void BlinkDisable();
        void BlinkEnable();
        void LedDisable();
        void LedDraw();
        void LedOff();
        void LedOn();
    }
}

namespace wTerm
{
    public partial class fwterm : Form
    {
        // Fields
        private static uint usbitembuffersize = 20;
        private static ManagementEventWatcher deviceWatcher = null;
        private My.Settings settings = My.Settings.Default;
        private byte[] RDS_data = new byte[8];
        private byte[] PS_temp = new byte[8];
        private byte[] RT_temp = new byte[0x40];
        private byte[] PTYN = new byte[8];
        private int[] RTP_tag1 = new int[3];
        private int[] RTP_tag2 = new int[3];
        // Slot 0 holds the frequency sent with the AF count header; Group0A can write up to slot 25.
        private string[] af_array = new string[] { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
        private int AF_index = 1;
        private int AF_count;
        private int Run = 1;
        private string PS_string;
        private string presentPS;
        private string RadioText_temp;
        private string lastPSstr;
        private string lastRT_A;
        private string lastRT_B;
        private int AID;
        private int AID_group;
        private int RTP_toggle_bit;
        private int RTP_run_bit;
        private bool PS_Log_Enabled;
        private bool RT_Log_Enabled;
        private bool Raw_Log_Enabled;
        private bool HD_Log_Enabled;
        private bool PS_Log_File_Name_Changed;
        private bool RT_Log_File_Name_Changed;
        private bool Raw_Log_File_Name_Changed;
        private bool HD_Log_File_Name_Changed;
        private SaveFileDialog PS_RDS = new SaveFileDialog();
        private SaveFileDialog RT_RDS = new SaveFileDialog();
        private SaveFileDialog Raw_RDS = new SaveFileDialog();
        private SaveFileDialog HD_RDS = new SaveFileDialog();
        private string TimeFormat = "MM/dd/yyyy, HH:mm:ss, ";
        private string SaveTimeFormat = "_yyyy-MM-dd";
        // The receive path: the port, the last PI and PTY code (-1 before any group), the count of
        // each group type and version (type * 2 + version), and the types seen since the last tick.
        private System.IO.Ports.SerialPort serialPort1;
        private int PI_code = -1;
        private int PTY_code;
        private int[] GroupCount = new int[32];
        private bool[] GroupSeen = new bool[16];
        private Dictionary<string, string> HD_last = new Dictionary<string, string>();
        private IBitmapLED PS_LED;
        private IBitmapLED RT_LED;
        private IBitmapLED HD_LED;
        private IBitmapLED Raw_LED;

        // Methods
        private void baudRateToolStripMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
        }

        private void tbInterval_ValueChanged(object sender, EventArgs e)
        {
        }

        private void tbAmount_ValueChanged(object sender, EventArgs e)
        {
        }

        private static string PassThrough(string a)
        {
            return a;
        }

        // Nested Types
        internal struct DEV_BROADCAST_DEVICEINTERFACE
        {
            internal uint dbcc_size;
            internal uint dbcc_devicetype;
            internal uint dbcc_reserved;
            internal Guid dbcc_classguid;
            internal char[] dbcc_name;
        }

        internal struct SP_DEVICE_INTERFACE_DATA
        {
            internal uint cbSize;
            internal Guid InterfaceClassGuid;
            internal uint Flags;
            internal uint Reserved;
        }

        internal struct SP_DEVICE_INTERFACE_DETAIL_DATA
        {
            internal uint cbSize;
            internal char[] DevicePath;
        }

        internal struct SP_DEVINFO_DATA
        {
            internal uint cbSize;
            internal Guid ClassGuid;
            internal uint DevInst;
            internal uint Reserved;
        }

        private delegate void ShowReceivedDelegate(byte[] value, bool boot);

        private delegate void ShowReceivedHDDelegate(string value);

        private sealed class PortNumberParser
        {
            // Fields
            public int number;

            // Methods
            public int ParsePortNumber(string a)
            {
                if (a.Length <= 3 || !int.TryParse(a.Substring(3), out number))
                {
                    return 0;
                }
                return number;
            }
        }
    }
}
