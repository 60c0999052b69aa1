/*
 * Checks the decoding the window shows: PI and call letters, the region's PTY names, local time
 * and date from 4A groups, the AF list and the RadioText A/B flag. Each test drives a Window with
 * hex group lines and reads control texts back, calling Tick where timer output is checked.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace RDS_HD.Tests
{
    public class DecodeTests
    {
        [Fact]
        public void PIShowsWithItsCallLetters()
        {
            using (Window w = new Window())
            {
                // K and W four-letter ranges, the three-letter table, the AFxx and A-nibble forms.
                string[,] cases = { { "1000", "KAAA" }, { "54A8", "WAAA" }, { "994F", "WZZZ" }, { "9950", "KEX" }, { "99B9", "WRC" }, { "AF21", "KGLK" }, { "A123", "KABJ" }, { "9961", "" } };
                for (int i = 0; i < cases.GetLength(0); i++)
                {
                    w.Groups(cases[i, 0] + " 0400 E0CD 2020");
                    w.Tick();
                    Assert.Equal(cases[i, 0], w.Text("PI"));
                    Assert.Equal(cases[i, 1], w.Text("CallLetter"));
                }
            }
        }

        [Fact]
        public void PTYAndCallLettersFollowTheRegion()
        {
            using (Window w = new Window())
            {
                // B 04A0 carries PTY 5, which is Rock in RBDS and Education in RDS. Picking RDS
                // also blanks the call letters and stores the region in the settings.
                w.Groups("54A8 04A0 E0CD 2020");
                w.Tick();
                Assert.Equal("Rock", w.Text("PTY"));
                w.Control<ToolStripMenuItem>("rDSEuropeToolStripMenuItem").PerformClick();
                w.Tick();
                Assert.Equal("Education", w.Text("PTY"));
                Assert.Equal("", w.Text("CallLetter"));
                Assert.False(w.Control<ToolStripMenuItem>("rBDSNorthAmericaToolStripMenuItem").Checked);
                Assert.False((bool)Window.Settings["RBDS"]);
                w.Control<ToolStripMenuItem>("rBDSNorthAmericaToolStripMenuItem").PerformClick();
                w.Tick();
                Assert.Equal("Rock", w.Text("PTY"));
                Assert.Equal("WAAA", w.Text("CallLetter"));
            }
        }

        private static string Group4A(DateTime utc, int halfHours)
        {
            // Builds a 4A line from a Modified Julian Day. Its top two bits go into B; the next
            // fifteen, plus the hour's high bit, go into C. D holds the rest of the hour, the
            // minute and a six-bit offset, whose bit 5 marks a negative count of half hours.
            int mjd = (int)(utc.Date - new DateTime(1858, 11, 17)).TotalDays;
            // For example, -20 half hours gives 20 | 32 = 52.
            int offset = Math.Abs(halfHours) | ((halfHours < 0) ? 32 : 0);
            return string.Format("54A8 4{0:X3} {1:X4} {2:X4}", mjd >> 15, ((mjd & 0x7FFF) << 1) | (utc.Hour >> 4), ((utc.Hour & 15) << 12) | (utc.Minute << 6) | offset);
        }

        [Theory]
        [InlineData("2026-12-14 10:15", 4, "12:15  (02)", "12/14/2026")]
        [InlineData("2026-12-14 08:30", -20, "22:30  (-10)", "12/13/2026")]
        [InlineData("2026-12-14 10:15", 11, "15:45  (05)", "12/14/2026")]
        [InlineData("2026-12-14 10:15", -7, "6:45  (-03)", "12/14/2026")]
        [InlineData("2026-12-31 23:50", 2, "0:50  (01)", "01/01/2027")]
        public void Group4AShowsLocalTimeAndDate(string utc, int halfHours, string time, string date)
        {
            using (Window w = new Window())
            {
                w.Groups(Group4A(DateTime.Parse(utc), halfHours));
                Assert.Equal(time, w.Text("TIME"));
                Assert.Equal(date, w.Text("DATE"));
            }
        }

        [Fact]
        public void AFListFollowsItsCountHeader()
        {
            using (Window w = new Window())
            {
                // E306 announces three AFs (0xE3 − 0xE0) and then code 6; 5088 adds codes 0x50 and
                // 0x88. At 87.5 MHz plus 0.1 MHz per code, these give 88.1, 95.5 and 101.1.
                w.Groups("54A8 0400 E306 2020", "54A8 0401 5088 2020");
                Assert.Equal("# 3", w.Text("tbAfCount"));
                Assert.Equal(new[] { "88.1", "95.5", "101.1", "" }, new[] { w.Text("tbAF0"), w.Text("tbAF1"), w.Text("tbAF2"), w.Text("tbAF3") });
                // A header of 0xE0 announces no AFs and clears the list.
                w.Groups("54A8 0402 E0CD 2020");
                Assert.Equal("# 0", w.Text("tbAfCount"));
                Assert.Equal("", w.Text("tbAF0"));
            }
        }

        [Fact]
        public void RadioTextShowsItsFlagAndEndsAtCR()
        {
            using (Window w = new Window())
            {
                // The second, shorter text comes with flag B and must not keep the tail of the
                // first.
                w.RT("A long first text that runs over the second one");
                Assert.Equal("A", w.Text("RadiotextAB_label"));
                w.RT("Short", 1);
                Assert.Equal("B", w.Text("RadiotextAB_label"));
                Assert.Equal("Short   ", w.Text("Radiotext").TrimEnd('\0'));
            }
        }
    }
}
