/*
 * Checks how received data reaches the decoded displays: PS and RadioText groups, the boot flag of
 * ShowReceived, RT+ tags, HD text lines and the pause button. Most tests feed the handlers
 * directly through the Window helper. The last test links two pseudo-terminals with socat, lets
 * the window open one end and writes receiver output into the other. It then pumps the message
 * loop until the decoded text appears.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace RDS_HD.Tests
{
    public class ReceiveTests
    {
        [Fact]
        public void FourGroups0AShowThePS()
        {
            using (Window w = new Window())
            {
                w.PS("WAAA FM ");
                Assert.Equal("WAAA FM ", w.Text("PS"));
            }
        }

        [Fact]
        public void BootClearsBeforeDecoding()
        {
            using (Window w = new Window())
            {
                w.PS("WAAA FM ");
                w.RT("Hello");
                // Passing true as the second argument clears what was decoded before, so the
                // RadioText is empty. The PS then holds KB from this group, BB from the next one
                // and spaces from the last two, with nothing left of the earlier text.
                w.Call("ShowReceived", new byte[] { 0x54, 0xA8, 0x04, 0x00, 0xE0, 0xCD, 0x4B, 0x42 }, true);
                Assert.Equal("", w.Text("Radiotext"));
                w.Groups("54A8 0401 E0CD 4242", "54A8 0402 E0CD 2020", "54A8 0403 E0CD 2020");
                Assert.Equal("KBBB    ", w.Text("PS"));
            }
        }

        [Fact]
        public void RTPlusTagsMarkTheRadioText()
        {
            using (Window w = new Window())
            {
                w.RT("Now playing: Blue Train by John Coltrane");
                // An announcement group followed by the group it announces is enough for both tag
                // fields to be filled from the RadioText sent before. Trailing NULs are trimmed
                // because the tag text can be padded with them.
                w.Groups("54A8 34B6 0000 4BD7", "54A8 B4A8 2692 236C");
                Assert.Equal("01 Title   ", w.Text("RTPTag1_Type_Text"));
                Assert.Equal("Blue Train", w.Text("RTPTag1_Text").TrimEnd('\0'));
                Assert.Equal("John Coltrane", w.Text("RTPTag2_Text").TrimEnd('\0'));
            }
        }

        [Fact]
        public void HDLinesFillTheHDTab()
        {
            using (Window w = new Window())
            {
                // Each call hands one NAME=value line to the HD handler, as the serial reader does
                // in the last test.
                w.Call("ShowReceivedHD", "HDARTIST=John Coltrane");
                w.Call("ShowReceivedHD", "HDPTY=14");
                Assert.Equal("John Coltrane", w.Text("hd_artist"));
                Assert.Equal("Jazz", w.Text("hd_pty"));
            }
        }

        [Fact]
        public void PauseKeepsTheDisplayWhileDecodingGoesOn()
        {
            using (Window w = new Window())
            {
                Button run = w.Control<Button>("btnRun");
                w.PS("WAAA FM ");
                run.PerformClick();
                Assert.Equal("RUN RDS", run.Text);
                // While paused, all four segments of the new PS are decoded but the display keeps
                // the old text.
                w.PS("KBBB FM ");
                Assert.Equal("WAAA FM ", w.Text("PS"));
                run.PerformClick();
                Assert.Equal("PAUSE RDS", run.Text);
                // After resuming, one group carrying only the last segment is enough to show KBBB
                // FM. That shows the first three segments were decoded during the pause.
                w.Groups("54A8 0403 E0CD 4D20");
                Assert.Equal("KBBB FM ", w.Text("PS"));
            }
        }

        private static Process Socat(string port, string peer)
        {
            // Links two pseudo-terminals at the two paths. It waits up to 50 × 100 ms, five
            // seconds, for both links to appear, and returns the process even if they have not.
            Process socat = Process.Start(new ProcessStartInfo("socat", "PTY,link=" + port + ",raw,echo=0 PTY,link=" + peer + ",raw,echo=0") { UseShellExecute = false });
            for (int i = 0; (i < 50) && !(File.Exists(port) && File.Exists(peer)); i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            return socat;
        }

        private static bool Pump(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Runs the message loop so that events raised from the serial reader get handled. It
            // stops when the condition holds or after 10 s, and the last check decides the result.
            while (!done() && (watch.ElapsedMilliseconds < 10000))
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return done();
        }

        [Fact]
        public void ConnectReadsTheReceiverAndDisconnects()
        {
            string port = "/dev/ttyUSB9";
            string peer = Path.Combine(Path.GetTempPath(), "rds-hd-peer");
            Process socat = Socat(port, peer);
            try
            {
                using (Window w = new Window())
                {
                    Button connect = w.Control<Button>("btnConnect");
                    // The port name setting must be set before the click, because the click opens
                    // the port named there.
                    Window.Settings["PortName"] = port;
                    connect.PerformClick();
                    Assert.Equal("DISCONNECT", connect.Text);
                    using (StreamWriter receiver = new StreamWriter(new FileStream(peer, FileMode.Open, FileAccess.Write)))
                    {
                        // The noise line sits among the groups, so the PS must still come out
                        // whole. The HD line comes last, so once the title shows, the groups
                        // before it have been handled.
                        receiver.Write("54A8 0400 E0CD 5741\r\n54A8 0401 E0CD 4141\r\nnoise\r\n54A8 0402 E0CD 2046\r\n54A8 0403 E0CD 4D20\r\nHDTITLE=Blue Train\r\n");
                        receiver.Flush();
                        Assert.True(Pump(() => w.Text("hd_title") == "Blue Train"));
                    }
                    Assert.Equal("WAAA FM ", w.Text("PS"));
                    connect.PerformClick();
                    Assert.Equal("CONNECT", connect.Text);
                    connect.PerformClick();
                    Assert.Equal("DISCONNECT", connect.Text);
                    // Killing socat removes the peer of the open port. The button is expected to
                    // return to CONNECT without a click.
                    Process.Start("kill", socat.Id.ToString()).WaitForExit();
                    Assert.True(Pump(() => connect.Text == "CONNECT"));
                }
            }
            finally
            {
                // Stops socat if an assertion failed before the kill, so the links do not outlive
                // the test.
                if (!socat.HasExited)
                {
                    socat.Kill();
                }
            }
        }
    }
}
