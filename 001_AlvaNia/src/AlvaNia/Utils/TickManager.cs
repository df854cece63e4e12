// The game's TickManager: updates the registered ticks on the main thread; Engine calls Update once a frame.
using System.Collections.Generic;

namespace AlvaNia.Utils
{
    public class TickManager
    {
        private static TickManager _ins = new TickManager();
        private List<Tick> _ticks = new List<Tick>();
        private List<Tick> _updating = new List<Tick>();

        public static TickManager GetIns()
        {
            return _ins;
        }

        /// <summary>
        /// A tick already registered is not added twice.
        /// </summary>
        public void Register(Tick tick)
        {
            if (!_ticks.Contains(tick))
            {
                _ticks.Add(tick);
            }
        }

        public void UnRegister(Tick tick)
        {
            _ticks.Remove(tick);
        }

        public bool IsRegister(Tick tick)
        {
            return _ticks.Contains(tick);
        }

        /// <summary>
        /// Updates in registration order. A tick may register or unregister ticks (itself too)
        /// from its Update: one registered during this call first runs next frame, one
        /// unregistered during it is not updated again.
        /// </summary>
        public void Update(float delay)
        {
            _updating.Clear();
            _updating.AddRange(_ticks);
            for (int i = 0; i < _updating.Count; i++)
            {
                if (_ticks.Contains(_updating[i]))
                {
                    _updating[i].Update(delay);
                }
            }
        }
    }
}
