using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

// Base generic for easy single implementation.
// Usage.c = Singleton<c>.Instance. This method implies that class c inherits from Singleton.
namespace DeltaDNA {
    /// <summary>
    /// Single-instance base: Instance returns the one scene object of T, creating a kept-alive one
    /// when none exists. The static fields below exist separately for each T.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
        private static T _instance;
        private static object _lock = new object();

        public static T Instance {
            get {
                // Once any T singleton has been destroyed, Instance returns null for the rest of
                // the run.
                if(applicationIsQuitting) {
                    return null;
                }
                lock(_lock) {
                    if(_instance == null) {
                        _instance = (T)FindObjectOfType(typeof(T));
                        // With duplicates in the scene, the first one found is returned and
                        // nothing is created.
                        if(FindObjectsOfType(typeof (T)).Length > 1) {
                            return _instance;
                        }
                        if(_instance == null) {
                            var singleton = new GameObject();
                            _instance = singleton.AddComponent<T>();
                            singleton.name = "(singleton) " + typeof (T);
                            DontDestroyOnLoad(singleton);
                        }
                    }
                    return _instance;
                }
            }
        }

        private static bool applicationIsQuitting = false;
        /// <summary>
        /// When Unity quits, it destroys objects in a random order.
        /// In principle, a Singleton is only destroyed when application quits.
        /// If any script calls Instance after it have been destroyed, 
        ///   it will create a buggy ghost object that will stay on the Editor scene
        ///   even after stopping playing the Application. Really bad!
        /// So, this was made to be sure we're not creating that buggy ghost object.
        /// </summary>
   
        public virtual void OnDestroy () {
            // Set on any destroy, not only at quit, and never cleared again.
            applicationIsQuitting = true;
        }
    }
}
