/*
 * Opens the main window and checks its three tab titles in order, and that both separator labels
 * are long runs of one repeated character.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace RDS_HD.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowHasItsTabsAndSeparators()
        {
            using (Window w = new Window())
            {
                TabControl tabs = w.Control<TabControl>("Tabcontrol");
                Assert.Equal(new[] { "Decoded RDS", "Raw RDS", "HD Info" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
                foreach (string separator in new[] { "label1", "label2" })
                {
                    string text = w.Text(separator);
                    // Each separator is over 100 characters long and made of a single distinct
                    // character.
                    Assert.True(text.Length > 100);
                    Assert.Single(text.Distinct());
                }
            }
        }
    }
}
