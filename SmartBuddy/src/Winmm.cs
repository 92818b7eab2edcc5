/*
 * Queues sound file paths and plays them one at a time on a single background thread through the
 * WinMM PlaySoundW entry point. PlaySound starts the worker on first use, appends the path to the
 * shared list under a lock and signals an auto-reset event. The worker drains the list in arrival
 * order and skips files that don't exist. StopSoundThread sets the stop flag, wakes the worker and
 * waits for it to end.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace SmartBuddy
{
    /// <summary>
    /// Interoprability class for playing .<see href="WAV"/> music sound files using WinMM API
    /// </summary>
    class Winmm
    {
        public const int SND_SYNC = 0x0000;
        public const int SND_ASYNC = 0x0001;
        public const int SND_NODEFAULT = 0x0002;
        public const int SND_MEMORY = 0x0004;
        public const int SND_LOOP = 0x0008;
        public const int SND_NOSTOP = 0x0010;
        public const int SND_NOWAIT = 0x00002000;
        public const int SND_ALIAS = 0x00010000;
        public const int SND_ALIAS_ID = 0x00110000;
        public const int SND_FILENAME = 0x00020000;
        public const int SND_RESOURCE = 0x00040004;
        public const int SND_PURGE = 0x40;
        public const int SND_APPLICATION = 0x80;

        /// <summary>
        /// The Unicode char set passes pszSound as UTF-16, matching the wide PlaySoundW entry
        /// point; fdwSound takes the SND_ flags above combined.
        /// </summary>
        [DllImport("WINMM.DLL", EntryPoint = "PlaySoundW", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int PlaySoundW(string pszSound, System.IntPtr hmod, int fdwSound);

        private Winmm()
        {
        }

        #region Thread based sound 

        static AutoResetEvent soundEvent = new AutoResetEvent(false);
        static List<string> soundFilesList = new List<string>();
        static bool stopSoundThread = false;
        static System.Threading.Thread soundThread = null;

        /// <summary>
        /// Play a sound file
        /// </summary>
        /// <param name="soundFilePath">Full path name of the sound file to play</param>
        public static void PlaySound(string soundFilePath)
        {
            // The worker is created on the first call, and later calls reuse it.
            if (soundThread == null)
            {
                soundThread = new Thread(PlaySoundThreadProc);
                soundThread.Start();
            }

            lock (soundFilesList)
            {
                soundFilesList.Add(soundFilePath);
            }
            // Several Set calls before the worker waits collapse into one wake-up, which is why
            // the worker empties the whole list each time it wakes.
            soundEvent.Set();
        }

        /// <summary>
        /// Stops the sound thread (called before exit)
        /// </summary>
        public static void StopSoundThread()
        {
            if (soundThread != null)
            {
                stopSoundThread = true;
                soundEvent.Set();
                // The stop flag is only checked after the queue is empty, so Join also waits for
                // every file still queued to be played.
                soundThread.Join();
            }
        }

        /// <summary>
        /// Sound thread
        /// </summary>
        private static void PlaySoundThreadProc()
        {
            while (!stopSoundThread)
            {
                soundEvent.WaitOne();
                while (true)
                {
                    // get next sound file
                    string soundFile = null;
                    lock (soundFilesList)
                    {
                        if (soundFilesList.Count > 0)
                        {
                            soundFile = soundFilesList[0];
                            soundFilesList.RemoveAt(0);
                        }
                    }
                    if (soundFile == null) break;

                    // For example, "ding.wav" becomes the executable's folder plus Media\ding.wav.
                    if (!System.IO.Path.IsPathRooted(soundFile))
                    {
                        // try with application folder
                        string p = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                        soundFile = System.IO.Path.Combine(System.IO.Path.Combine(p, "Media"), soundFile);
                    }

                    if (System.IO.File.Exists(soundFile))
                    {
                        // SND_FILENAME without SND_ASYNC plays synchronously, so sounds never
                        // overlap. The return value is ignored.
                        PlaySoundW(soundFile, System.IntPtr.Zero, Winmm.SND_FILENAME);
                    }
                }
            }
        }

        #endregion
    }
}
