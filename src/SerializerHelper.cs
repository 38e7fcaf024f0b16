/*
 * Reads and writes values through one flat list of floats given by SetLists, which must come
 * before any save or load. Saves append in call order and loads read back from a cursor, so loads
 * must follow the same order as saves: Bounds are center then size, and vectors are x, y, z.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class SerializerHelper
{
    int floatCounter;
    List<float> floats;

    public void BeginLoad()
    {
        floatCounter = 0;
    }

    public void BeginSave()
    {
        floats.Clear();
    }
    
    public Bounds LoadBounds()
    {
        return new Bounds(LoadVector(), LoadVector());
    }
    
    public float LoadFloat()
    {
        // Reading past the end yields 0 instead of failing, so data shorter than expected loads as
        // zeros.
        if(floatCounter >= floats.Count)
            return 0;
        return floats[floatCounter++];
    }
    
    public int LoadInt()
    {
        // Ints are stored as floats and truncated back on load.
        return (int) LoadFloat();
    }

    public Vector3 LoadVector()
    {
        return new Vector3(LoadFloat(), LoadFloat(), LoadFloat());
    }
    
    public void Save(ref Bounds bounds)
    {
        Save(bounds.center);
        Save(bounds.size);
    }
    
    public void Save(int value)
    {
        floats.Add(value);
    }
    
    public void Save(float value)
    {
        floats.Add(value);
    }
    
    public void Save(Vector3 value)
    {
        floats.Add(value.x);
        floats.Add(value.y);
        floats.Add(value.z);
    }
    
    public void SetLists(List<float> floats)
    {
        this.floats = floats;
    }
}
