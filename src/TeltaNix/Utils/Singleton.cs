using UnityEngine;

namespace TeltaNix.Utils
{
    /// <summary>
    /// Gives the live component of type T: set when it wakes, cleared when it is destroyed.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        public static T instance { get; private set; }

        public static bool IsInstanceExists
        {
            get { return instance != null; }
        }

        protected virtual void Awake()
        {
            instance = (T)this;
        }

        protected virtual void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }
    }
}
