/*
 * Shows an integer Progress as a row of slot objects, each with an on and an off child. It runs in
 * edit mode too. Update watches SlotPrefab, SlotCount and Progress: a count change, or no slots
 * yet, rebuilds the row through Initialize, and a Progress change only toggles the existing slots
 * through UpdateProgress. Slots are recycled through the nested Pool rather than destroyed. The
 * UIGrid on the same object lays them out.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using System;

[ExecuteInEditMode]
public class SlotProgressBar : MonoBehaviour
{
    /// <summary>
    /// Called for each non-null slot after its on/off state is set, with the slot's index counted
    /// from zero.
    /// </summary>
    public delegate void SlotBehaviourHandler(SlotProgressBarSlot slot, bool active, int index);

    public GameObject SlotPrefab;
    public int SlotCount = 4;
    public int Progress;
    public int SlotsAcross;
    public bool ScaleSlots;
    public SlotBehaviourHandler SlotBehaviour;

    /// <summary>
    /// The last values Update acted on. They are compared each frame to detect changes made in the
    /// inspector or by scripts.
    /// </summary>
    int oldProgress = 0;
    int oldSlotCount;

    Pool pool;
    List<SlotProgressBarSlot> slots;

    public List<SlotProgressBarSlot> Slots
    {
        get { return slots; }
    }

    void Awake()
    {
        // create pool
        pool = new Pool(SlotPrefab);
    }

    /// <summary>
    /// Returns the slot at index. If none exists, returns null.
    /// </summary>
    public SlotProgressBarSlot GetSlot(int index)
    {
        // Needs slots to exist, so Initialize must have run. The checks turn out-of-range indices
        // into null.
        if (index < 0)
        {
            return null;
        }

        if (index >= slots.Count)
        {
            return null;
        }

        return slots[index];
    }

    public void Initialize()
    {
        // The template is hidden so it is not shown itself. Get activates each clone it hands out.
        SlotPrefab.gameObject.SetActive(false);

        // delete existing slots
        List<Transform> existing = new List<Transform>();
        // Children are copied to a list first, because reparenting them while enumerating
        // transform would change the collection being walked.
        foreach (Transform t in transform)
        {
            existing.Add(t);
        }

        foreach (Transform t in existing)
        {
            // Old slots go back to the pool inactive and unparented, so the loop below reuses them
            // before cloning the prefab.
            pool.Delete(t.gameObject);
            t.parent = null;
        }

        // create new slots
        slots = new List<SlotProgressBarSlot>();

        for (int i = 0; i < SlotCount; i++)
        {
            GameObject o = pool.Get();
            o.transform.parent = transform;
            o.transform.localScale = Vector3.one;
            slots.Add(o.GetComponent<SlotProgressBarSlot>());
        }

        // UIGrid must be on this same GameObject. Reposition arranges the freshly parented slots.
        GetComponent<UIGrid>().Reposition();

        UpdateProgress();
    }

    void OnDestroy()
    {
        if (pool != null)
        {
            // Only pooled, inactive objects are destroyed here. Active slots are children of this
            // object and go with it.
            pool.Destroy();
        }
    }

    void Update()
    {
        if (SlotPrefab != null)
        {
            if (pool == null)
            {
                pool = new Pool(SlotPrefab);
            }

            // A new prefab only affects future clones. Items already queued from the old prefab
            // are still reused first.
            if (pool.source != SlotPrefab)
            {
                pool.source = SlotPrefab;
            }

            if (SlotCount != oldSlotCount || slots == null)
            {
                oldSlotCount = SlotCount;
                Initialize();
            }

            if (Progress != oldProgress)
            {
                oldProgress = Progress;
                UpdateProgress();
            }
        }
    }

    void UpdateProgress()
    {
        if (slots == null)
        {
            Initialize();
        }

        for (int i = 0; i < slots.Count; i++)
        {
            SlotProgressBarSlot behaviour = slots[i];
            if (behaviour != null)
            {
                // Progress counts lit slots from index 0. With Progress 2 and four slots, slots 0
                // and 1 show On and slots 2 and 3 show Off. Zero or less lights none, and any
                // value above the count lights all.
                bool active = Progress > i;
                behaviour.On.SetActive(active);
                behaviour.Off.SetActive(!active);

                if (SlotBehaviour != null)
                {
                    SlotBehaviour (behaviour, active, i);
                }
            }
        }
    }

    /// <summary>
    /// A FIFO queue of inactive instances. Get reuses the oldest returned item before cloning
    /// source.
    /// </summary>
    public class Pool
    {
        public GameObject source;
        private Queue<GameObject> items;

        public Pool(GameObject source)
        {
            this.source = source;
            items = new Queue<GameObject>();
        }

        public void Delete(GameObject item)
        {
            item.SetActive(false);
            items.Enqueue(item);
        }

        public void Destroy()
        {
            foreach (GameObject item in items)
            {
                GameObject.Destroy(item);
            }
        }

        public GameObject Get()
        {
            GameObject o;
            if (items.Count == 0)
            {
                o = (GameObject)Instantiate(source);
            }
            else
            {
                o = items.Dequeue();
            }
            o.SetActive(true);
            return o;
        }
    }
}
