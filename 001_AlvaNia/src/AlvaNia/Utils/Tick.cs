// The game's Tick: something TickManager updates once a frame while it is registered.
namespace AlvaNia.Utils
{
    public abstract class Tick
    {
        /// <summary>
        /// delay is the frame's elapsed time in seconds.
        /// </summary>
        public abstract void Update(float delay);
    }
}
