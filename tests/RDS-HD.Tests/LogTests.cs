/*
 * Checks the four logs end to end, each test in a fresh temporary folder. Start sets a log's
 * dialog file name and changed flag as Save As would, then presses START LOG; PS, RT, raw and HD
 * input is then fed through the Window and the files are read back. The tests cover headers and
 * records, single logging of repeated values, day-named separate logs, whole 64-character
 * RadioText, log-on-startup and settings that survive a restart.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace RDS_HD.Tests
{
    public sealed class LogTests : IDisposable
    {
        /// <summary>
        /// A GUID name keeps each test's folder apart; Dispose deletes it with its files.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "rds-hd-" + Guid.NewGuid().ToString("N"));

        public LogTests()
        {
            Directory.CreateDirectory(this.dir);
        }

        public void Dispose()
        {
            Directory.Delete(this.dir, true);
        }

        /// <summary>Chooses a log file as Save As does, and presses its START LOG.</summary>
        private string Start(Window w, string log, string file)
        {
            string path = Path.Combine(this.dir, file);
            ((SaveFileDialog)w[log + "_RDS"]).FileName = path;
            w[log + "_Log_File_Name_Changed"] = true;
            w.Control<Button>("btnLog" + log).PerformClick();
            return path;
        }

        private static string[] Records(string path)
        {
            string[] lines = File.ReadAllLines(path);
            for (int i = 1; i < lines.Length; i++)
            {
                // Each record must start with today's date as MM/dd/yyyy followed by ", ". The
                // first 22 characters are then cut off so that only the record text is compared.
                Assert.Equal(DateTime.Now.ToString("MM/dd/yyyy, "), lines[i].Substring(0, 12));
                lines[i] = lines[i].Substring(22);
            }
            return lines;
        }

        [Fact]
        public void EachLogGetsItsHeaderAndRecords()
        {
            using (Window w = new Window())
            {
                string ps = this.Start(w, "PS", "ps.txt");
                string rt = this.Start(w, "RT", "rt.txt");
                string raw = this.Start(w, "Raw", "raw.txt");
                // An HD value sent before its log starts is not logged; the same value sent twice
                // afterwards is logged once.
                w.Call("ShowReceivedHD", "HDTITLE=Blue Train");
                string hd = this.Start(w, "HD", "hd.txt");
                Assert.Equal("STOP LOG", w.Text("btnLogPS"));
                Assert.Equal(1, ((PictureBoxLED16x16.IBitmapLED)w["PS_LED"]).LedState);
                w.PS("WAAA FM ");
                w.RT("Hello");
                w.Call("ShowReceivedHD", "HDTITLE=Blue Train");
                w.Call("ShowReceivedHD", "HDTITLE=Blue Train");
                // Stopping the PS log turns its LED off, and the later KBBB name is not written.
                w.Control<Button>("btnLogPS").PerformClick();
                Assert.Equal("START LOG", w.Text("btnLogPS"));
                Assert.Equal(0, ((PictureBoxLED16x16.IBitmapLED)w["PS_LED"]).LedState);
                w.PS("KBBB FM ");
                Assert.Equal(new[] { "DATE, TIME, PS", "WAAA FM" }, Records(ps));
                Assert.Equal(new[] { "DATE, TIME, RT", "Hello" }, Records(rt));
                Assert.Equal(new[] { "DATE, TIME, HD", "HDTITLE, Blue Train" }, Records(hd));
                string[] rawRecords = Records(raw);
                Assert.Equal("DATE, TIME, RAW", rawRecords[0]);
                Assert.Equal("54A8 0400 E0CD 5741", rawRecords[1]);
                // The raw log has its header plus ten group records.
                Assert.Equal(11, rawRecords.Length);
            }
        }

        [Fact]
        public void RepeatedPSAndRTAreLoggedOnce()
        {
            using (Window w = new Window())
            {
                string ps = this.Start(w, "PS", "ps.txt");
                string rt = this.Start(w, "RT", "rt.txt");
                w.PS("WAAA FM ");
                w.RT("Hello");
                w.PS("WAAA FM ");
                w.RT("Hello");
                Assert.Equal(2, File.ReadAllLines(ps).Length);
                Assert.Equal(2, File.ReadAllLines(rt).Length);
            }
        }

        [Fact]
        public void SeparateLogsPutTheDayInTheName()
        {
            using (Window w = new Window())
            {
                // With separate logs on, both the PS and raw files carry the day in their names
                // and no undated file is made, so the folder holds exactly two files.
                w.Control<ToolStripMenuItem>("saperateLogsToolStripMenuItem").PerformClick();
                Assert.True((bool)Window.Settings["Saperate"]);
                this.Start(w, "PS", "test.txt");
                this.Start(w, "Raw", "text.txt");
                w.PS("WAAA FM ");
                string day = DateTime.Now.ToString("_yyyy-MM-dd");
                Assert.True(File.Exists(Path.Combine(this.dir, "test" + day + ".txt")));
                Assert.True(File.Exists(Path.Combine(this.dir, "text" + day + ".txt")));
                Assert.Equal(2, Directory.GetFiles(this.dir).Length);
            }
        }

        [Fact]
        public void A64CharacterRadioTextIsLoggedWhole()
        {
            using (Window w = new Window())
            {
                string rt = this.Start(w, "RT", "rt.txt");
                // Both texts are 64 characters long, the full RadioText length.
                string first = "First text of sixty-four characters, filling every RT segment..";
                string second = "Second text of sixty-four characters, filling every RT segment.";
                w.RT(first);
                w.RT(second);
                Assert.Equal(new[] { "DATE, TIME, RT", first, second }, Records(rt));
            }
        }

        [Fact]
        public void LogOnStartupStartsTheChosenLogs()
        {
            using (Window w = new Window())
            {
                // Ticking the four log-on-startup items stores them; a second window then starts
                // every log when it is shown.
                foreach (string item in new[] { "logPS", "logRT", "logRawRDS", "logHD" })
                {
                    w.Control<ToolStripMenuItem>(item + "ToolStripMenuItem").PerformClick();
                    Assert.True(w.Control<ToolStripMenuItem>(item + "ToolStripMenuItem").Checked);
                }
                Assert.True((bool)Window.Settings["LogRaw"]);
            }
            using (Window w = new Window(false))
            {
                Assert.Equal(new[] { "STOP LOG", "STOP LOG", "STOP LOG", "STOP LOG" }, new[] { w.Text("btnLogPS"), w.Text("btnLogRT"), w.Text("btnLogRaw"), w.Text("btnLogHD") });
                Assert.True((bool)w["HD_Log_Enabled"]);
            }
        }

        [Fact]
        public void SavedSettingsComeBackAfterARestart()
        {
            // A first start: no saved settings yet.
            foreach (string config in Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "user.config", SearchOption.AllDirectories))
            {
                // Only this test assembly's user.config files are deleted, then Reload reads the
                // settings afresh.
                if (config.Contains("RDS-HD.Tests"))
                {
                    File.Delete(config);
                }
            }
            Window.Settings.Reload();
            using (Window w = new Window(false))
            {
                w.Control<ToolStripMenuItem>("rDSEuropeToolStripMenuItem").PerformClick();
                w.Control<ToolStripMenuItem>("saperateLogsToolStripMenuItem").PerformClick();
                w.Control<ToolStripMenuItem>("saveSettingsToolStripMenuItem").PerformClick();
            }
            // Setting RBDS in memory and then reloading checks that the saved value comes back,
            // not the in-memory one.
            Window.Settings["RBDS"] = true;
            Window.Settings.Reload();
            using (Window w = new Window(false))
            {
                Assert.True(w.Control<ToolStripMenuItem>("rDSEuropeToolStripMenuItem").Checked);
                Assert.False(w.Control<ToolStripMenuItem>("rBDSNorthAmericaToolStripMenuItem").Checked);
                Assert.True(w.Control<ToolStripMenuItem>("saperateLogsToolStripMenuItem").Checked);
                // Settings left at their defaults come back as those defaults after the save.
                Assert.Equal("115200", Window.Settings["BaudRate"]);
                Assert.False((bool)Window.Settings["LogPS"]);
            }
        }
    }
}
