/*
 * Holds a boolean as a long that is read and written through Interlocked, so threads share one
 * value without taking a lock.
 */
using System.Threading;

namespace ScreenSearch.Helpers
{
    public class ThreadSafeBool
    {
        private long _backing;
        public ThreadSafeBool(bool initValue)
        {
            _backing = initValue ? 1 : 0;
        }
        public bool Get()
        {
            return Interlocked.Read(ref _backing) == 1;
        }
        public void Set(bool value)
        {
            // CompareExchange changes the value only from the opposite state, so setting the value
            // it already holds does nothing.
            if (value)
                Interlocked.CompareExchange(ref _backing, 1, 0);
            else
                Interlocked.CompareExchange(ref _backing, 0, 1);
        }
    }
}
