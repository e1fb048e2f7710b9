using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace SysClearAddWhitebox.Tests
{
    // The dialog as Program opens it, reading the rules page from stubs/rules_server.py set as the proxy (as http_proxy does).
    public class CRUpDownrulesTests : IDisposable
    {
        static readonly string[] Written = { "ini.txt", "initprocessname.txt", "initpProgram.txt", "inirp.txt", "inirpn.txt", "inirmp.txt" };
        readonly string site = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        readonly Process server;

        public CRUpDownrulesTests()
        {
            Directory.CreateDirectory(site);
            Directory.CreateDirectory(Path.Combine(Application.StartupPath, "temp"));
            // Port 0 lets the system pick a free port; the listener is stopped at once so the
            // Python stub can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "stubs", "rules_server.py");
            server = Process.Start(new ProcessStartInfo("python3", $"\"{script}\" {port} \"{site}\"") { UseShellExecute = false });
            // Waits at most about 5 seconds (100 × 50 ms) for the stub to accept connections, then
            // carries on either way.
            for (int i = 0; i < 100 && !Listening(port); i++) Thread.Sleep(50);
            // The dialog's web requests go through the stub as their proxy.
            WebRequest.DefaultWebProxy = new WebProxy($"http://127.0.0.1:{port}");
        }

        static bool Listening(int port)
        {
            try { using (new TcpClient("127.0.0.1", port)) return true; }
            catch (SocketException) { return false; }
        }

        public void Dispose()
        {
            server.Kill();
            // File.Delete ignores missing files, so tests that write nothing still clean up.
            foreach (var name in Written) File.Delete(Path.Combine(Application.StartupPath, name));
            Directory.Delete(Path.Combine(Application.StartupPath, "temp"), true);
            Directory.Delete(site, true);
        }

        /// <summary>
        /// Drops a byte-order mark and line endings, so neither the file encoding nor the trailing
        /// newline affects comparisons.
        /// </summary>
        static string Installed(string name) => File.ReadAllText(Path.Combine(Application.StartupPath, name)).Trim('\uFEFF', '\r', '\n');

        void Setup(string installedVersion, bool pageServed)
        {
            File.WriteAllText(Path.Combine(Application.StartupPath, "ini.txt"), installedVersion + "\n");
            // Without the page, the stub has nothing to serve, which drives the connection-failure
            // path.
            if (pageServed)
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "stubs", "rules", "article-4868360-1.html"), Path.Combine(site, "article-4868360-1.html"));
        }

        // Shows the dialog, lets its timer fire, answers its message box; returns the label's last text.
        static string RunDialog()
        {
            var dialog = new CRUpDownrules();
            int answered = 0;
            var answer = new System.Windows.Forms.Timer { Interval = 200 };
            answer.Tick += (s, e) =>
            {
                // Any open form other than the dialog is taken to be its message box.
                foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f != dialog).ToList()) { box.Close(); answered++; }
            };
            answer.Start();
            dialog.Show();
            // DoEvents pumps messages so the dialog's timer and the answering timer can tick; the
            // wait gives up after 30 seconds.
            for (var until = DateTime.Now.AddSeconds(30); answered == 0 && DateTime.Now < until; Thread.Sleep(20)) Application.DoEvents();
            answer.Stop();
            // Read before Close, because closing a form opened with Show disposes it.
            string label = dialog.Controls.OfType<Label>().Single().Text;
            dialog.Close();
            // Exactly one box is expected; zero means the wait timed out.
            Assert.Equal(1, answered);
            return label;
        }

        [Fact]
        public void CloseButtonClosesTheDialogBeforeItsTimerFires()
        {
            var dialog = new CRUpDownrules();
            dialog.Show();
            dialog.Controls.OfType<Button>().Single(b => b.Text == "关闭").PerformClick();
            // A form opened with Show is disposed when it closes, so this shows the button closed
            // it.
            Assert.True(dialog.IsDisposed);
        }

        [Fact]
        public void NewerVersionWritesTheRulesFiles()
        {
            Setup("0", pageServed: true);
            Assert.Equal("系统提示：新规则下载完毕！", RunDialog());
            Assert.Equal("5", Installed("ini.txt"));
            Assert.Equal("qq.exe|360tray.exe", Installed("initprocessname.txt"));
            Assert.Equal("QQ|360", Installed("initpProgram.txt"));
            Assert.Equal("adware.exe", Installed("inirp.txt"));
            Assert.Equal("Adware", Installed("inirpn.txt"));
            Assert.Equal("adwaremain.exe", Installed("inirmp.txt"));
        }

        [Fact]
        public void VersionNotAboveInstalledWritesNothing()
        {
            Setup("5", pageServed: true);
            Assert.Equal("系统提示：未发现新规则！", RunDialog());
            Assert.Equal("5", Installed("ini.txt"));
            // Skip(1) leaves out ini.txt, which Setup always writes.
            Assert.All(Written.Skip(1), name => Assert.False(File.Exists(Path.Combine(Application.StartupPath, name))));
        }

        [Fact]
        public void NoPageWritesNothing()
        {
            Setup("0", pageServed: false);
            Assert.StartsWith("系统提示：连接服务器", RunDialog());
            Assert.Equal("0", Installed("ini.txt"));
            Assert.All(Written.Skip(1), name => Assert.False(File.Exists(Path.Combine(Application.StartupPath, name))));
        }
    }
}
