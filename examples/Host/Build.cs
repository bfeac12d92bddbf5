/*
 * Makes scene objects with a name, an optional parent, an active flag and an optional tag, then
 * adds one configured component for text, image, audio source or box collider. It also hands out
 * blank sprites, materials and audio clips. These are cached in one static dictionary for the life
 * of the process, so asking again for the same type and name returns the instance made first.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>Small helpers that make scene objects and blank placeholder assets.</summary>
    public static class Build
    {
        /// <summary>
        /// The key is the asset type's name followed by the asset name. A sprite and a material
        /// both named Rifle are therefore separate entries.
        /// </summary>
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Sprite Sprite(string name) { return Asset(name, () => new Sprite { name = name }); }
        public static Material Material(string name) { return Asset(name, () => new Material(name)); }
        public static AudioClip Clip(string name, float seconds = 1f)
        {
            // The clip has seconds * 1000 samples at 1000 a second on one channel, so 0.3 gives
            // 300 samples, or 0.3 s. Because of the cache, a later call with the same name but
            // another length returns the first clip.
            return Asset(name, () => AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false));
        }
        static T Asset<T>(string name, System.Func<T> make) where T : Object
        {
            // The factory runs only on a cache miss, and its result is stored under the same key
            // that the lookup used.
            if (!assets.TryGetValue(typeof(T).Name + name, out Object found)) assets[typeof(T).Name + name] = found = make();
            return (T)found;
        }

        public static GameObject Make(string name, Transform parent = null, bool active = true, string tag = null)
        {
            var go = new GameObject(name);
            if (tag != null) go.tag = tag;
            // Passing false keeps the new object's local values, so it sits at the parent's origin
            // until a caller moves it.
            if (parent != null) go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        public static TextMeshProUGUI Text(Transform parent, string name, string text, bool active = true)
        {
            var t = Make(name, parent, active).AddComponent<TextMeshProUGUI>();
            t.text = text;
            return t;
        }

        public static Image Image(Transform parent, string name, Sprite sprite = null, bool active = true, float fill = 1f)
        {
            var i = Make(name, parent, active).AddComponent<Image>();
            i.sprite = sprite;
            // A fill of 1 counts as full. The screen dump reports a fill only when it differs from
            // 1.
            i.fillAmount = fill;
            return i;
        }

        public static AudioSource Source(Transform parent, string name, AudioClip clip, bool loop)
        {
            var s = Make(name, parent).AddComponent<AudioSource>();
            s.clip = clip;
            s.loop = loop;
            return s;
        }

        public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
        {
            var b = go.AddComponent<BoxCollider>();
            b.size = size;
            b.isTrigger = trigger;
            return b;
        }
    }
}
