/*
 * Countdown shown in a Text label. StartTimeMeasurement sets whole minutes and starts a coroutine
 * that draws m:ss. The coroutine then repeatedly waits one real-time second, subtracts a second
 * and redraws, until it reaches zero and raises TimeUp. Stop ends the coroutine and returns the
 * time left. Pause is Stop with an extra log, and Resume starts a fresh coroutine from the stored
 * m_TimeLeft. That field is the only state carried between these calls.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace S1
{
    public class S1_Timer : MonoBehaviour
    {
        [Serializable]
        private class CachedComponents
        {
            [SerializeField] internal Text m_Text;
        }

        public static S1_Timer Instance { get; private set; }
        public event EventHandler TimeUp;

        private TimeSpan m_TimeLeft;
        private Coroutine m_TimeMeasurementProcess;
        [SerializeField] private CachedComponents m_Components;

        private void Awake()
        {
            Instance = this;

            Rennotia.InitializationManager.Instance.RegisterEntry(Init, 0);
        }

        private void Init()
        {

        }

        public void StartTimeMeasurement(int minutes)
        {
            // Starting with 2 shows "2:00".
            m_TimeLeft = new TimeSpan(0, minutes, 0);
            m_TimeMeasurementProcess = StartCoroutine(TimeMeasurementProcess());
        }

        public TimeSpan StopTimeMeasurement()
        {
            Debug.Log("[Timer]: Stop");
            // The time returned is what was last subtracted to. A second that is partly elapsed is
            // not counted, because the coroutine subtracts only after a full wait.
            StopCoroutine(m_TimeMeasurementProcess);
            return m_TimeLeft;
        }

        public void PauseTimeMeasurement()
        {
            Debug.Log("[Timer]: Pause");
            StopTimeMeasurement();
        }

        public void ResumeTimeMeasurement()
        {
            Debug.Log("[Timer]: Resume");
            // Continues from m_TimeLeft but begins a new full-second wait, so the partial second
            // that was running at Pause is waited again.
            m_TimeMeasurementProcess = StartCoroutine(TimeMeasurementProcess());
        }

        private IEnumerator TimeMeasurementProcess()
        {
            // Seconds are zero-padded, so 1:05 displays as "1:05".
            m_Components.m_Text.text = m_TimeLeft.Minutes.ToString() + ":" + m_TimeLeft.Seconds.ToString("00");

            // A start of zero minutes skips the loop. StartCoroutine runs the coroutine up to its
            // first yield, so it then raises TimeUp inside the StartTimeMeasurement call.
            while (m_TimeLeft.Ticks > 0)
            {
                // WaitForSecondsRealtime ignores Time.timeScale, so the countdown keeps running
                // when game time is scaled.
                yield return new WaitForSecondsRealtime(1.0f);
                m_TimeLeft = m_TimeLeft.Subtract(new TimeSpan(0, 0, 1));
                m_Components.m_Text.text = m_TimeLeft.Minutes.ToString() + ":" + m_TimeLeft.Seconds.ToString("00");
            }

            // TimeUp fires only when the countdown reaches zero, never on Stop or Pause.
            if (TimeUp != null)
            {
                TimeUp(this, EventArgs.Empty);
            }
        }
    }
}
