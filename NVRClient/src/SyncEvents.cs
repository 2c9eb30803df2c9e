using System.Threading;

namespace NVRClient
{
    /// <summary>
    /// Signals between a producer and the audio thread. Both events are manual-reset: the thread
    /// resets InputEvent itself after playing, and ExitThreadEvent stays set once raised.
    /// </summary>
    public class SyncEvents
    {
        private EventWaitHandle _exitThreadEvent;
        private EventWaitHandle _inputEvent;

        public SyncEvents()
        {
            _exitThreadEvent = new ManualResetEvent(false);
            _inputEvent = new ManualResetEvent(false);
        }

        public EventWaitHandle ExitThreadEvent
        {
            get { return _exitThreadEvent; }
        }

        public EventWaitHandle InputEvent
        {
            get { return _inputEvent; }
        }
    }
}
