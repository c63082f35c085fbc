// Stand-in for the Unity engine (math/physics): UnityEngine.Random. Setting seed makes the
// sequence repeatable, for tests.
namespace UnityEngine
{
    public static class Random
    {
        static int mSeed = System.Environment.TickCount;
        static System.Random mRandom = new System.Random(mSeed);

        public static int seed
        {
            get { return mSeed; }
            set
            {
                mSeed = value;
                mRandom = new System.Random(value);
            }
        }

        // The int form excludes max; it returns min when the range is empty.
        public static int Range(int min, int max)
        {
            return max > min ? mRandom.Next(min, max) : min;
        }

        // The float form includes both ends.
        public static float Range(float min, float max)
        {
            return min + (float)mRandom.NextDouble() * (max - min);
        }
    }
}
