/*
 * Provides the base types the game builds on. BrideRia.MonoBehaviour seals Unity's Awake and Start
 * and forwards them to OnAwake and OnStart, so subclasses override those instead. Alongside it sit
 * a per-type ID counter and a Player whose coins persist as JSON in ObscuredPrefs. There is also a
 * lazily located singleton base, an active-scene name accessor, and helpers for finding and
 * cloning child objects.
 */
using UnityEngine;
using System;

namespace BrideRia
{
    public class IDManager<T>
    { //T is any class
        /// <summary>
        /// A static field in a generic class gives each T its own counter. The pre-increment in
        /// newID makes the first ID 1.
        /// </summary>
        static int nextID = 0;
        public static int newID()
        {
            return ++nextID;
        }
    }

    #region Player

    [Serializable]
    public class Player : MonoBehaviour
    {

        private const string KeyPlayer = "CPKeyPlayer";

        public int coins;

        public override void OnStart()
        {
            base.OnStart();
           
            // Overwrites this component's serialized fields, such as coins, with the stored JSON.
            // Changes persist only when Save is called.
            var json = ObscuredPrefs.GetString(KeyPlayer, string.Empty);
            JsonUtility.FromJsonOverwrite(json, this);
        }


        public string ToJson()
        {
            return JsonUtility.ToJson(this);
        }

        public void Save()
        {
            ObscuredPrefs.SetString(KeyPlayer, ToJson());
        }
    }

    #endregion


    #region MonoBehaviour

    public class Behaviour : UnityEngine.MonoBehaviour
    {
        public virtual void Awake()
        {
        }

        public virtual void Start()
        {
        }
    }

    public class MonoBehaviour : Behaviour
    {
        private Animator _animator;

        public Animator animator
        {
            get
            {
                // Unity's == reports a destroyed or missing Animator as null, so the lookup is
                // retried on every access until one is found.
                if (_animator == null)
                {
                    _animator = GetComponent<Animator>();
                }

                return _animator;
            }
        }

        public virtual void OnAwake()
        {

        }

        public virtual void OnStart()
        {

        }

        /// <summary>
        /// Sealed so Unity's message always reaches OnAwake. Subclasses cannot bypass it by
        /// overriding Awake.
        /// </summary>
        public sealed override void Awake()
        {
            OnAwake();
        }

        public sealed override void Start()
        {
            OnStart();
        }

        /// <summary>
        /// Destroy the gameobject this behaviour attached to.
        /// </summary>
        public void DestroyGameObject()
        {
            Destroy(gameObject);
        }
    }

    public class MonoSingleton<T> : MonoBehaviour 
    where T : MonoBehaviour {
        private static T _instance;

        public static T instance {
            get{
                if (_instance==null){
                    // Searches loaded objects on first use, and again whenever the cached instance
                    // is destroyed. Returns null if none exists.
                    _instance=FindObjectOfType<T>();
                }
                return _instance;
            }
        }


    }

    public class Scene : MonoBehaviour
    {
        public string sceneName
        {
            get {
                // Names the active scene, which may not be the scene holding this component.
                return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            }
        }
    }

    #endregion

    #region Extensions

    public static class CapUnityExtension
    {
        public static GameObject FindChild(this GameObject go, string name)
        {
            // transform.Find matches a direct child by name, or a slash-separated path; it does
            // not search deeper on a plain name.
            var child = go.transform.Find(name);
            return child == null ? null : child.gameObject;
        }

        public static T GetComponentOnChild<T>(this GameObject go, string name)
        where T : class
        {
            var child = go.FindChild(name);
            return child == null ? null : child.GetComponent<T>();
        }

        public static GameObject DuplicateOn(this GameObject go, GameObject parent)
        {
            var newGo = UnityEngine.Object.Instantiate(go);
            // The clone is activated even when the template is inactive. SetParent keeps its world
            // position.
            newGo.SetActive(true);
            if (parent != null)
            {
                newGo.transform.SetParent(parent.transform);
            }
            return newGo;
        }
    }

    #endregion


    public class AD {

    }
}
