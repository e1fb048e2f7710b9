using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace SysClearAddWhitebox.Tests
{
    public class RegisterTests
    {
        /// <summary>
        /// This key is under HKLM, so the test needs write access to the machine hive.
        /// </summary>
        const string Run = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run";

        static object Accel()
        {
            // The result is null when the Run key is absent as well as when the value is absent.
            using (var key = Registry.LocalMachine.OpenSubKey(Run)) return key?.GetValue("Accel");
        }

        [Fact]
        public void OnSetsAccelAndOffRemovesIt()
        {
            using (var key = Registry.LocalMachine.OpenSubKey(Run))
                if (key != null && key.ValueCount == 0) Registry.LocalMachine.DeleteSubKey(Run); // as on a new machine, losing nothing
            try
            {
                // Turning it off must not fail when the value or the key is absent.
                new Register().start_with_windows(false);
                Assert.Null(Accel());
                new Register().start_with_windows(true);
                Assert.Equal(Application.ExecutablePath, Accel());
                new Register().start_with_windows(true); // on again keeps it
                Assert.Equal(Application.ExecutablePath, Accel());
                new Register().start_with_windows(false);
                Assert.Null(Accel());
            }
            finally
            {
                // CreateSubKey also opens an existing key; false keeps an absent value from
                // throwing.
                using (var key = Registry.LocalMachine.CreateSubKey(Run)) key.DeleteValue("Accel", false);
            }
        }
    }
}
