/*
 * Launches at most one SmartBuddy window per session, using named system mutexes to coordinate
 * with an updater. Command-line flags and Config settings decide whether the process exits, shows
 * the form, waits on an existing local instance, or hands off to SmartBuddyUpdate.exe.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using System.IO;

namespace SmartBuddy
{
    static class Program
    {
        static private Mutex smartBuddyGlobalMutex = new Mutex(false, "Global\\IxroTixSmartBuddyGlobalMutex");

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            bool startup = false;
            bool isUpdate = false;

            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "Startup" ||
                    args[i] == "-Startup")
                {
                    startup = true;
                }

                if (args[i] == "Update")
                {
                    isUpdate = true;
                }
            }

            // A startup launch goes ahead only when AutoStartup is enabled; for example, args
            // {"-Startup"} with AutoStartup false make Main return at once.
            if (startup == false || Config.Instance.AutoStartup == true)
            {
                bool createdNew = false;
                // The mutex is closed at once because it only tests existence: createdNew is true
                // only when no other process has that name open, so nothing runs while it is held.
                Mutex updateMutex = new Mutex(false, "Global\\SmartBuddyUpdateGlobalMutex", out createdNew);
                updateMutex.Close();

                if (createdNew)
                {
                    Mutex smartBuddyMutex = new Mutex(false, "Global\\SmartBuddyInstanceGlobalMutex", out createdNew);

                    // The form runs directly if the global instance mutex already existed, if the
                    // process was launched with Update, or if SkipUpdate is set; otherwise the
                    // updater is started instead.
                    if (createdNew == false || isUpdate == true || Config.Instance.SkipUpdate == true)
                    {
                        // This handle stays open until the form closes, so later launches see
                        // createdNew false and skip the updater.
                        Mutex smartBuddyCreatedByUpdateMutex = smartBuddyMutex;
                        Mutex smartBuddyMutexInstance = new Mutex(false, "Local\\SmartBuddyInstanceLocalMutex", out createdNew);
                        
                        if (createdNew == true)
                        {
                            Application.EnableVisualStyles();
                            Application.SetCompatibleTextRenderingDefault(false);

                            try
                            {
                                Application.Run(new SmartBuddyForm());
                            }
                            catch (Exception)
                            {
                                // Configuration is saved before the exception propagates, so
                                // settings survive a crash of the message loop.
                                Config.Instance.Save(true);
                                throw;
                            }
                        }
                        else
                        {
                            createdNew = false;

                            // Another instance holds the local mutex in this session; the loop
                            // retries until it creates the restore mutex itself, holds it two
                            // seconds, then releases it.
                            Mutex createdByRestoreMutex = null;
                            
                            do
                            {	
                                createdByRestoreMutex = new Mutex(false, "Local\\SmartBuddyRestoreLocalMutex", out createdNew);
                                if (createdNew == true)
                                {
                                    Thread.Sleep(2000);
                                }
                                createdByRestoreMutex.Close();

                            }while (createdNew == false);
                        }
                        
                        smartBuddyMutexInstance.Close();
                        smartBuddyCreatedByUpdateMutex.Close();
                    }
                    else
                    {
                        smartBuddyMutex.Close();

                        // For example, args {"Startup"} give the updater the arguments "SmartBuddy
                        // Startup".
                        string args2 = "SmartBuddy";
                        for (int i = 0; i < args.Length; i++)
                        {
                            args2 += " " + args[i];
                        }

                        ProcessStartInfo psi = new ProcessStartInfo();
                        psi.FileName = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "SmartBuddyUpdate.exe");
                        psi.Arguments = args2;
                        psi.WindowStyle = ProcessWindowStyle.Normal;
                        psi.UseShellExecute = true;

                        Process.Start(psi);
                    }
                }
            }
        }
    }
}
