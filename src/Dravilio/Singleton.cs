/*
 * Keeps one lazily created instance per type T, each in the static slot of its own Storage<T>,
 * built by a supplied factory or by the parameterless constructor.
 */
using System;
using System.Threading;
namespace Dravilio
{
    public static class Singleton
    {
        public static T GetInstance<T>(Func<T> op)
        {
            // The second check under the lock stops racing threads from both running op; if op
            // throws, nothing is stored and a later call tries again.
            if(Storage<T>.Instance == null)
            {
            	Monitor.Enter(typeof(Storage<T>));
                try
                {
                	if(Storage<T>.Instance == null)
                	{
                		var newInstance = op();
                		Thread.MemoryBarrier();
                		Storage<T>.Instance = newInstance;
                	}
                }
                finally
            	{
                    Monitor.Exit(typeof(Storage<T>));
            	}
            }

            return Storage<T>.Instance;
        }

        public static T GetInstance<T>()
            where T : new()
        {
            return GetInstance(() => new T());
        }


        private static class Storage<T>
        {
            internal static T Instance { get; set; }
        }
    }
}
