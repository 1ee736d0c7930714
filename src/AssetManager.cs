/*
 * Registers prefabs, materials and audio clip sets by name into static dictionaries when each
 * manager starts, then serves them through static lookups. createAsset instantiates a registered
 * prefab with no rotation, and getMaterial returns a registered material. playSound builds a
 * throwaway GameObject with an AudioSource that destroys itself after the clip's length, and
 * PlayClip does the same for a clip passed in directly. The name-based lookups return null for any
 * name not yet registered, so they depend on some manager's Start having already run.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AssetManager : MonoBehaviour {
    [Serializable]
    public struct Asset
    {
        public string name;
        public GameObject prefab;
        public bool pool;
    }

    [Serializable]
    public struct AssetAudio
    {
        public string name;
        /// <summary>
        /// When true, playSound steps through the clips in order instead of picking one at random.
        /// </summary>
        public bool isContinious;
        /// <summary>
        /// The position reached in the clip array for cycling entries; it is not serialized, so it
        /// starts at 0.
        /// </summary>
        [NonSerialized]
        public int index;
        public AudioClip[] prefab;
    }

    [Serializable]
    public struct AssetMaterial
    {
        public string name;
        public Material prefab;
    }

    public Asset[] assets;
    public AssetMaterial[] materials;

    public AssetAudio[] audioclips;

    static Dictionary<string, Asset> dic = new Dictionary<string, Asset>();
    static Dictionary<string, Material> mats = new Dictionary<string, Material>();
    static Dictionary<string, AssetAudio> clips = new Dictionary<string, AssetAudio>();
    void Start()
    {
        foreach (var i in assets)
        {
            // Entries with no name are skipped; the first entry per name across all managers wins,
            // since the dictionaries are static.
            if (!dic.ContainsKey(i.name) && i.name != string.Empty)
            {
                dic.Add(i.name, i);
            }
        }
        foreach (var i in materials)
        {
            if (!mats.ContainsKey(i.name) && i.name != string.Empty)
            {
                mats.Add(i.name, i.prefab);
            }
        }

        foreach (var i in audioclips)
        {
            if (!clips.ContainsKey(i.name) && i.name != string.Empty)
            {
                clips.Add(i.name, i);
            }
        }
        // The dictionary holds its own copies of the structs, so this array is not read again.
        assets = null;
    }


    void Update()
    {

    }

    public static GameObject createAsset(string name, Vector3 position = new Vector3())
    {
        if (dic.ContainsKey(name))
        {
            return Instantiate(dic[name].prefab, position, Quaternion.identity);
        }
        return null;
    }


    public static Material getMaterial(string name, Vector3 position = new Vector3())
    {
        if (mats.ContainsKey(name))
        {
            return mats[name];
        }
        return null;
    }

    public static GameObject playSound(string name, Vector3 position = new Vector3(), bool ignorepause = false)
    {
        if (clips.ContainsKey(name))
        {
            var g = new GameObject("One Shoot");
            var a = g.AddComponent<AudioSource>();
            a.ignoreListenerPause = ignorepause;

            var entry = clips[name];
            var clip = entry.prefab;
            // Random.Range with int arguments excludes the upper bound, so the random branch picks
            // any index from 0 to Length - 1.
            if(entry.isContinious)
            {
                // The entry is a struct copy, so the advanced index must be written back into the
                // dictionary or every call would replay the same clip; with 3 clips and index 4, 4
                // % 3 picks the second clip and the stored index becomes 5.
                a.clip = clip[entry.index % clip.Length];
                entry.index++;
                clips[name] = entry;
            }
            else
                a.clip = clip[UnityEngine.Random.Range(0, clip.Length)];

            a.minDistance = 10;
            g.transform.position = position;
            a.Play();
            Destroy(g, a.clip.length);
            return g;
        }
        return null;
    }

    public static GameObject PlayClip(AudioClip clip, Vector3 position = new Vector3(), float pitch = 1)
    {
        var g = new GameObject("One Shoot");
        var a = g.AddComponent<AudioSource>();
        a.clip = clip;
        // A negative pitch plays the clip backwards, so the playhead starts at the last sample
        // instead of the first.
        a.pitch = pitch;
        if (pitch < 0)
            a.timeSamples = a.clip.samples - 1;
        a.minDistance = 10;
        g.transform.position = position;
        a.Play();
        Destroy(g, a.clip.length);
        return g;
    }
}
