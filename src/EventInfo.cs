/*
 * Holds an image string and integer version, each mapped to a same-named JSON key.
 */
using System;
using System.Xml.Serialization;

public class EventInfo
{
    // Properties
    [JsonSerializable("Image")]
    public string Image { get; set;}
    [JsonSerializable("Version")]
    public int Version { get; set;}
}
