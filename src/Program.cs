using System;
using System.Threading;
using System.Windows.Forms;

namespace LORNEFEN
{
    internal static class Program
    {
        private static Mutex mutex;
        private static bool ownsMutex = false;

        /// <summary>
        /// Runs one console at a time. An instance started by the one that is closing waits a
        /// few seconds for the mutex before it gives up.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            mutex = new Mutex(false, "LORNEFEN_FLD_Console");
            try
            {
                ownsMutex = mutex.WaitOne(TimeSpan.FromSeconds(5), false);
            }
            catch (AbandonedMutexException)
            {
                ownsMutex = true;
            }
            if (!ownsMutex)
            {
                MessageBox.Show("FLD Console is already running.", "Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new LCDES());
            ManualReleaseMutex();
        }

        /// <summary>
        /// Releases the single-instance mutex, so that a restarted instance can take it.
        /// </summary>
        public static void ManualReleaseMutex()
        {
            if (ownsMutex)
            {
                mutex.ReleaseMutex();
                ownsMutex = false;
            }
        }
    }
}
