using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Management;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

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
                object objectValue = RuntimeHelpers.GetObjectValue(ResourceManager.GetObject("leds", resourceCulture));
                return (Bitmap)objectValue;
            }
        }

        internal static Bitmap save
        {
            get
            {
                object objectValue = RuntimeHelpers.GetObjectValue(ResourceManager.GetObject("save", resourceCulture));
                return (Bitmap)objectValue;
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

        private delegate void ShowReceivedDelegates(string value);

        private sealed class PortNumberParser
        {
            // Fields
            public int num;

            // Methods
            public int ParsePortNumber(string a)
            {
                if (a.Length <= 3 || !int.TryParse(a.Substring(3), out num))
                {
                    return 0;
                }
                return num;
            }
        }
    }
}
