using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SysClearAddWhitebox.Tests
{
    public class CRUpDownrulesTests
    {
        [Fact]
        public void CloseButtonClosesTheDialogBeforeItsTimerFires()
        {
            var dialog = new CRUpDownrules();
            dialog.Show();
            dialog.Controls.OfType<Button>().Single(b => b.Text == "关闭").PerformClick();
            Assert.True(dialog.IsDisposed);
        }
    }
}
