namespace CommonTools
{
    /// <summary>
    /// summary for all singletons in the application. 
    /// Use your class Singleton<YourClass>.Object to get your singleton
    /// </summary>
    /// <typeparam name="T">ISingletonInit</typeparam>
    public abstract class Singleton<T> where T : class, ISingletonInit, new()
    {
        /// <summary>
        /// Access to the local singleton instance.
        /// The singleton itselfe will only be created if this property is used.
        /// </summary>
        public static T Object
        {
            get
            {
                T instance = InternalSingleton.Instance; // this will create the instance upon access to it.
                if ( !isInitialized )
                {
                    lock ( initLock )
                    {
                        if ( !isInitialized )
                        {
                            instance.InitInstance();
                            isInitialized = true;
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// return if singleton is initialized
        /// </summary>
        public static bool IsInitialized
        {
            get
            {
                return isInitialized;
            }
        }

        private static class InternalSingleton
        {
            internal static readonly T Instance;

            static InternalSingleton()
            {
                Instance = new T();
            }
        }

        private static volatile bool isInitialized = false;

        private static readonly object initLock = new object();
    }
}
