/*
 * Saved transform values plus extra floats; pool, size and center are marked NonSerialized and are
 * not saved.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SerializedGameElement
{
    public Vector3 position;
    public Vector3 rotation;
    public Vector3 scale;
    public List<float> floats;

    [NonSerialized]
    public GameElementPool pool;

    [NonSerialized]
    public Vector3 size;

    [NonSerialized]
    public Vector3 center;
}
