/*
 * Starts a local registration server script for each test and points http_proxy at its port, so
 * the program's registration requests reach that script. The tests check the About window's field
 * check and the refused answer. They also check the request line the script wrote to its error
 * output. Dispose kills the script if a test has not already done so.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using iBrainer.Properties;
using Xunit;
using static iBrainer.Tests.Workspace;

namespace iBrainer.Tests
{
    /// <summary>
    /// Runs against the registration server's stand-in, which always refuses; http_proxy points
    /// the program at it, as the start command does.
    /// </summary>
    public class RegistrationTests : IDisposable
    {
        private readonly Process server;

        public RegistrationTests()
        {
            // Binding to port 0 lets the system choose a free port. The listener is stopped at
            // once so the script can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string script = Path.Combine(Path.GetDirectoryName(typeof(RegistrationTests).Assembly.Location), "../../../../stubs/registration/server.py");
            server = Process.Start(new ProcessStartInfo("python3", script + " " + port) { UseShellExecute = false, RedirectStandardError = true });
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
            // Polls until the script accepts connections, so no test sends a request before it is
            // listening.
            PumpUntil(() =>
            {
                try
                {
                    new TcpClient("127.0.0.1", port).Close();
                    return true;
                }
                catch (SocketException)
                {
                    return false;
                }
            });
        }

        [Fact]
        public void RegisterAsksForEveryFieldThenReportsRefusal()
        {
            var work = new Workspace();
            var about = new frmAbout();
            about.Show();
            ((TextBox)Field(about, "txtName")).Text = "Ann Lee";
            ((TextBox)Field(about, "txtSerial")).Text = "ABC-123";
            ((Button)Field(about, "btnRegister")).PerformClick();
            ((TextBox)Field(about, "txtEMail")).Text = "ann@example.com";
            ((Button)Field(about, "btnRegister")).PerformClick();

            Assert.Equal(new[] { Strings.RegFields, Strings.BadRegister }, work.Messages);
            Assert.False(ZendatraReg.IsRegistered());
            // Killing the server closes its error output, so ReadToEnd returns. The logged URL
            // holds the serial, the upper-cased e-mail and the seed built from name and e-mail.
            server.Kill();
            Assert.Contains("GET http://www.registration.example/auth/ibrainer/ABC-123/ANN@EXAMPLE.COM/ANNLEEANNEXAMPLECOM", server.StandardError.ReadToEnd());
        }

        [Fact]
        public void RegisteredCopyThatFailsValidationOpensAboutWindow()
        {
            var work = new Workspace();
            Settings.Default.Name = "Ann Lee";
            Settings.Default.EMail = "ann@example.com";
            Settings.Default.Serial = "ABC-123";
            // Saved details that the server refuses send the program to the About window after the
            // FunnyRegister message.
            Assert.Equal("frmAbout", work.RunProgram());
            Assert.Equal(new[] { Strings.FunnyRegister }, work.Messages);
        }

        public void Dispose()
        {
            if (!server.HasExited)
            {
                server.Kill();
            }
        }
    }
}
