/*
 * Holds a single integer VersionNumber property marked with a JsonSerializable attribute.
 */
#define NO_WRITABLE
using UnityEngine;
using DradaVel;
using Fibers;

using LitJson;
public class LiveVersionConfig
{
    [JsonSerializable("VersionNumber")]
    public int VersionNumber { get; set; }
}
