/*
 * Frame-driven IUpdater that only ticks while Unity calls Update on it. While started, it adds
 * each frame's Time.deltaTime and fires the callback once the total exceeds the interval. It is
 * one-shot by default because autoReset starts false; with AutoReset the total restarts at 0.
 */
using UnityEngine;
using System;

namespace Framework.Utils.Updater
{
    public class UnityUpdater : MonoBehaviour, IUpdater 
    {

        private bool isStarted;
        private bool autoReset = false;
        private TimerCallBack m_callback = null;
        private float m_deltatime;
        private float m_interval;
        private DateTime lastUpdateTime;

        #region IUpdater Members

        public bool AutoReset
        {
            get { return autoReset; }
            set { autoReset = value; }
        }

        public void StartTimer(float deltatime, TimerCallBack callback)
        {
            if (!isStarted)
            {
                m_deltatime = deltatime;
                m_interval = 0;
                m_callback = callback;
                isStarted = true;                
            }
        }

        public void StopTimer()
        {
            if (isStarted)
            {
                isStarted = false;
                m_callback = null;
            }
        }

        #endregion

        private void OnElapse(float deltatime)
        {
            if (m_callback != null)
            {
                m_callback(deltatime);
            }
            if (autoReset)
            {
                m_interval = 0;
            }
            else
            {
                isStarted = false;
                m_callback = null;
            }
        }

        public void Update()
        {
            if (isStarted)
            {
                m_interval += Time.deltaTime;
                if (m_interval > m_deltatime)
                {
                    // With a 0.5 s interval and 0.2 s frames the total goes 0.2, 0.4, 0.6 and the
                    // callback gets 0.6; restarting at 0 drops the 0.1 excess.
                    OnElapse(m_interval);
                }
            }
        }

    }
}
