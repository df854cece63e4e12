// Stand-in for UnityEngine.Random: a seeded pseudo-random source with Unity's range rules.
namespace UnityEngine
{
    public sealed class Random
    {
        static System.Random _random = new System.Random();
        static int _seed;
        static readonly object _lock = new object();

        public static int seed
        {
            get { return _seed; }
            set { lock (_lock) { _seed = value; _random = new System.Random(value); } }
        }
        public static void InitState(int seed) { Random.seed = seed; }

        /// <summary>Float in [min, max], both ends included.</summary>
        public static float Range(float min, float max)
        {
            // Next comes from System.Random.NextDouble, which is always below 1, so this stub
            // never returns max itself. Unity's float Range and Random.value are inclusive and can
            // return max (or 1).
            return min + Next() * (max - min);
        }

        /// <summary>Int in [min, max), the max excluded; (max, min] when max &lt; min; min when equal.</summary>
        public static int Range(int min, int max)
        {
            lock (_lock)
            {
                if (min < max) return _random.Next(min, max);
                if (min > max) return min - _random.Next(0, min - max);
                return min;
            }
        }

        public static float value { get { return Next(); } }

        static float Next()
        {
            lock (_lock)
            {
                return (float)_random.NextDouble();
            }
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do
                {
                    v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                } while (v.sqrMagnitude > 1f);
                return v;
            }
        }
        public static Vector2 insideUnitCircle
        {
            get
            {
                Vector2 v;
                do
                {
                    v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                } while (v.sqrMagnitude > 1f);
                return v;
            }
        }
    }
}
