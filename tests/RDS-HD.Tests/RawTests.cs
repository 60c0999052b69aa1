/*
 * Drives the main window's raw-group views through the Window helper, which packs each hex line
 * into eight bytes and hands it to ShowReceived as an ordinary non-boot group. The tests cover the
 * per-type filter checkboxes and their select-all box, the 20-line limit of the raw list, the
 * group counter with its per-type highlight that each Tick refreshes, and the ODA box.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace RDS_HD.Tests
{
    public class RawTests
    {
        /// <summary>
        /// Fetches GroupFilter0 through GroupFilter15 by field name, one checkbox per group type,
        /// in index order.
        /// </summary>
        private static CheckBox[] Filters(Window w)
        {
            return Enumerable.Range(0, 16).Select(i => w.Control<CheckBox>("GroupFilter" + i)).ToArray();
        }

        [Fact]
        public void UncheckedGroupsStayOutOfTheRawList()
        {
            using (Window w = new Window())
            {
                Assert.All(Filters(w), f => Assert.True(f.Checked));
                // With the type 2 filter off, the 0A group still reaches the raw list but the 2A
                // group, whose second block starts with 2, is dropped.
                w.Control<CheckBox>("GroupFilter2").Checked = false;
                w.Groups("54A8 0400 E0CD 5741", "54A8 2000 4142 4344");
                Assert.Equal("54A8 0400 E0CD 5741\n", w.Text("RawRds"));
            }
        }

        [Fact]
        public void SelectAllSetsEveryFilter()
        {
            using (Window w = new Window())
            {
                CheckBox all = w.Control<CheckBox>("SelectAllcheckBox");
                all.Checked = false;
                Assert.All(Filters(w), f => Assert.False(f.Checked));
                all.Checked = true;
                Assert.All(Filters(w), f => Assert.True(f.Checked));
            }
        }

        [Fact]
        public void RawListKeepsTheLast20Lines()
        {
            using (Window w = new Window())
            {
                for (int i = 0; i < 25; i++)
                {
                    // Sends 25 distinct lines. The last one, i = 24, formats as 0018, so the 20
                    // kept lines are i = 5 through 24.
                    w.Groups(string.Format("54A8 0400 E0CD {0:X4}", i));
                }
                string[] lines = w.Text("RawRds").TrimEnd('\n').Split('\n');
                Assert.Equal(20, lines.Length);
                Assert.Equal("54A8 0400 E0CD 0018", lines[19]);
            }
        }

        [Fact]
        public void GroupsAreCountedAndMarkedByTypeAndVersion()
        {
            using (Window w = new Window())
            {
                w.Groups("54A8 0400 E0CD 5741", "54A8 0401 E0CD 5741", "54A8 0800 54A8 5741", "54A8 2000 4142 4344", "54A8 A000 4142 4344");
                // After the first Tick, Group10 is marked and Group1, which got no group, is not.
                // The second Tick has no groups before it and returns Group10 to the plain colour.
                w.Tick();
                Assert.Equal("0A   2\n0B   1\n2A   1\n10A  1\n", w.Text("Groups").Replace("\r", ""));
                Assert.NotEqual(SystemColors.Control, w.Control<Label>("Group10").BackColor);
                Assert.Equal(SystemColors.Control, w.Control<Label>("Group1").BackColor);
                w.Tick();
                Assert.Equal(SystemColors.Control, w.Control<Label>("Group10").BackColor);
                w.Control<Button>("CLEAR_button").PerformClick();
                Assert.Equal("", w.Text("Groups"));
            }
        }

        [Fact]
        public void OdaBoxShowsAnnouncementsAndTheirGroups()
        {
            using (Window w = new Window())
            {
                w.Groups("54A8 34B6 0000 4BD7", "54A8 B4A8 2692 236C", "54A8 5001 1234 5678", "54A8 C000 1111 2222");
                // The group in the last line does not show in the ODA text.
                Assert.Equal("3A  11A  AID 4BD7\n11A 2692 236C\n5A  1234 5678\n", w.Text("ODA"));
            }
        }
    }
}
