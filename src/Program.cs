/*
 * Starts the application as a single instance. A named mutex stops a second launch, log4net is set
 * up from log4net.xml, and exception handlers are attached before any form runs. Which window runs
 * depends on ZendatraReg and the saved TrialAvailable setting. A copy that is registered and
 * validates, or an unregistered copy with trial time left, runs frmMain with the command-line
 * arguments; any other case runs frmAbout. Both exception handlers log the error, warn the user,
 * run frmMain's closing logic if the form exists, and exit.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using log4net.Config;
using log4net;
using System.Resources;
using System.Globalization;

namespace iBrainer
{
    static class Program
    {

        /// <summary>
        /// Reads the iBrainer.Strings resources embedded in the executing assembly; GetString looks
        /// up every localized message through it.
        /// </summary>
        private static readonly ResourceManager
            StringManager = new ResourceManager("iBrainer.Strings", Assembly.GetExecutingAssembly());

        /// <summary>
        /// Gets or sets the culture used when retrieving the correct string.
        /// </summary>
        private static CultureInfo CultureInfo = new CultureInfo(Thread.CurrentThread.CurrentUICulture.Name);

        /// <summary>
        /// Assigned only when the main form is built, so it stays null while frmAbout runs and the
        /// exception handlers skip the closing call.
        /// </summary>
        private static frmMain frmMain;

        [STAThread]
        static void Main(string[] args)
        {
            bool createdNew;
            // The mutex is owned from creation; createdNew comes back false when another process
            // already holds this name, and this launch then ends.
            Mutex m = new Mutex(true, "iBrainer", out createdNew);
            if (!createdNew)
            {
                MessageBox.Show("Another instance is already running.");
                return;
            }

            // The path is relative, so log4net.xml is resolved against the current working
            // directory, not the executable's folder.
            XmlConfigurator.Configure(new FileInfo("log4net.xml"));

            AppDomain currentDomain = AppDomain.CurrentDomain;
            // This covers exceptions on any thread, while Application.ThreadException covers those
            // raised inside the Windows Forms message loop.
            currentDomain.UnhandledException += new UnhandledExceptionEventHandler(iBrainer_LogException);
            Application.ThreadException += new ThreadExceptionEventHandler(iBrainer_ThreadException);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // A registration that fails Validate gets a warning and only the About form, never the
            // main form.
            if (ZendatraReg.IsRegistered() == true)
            {
                if (ZendatraReg.Validate() == false)
                {
                    MessageBox.Show(GetString("FunnyRegister"), "iBrainer", MessageBoxButtons.OK, MessageBoxIcon.Stop);

                    frmAbout frmAbout = new frmAbout();

                    System.Windows.Forms.Application.Run(frmAbout);
                }
                else
                {
                    frmMain = new frmMain(args);
                    Application.Run(frmMain);
                }
            }
            else
            {
                if (IsTrialAvailable() == true)
                {
                    MessageBox.Show(GetString("UnregVersion"), "iBrainer", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    frmMain = new frmMain(args);
                    Application.Run(frmMain);
                }
                else
                {
                    MessageBox.Show(GetString("NoTime"), "iBrainer", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // This clears the setting in memory only; nothing in this method saves it.
                    Properties.Settings.Default.TrialAvailable = false;

                    frmAbout frmAbout = new frmAbout();

                    Application.Run(frmAbout);
                }
            }

            // Keeps the mutex reachable until Application.Run returns; otherwise the garbage
            // collector could reclaim it mid-run, release the name and let a second instance
            // start.
            GC.KeepAlive(m);
        }

        static void iBrainer_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            ILog log = LogManager.GetLogger(typeof(Program));
            Exception ex = e.Exception;
            // Current OS and Version
            OperatingSystem os = Environment.OSVersion;
            Version vs = os.Version;

            log.Error("Unhandled exception! Information follows:", ex);
            MessageBox.Show("Something weird just happened! iBrainer will shut down. Please restart it!", "Oops!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            if (IsVista(vs))
                MessageBox.Show("It seems you're using Windows Vista. iBrainer needs to be run using 'Run as Administrator' (Right click the icon)", "Oops!", MessageBoxButtons.OK, MessageBoxIcon.Stop);

            if (frmMain != null)
            {
                // Null sender and arguments invoke the form's shutdown work directly rather than
                // through a real close event.
                frmMain.frmMain_FormClosing(null, null);
            }

            Application.Exit();
        }

        static void iBrainer_LogException(object sender, UnhandledExceptionEventArgs e)
        {
            ILog log = LogManager.GetLogger(typeof(Program));
            // ExceptionObject need not be an Exception; in that case ex is null and the log entry
            // has no exception details.
            Exception ex = e.ExceptionObject as Exception;
            // Current OS and Version
            OperatingSystem os = Environment.OSVersion;
            Version vs = os.Version;

            log.Error("Unhandled exception! Information follows:", ex);
            MessageBox.Show("Something weird just happened! iBrainer will shut down. Please restart it!", "Oops!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            if (IsVista(vs))
                MessageBox.Show("It seems you're using Windows Vista. iBrainer needs to be run using 'Run as Administrator' (Right click the icon)", "Oops!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            
            if (frmMain != null)
            {
                frmMain.frmMain_FormClosing(null, null);
            }

            Application.Exit();
        }

        /// <summary>
        /// Any major version 6 passes, so 6.0 and 6.1 are both treated the same.
        /// </summary>
        private static bool IsVista(Version v)
        {
            // Test for Windows Vista-Family
            return v.Major == 6;
        }

        private static bool IsTrialAvailable()
        {
            return Properties.Settings.Default.TrialAvailable;
        }

        private static String GetString(String key)
        {
            String returnValue = Program.StringManager.GetString(key, CultureInfo);

            // A missing key and an empty value both throw, so every key used must resolve for the
            // UI culture or a fallback resource.
            if (String.IsNullOrEmpty(returnValue))
            {
                throw new ArgumentNullException("key");
            }

            return returnValue;
        }
    }
}
