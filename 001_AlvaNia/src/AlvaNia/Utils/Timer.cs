// The game's Timer: calls timerHandler on the main thread with the time elapsed since its last call, until isValid is false.
using System;

namespace AlvaNia.Utils
{
    public class Timer : Tick
    {
        /// <summary>
        /// Set to false to stop the timer; it unregisters itself at its next update.
        /// </summary>
        public bool isValid = true;
        public Action<float> timerHandler;

        private float _delay;
        private int _count;
        private int _callNum;
        private float _elapsed;

        /// <summary>
        /// Registers itself at once. delay is the least time in seconds between two calls, so 0
        /// calls once a frame; count is how many calls to make before stopping, 0 for no end.
        /// </summary>
        public Timer(float delay, int count)
        {
            _delay = delay;
            _count = count;
            TickManager.GetIns().Register(this);
        }

        public override void Update(float delay)
        {
            if (!isValid)
            {
                TickManager.GetIns().UnRegister(this);
                return;
            }
            _elapsed += delay;
            if (_elapsed < _delay)
            {
                return;
            }
            float elapsed = _elapsed;
            _elapsed = 0f;
            if (timerHandler != null)
            {
                timerHandler(elapsed);
            }
            _callNum++;
            if (_count > 0 && _callNum >= _count)
            {
                isValid = false;
                TickManager.GetIns().UnRegister(this);
            }
        }
    }
}
