/*
 * Shows quest lines by key: each item pairs a key with a UI object whose Text receives the
 * formatted quest. Awake indexes the items and hides them all, and setitems then fills in and
 * shows only the ones a level asks for.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class QuestUI : MonoBehaviour {

    [Serializable]
    public struct uiitem
    {
        public string key;
        public GameObject obj;
        [HideInInspector]
        public Text text;
        [HideInInspector]
        public Image image;
    }

    public uiitem[] items;

    Dictionary<string, uiitem> dic = new Dictionary<string, uiitem>();
    void Awake()
    {
        foreach (var i in items)
        {
            // Add throws on a duplicate key, so each item needs a distinct key.
            dic.Add(i.key, i);
            i.obj.SetActive(false);
        }
    }
	// Use this for initialization
	void Start () {
        Debug.Log("questui");
	}

    void OnDisable()
    {
        
    }

	// Update is called once per frame
	void Update () {
	
	}

    [ContextMenu("oto set")]
    public void set()
    {
        if (items.Length == 0)
        {
            items = new uiitem[transform.childCount];
            for (int i = 0; i < items.Length; ++i)
            {
                items[i] = new uiitem();
                items[i].obj = transform.GetChild(i).gameObject;
                items[i].key = items[i].obj.name;
            }
        }
        for (int i = 0; i < items.Length; ++i)
        {
            var item = items[i];
            if (!item.obj)
                continue;
            if (!item.text)
                item.text = item.obj.GetComponentInChildren<Text>();
            if (!item.image)
                item.image = item.obj.GetComponentInChildren<Image>();
            // Items are structs, so the filled copy must be written back.
            items[i] = item;
        }
    }

    public void setitems(LevelManager.TQuest[] q)
    {
        foreach (var i in q)
        {
            if (dic.ContainsKey(i.key))
            {
                // Format "in {0} seconds" with count 5 shows "in 5 seconds"; keys with no item are
                // skipped.
                dic[i.key].text.text = string.Format(i.format, i.count);
                dic[i.key].obj.SetActive(true);
            }
        }
    }
}
