using System;
using System.Configuration;
using System.Reflection;
using System.Windows.Forms;
using wTerm;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RDS_HD.Tests
{
    /// <summary>
    /// The main window as the program opens it, with its settings at their defaults, and ways to
    /// reach its private handlers, fields and controls.
    /// </summary>
    public sealed class Window : IDisposable
    {
        public readonly fwterm Form;

        public Window(bool resetSettings = true)
        {
            if (resetSettings)
            {
                Settings.Reset();
            }
            this.Form = new fwterm();
            this.Form.Show();
            Application.DoEvents();
        }

        public static ApplicationSettingsBase Settings
        {
            get { return (ApplicationSettingsBase)typeof(fwterm).Assembly.GetType("My.Settings").GetProperty("Default").GetValue(null); }
        }

        public object Call(string name, params object[] args)
        {
            try
            {
                return typeof(fwterm).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this.Form, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        public object this[string field]
        {
            get { return typeof(fwterm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this.Form); }
            set { typeof(fwterm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(this.Form, value); }
        }

        public T Control<T>(string name)
        {
            return (T)this[name];
        }

        public string Text(string control)
        {
            return this.Control<Control>(control).Text;
        }

        /// <summary>Hands groups to the group handler as the read loop does, e.g. "54A8 04A8 E306 5741".</summary>
        public void Groups(params string[] lines)
        {
            foreach (string line in lines)
            {
                string[] blocks = line.Split(' ');
                byte[] value = new byte[8];
                for (int i = 0; i < 4; i++)
                {
                    ushort block = Convert.ToUInt16(blocks[i], 16);
                    value[i * 2] = (byte)(block >> 8);
                    value[(i * 2) + 1] = (byte)block;
                }
                this.Call("ShowReceived", value, false);
            }
        }

        /// <summary>The four 0A groups of a PS (PI 54A8, no AF).</summary>
        public void PS(string ps)
        {
            for (int n = 0; n < 4; n++)
            {
                this.Groups(string.Format("54A8 040{0} E0CD {1:X2}{2:X2}", n, (int)ps[n * 2], (int)ps[(n * 2) + 1]));
            }
        }

        /// <summary>The 2A groups of a RadioText with the given A/B flag, ended by CR when short.</summary>
        public void RT(string text, int flag = 0)
        {
            if (text.Length < 64)
            {
                text += "\r";
            }
            text = text.PadRight((text.Length + 3) / 4 * 4);
            for (int n = 0; n < text.Length / 4; n++)
            {
                this.Groups(string.Format("54A8 2{0:X3} {1:X2}{2:X2} {3:X2}{4:X2}", (flag << 4) | n, (int)text[n * 4], (int)text[(n * 4) + 1], (int)text[(n * 4) + 2], (int)text[(n * 4) + 3]));
            }
        }

        public void Tick()
        {
            this.Call("tmrRdsSync_Tick", this.Form, EventArgs.Empty);
            this.Call("tmrPTYNSync_Tick", this.Form, EventArgs.Empty);
        }

        public void Dispose()
        {
            this.Form.Dispose();
            Application.DoEvents();
        }
    }
}
