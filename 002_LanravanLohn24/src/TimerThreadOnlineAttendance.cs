/*
 * Raises the timerUpdateGUI event on a background thread once per interval of minutes. A static
 * event handle pauses and resumes the loop, and aborting the thread ends it.
 */
using System;
using System.Windows.Forms;
using System.Threading;


namespace Lanravan.Lohn24
{
    // Erstellen einer Klasse, die Thread verwaltet
    public class TimerThreadOnlineAttendance
    {
        private Thread timerThread;
        /// <summary>
        /// Static, so pausing one instance pauses all of them; it starts signalled, so the loop
        /// runs at once.
        /// </summary>
        private static ManualResetEvent evt = new ManualResetEvent(true);

        int minuteTurnus;

        public delegate void TimerFinischedUpdateGUI();
        public event TimerFinischedUpdateGUI timerUpdateGUI;

        public TimerThreadOnlineAttendance(int turnusMinute)
        {
            minuteTurnus = turnusMinute;
        }

        public void StartTimerTurnus()
        {
            timerThread = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        evt.WaitOne();
                        // For example, a turnus of 5 sleeps 300000 ms.
                        Thread.Sleep(minuteTurnus * 60000); // Turnus in Minuten
                        // A second wait holds back the event if a pause came during the sleep.
                        evt.WaitOne();
                        try
                        {
                            // Exceptions from handlers are swallowed so the loop keeps running.
                            Util.InvokeEventHandler(timerUpdateGUI, null);
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
                catch (ThreadAbortException ex)
                {
                }
                catch (Exception ex)
                {
                    Util.LogException(ex);
                }
            });
            timerThread.Start();
        }

        public void PauseOrResumeOnline(bool pause)
        {
            if (pause)
            {
                evt.Reset();
                return;
            }
            evt.Set();
        }


        public void StopTimerTurnus()
        {
            // StartTimerTurnus must have been called first, or timerThread is null.
            timerThread.Abort();
        }
    }
}
