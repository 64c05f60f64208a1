/*
 * IUpdater backed by System.Timers.Timer, whose Elapsed handler runs on a thread-pool thread
 * rather than Unity's main thread. Each tick passes the wall-clock seconds since the previous
 * tick. AutoReset is the timer's own setting, which defaults to true.
 */
using System;
using System.Timers;

namespace Framework.Utils.Updater
{
    public class NativeUpdater : IUpdater
    {
        private Timer timer;
        private bool isStarted;
        private TimerCallBack callback;
        private DateTime lastUpdateTime;

        public NativeUpdater()
        {
            this.timer = new Timer();
        }

        #region IUpdater Members

        public bool AutoReset
        {
            get { return this.timer.AutoReset; }
            set { this.timer.AutoReset = value; }
        }

        public void StartTimer(float deltatime, TimerCallBack callback)
        {
            // A second call while running is ignored, keeping the first interval and callback.
            if (!isStarted)
            {
                // Seconds to milliseconds, so 0.5 becomes 500; Timer throws for zero or negative
                // intervals.
                this.timer.Interval = deltatime * 1000;
                this.callback = callback;
                this.timer.Elapsed += OnElapse;
                lastUpdateTime = DateTime.Now;
                this.timer.Start();
                this.isStarted = true;
            }
        }

        public void StopTimer()
        {
            if (isStarted)
            {
                timer.Stop();
                this.timer.Elapsed -= OnElapse;
                isStarted = false;
                callback = null;
            }
        }

        #endregion

        private void OnElapse(object sender, ElapsedEventArgs e)
        {
            // The local copy keeps a StopTimer on another thread from clearing the callback
            // between the null check and the call.
            TimerCallBack callback = this.callback;
            if (callback != null)
            {
                callback((float) (DateTime.Now - lastUpdateTime).TotalSeconds);
            }
            lastUpdateTime = DateTime.Now;
            if (!this.timer.AutoReset)
            {
                this.timer.Stop();
                this.timer.Elapsed -= OnElapse;
                isStarted = false;
                callback = null;
            }
        }
    }
}
