using System;//引入名字空间
using DradaVel;
using DradaVel.Model;
using DradaVel.Storage;
using UnityEngine;
using Fibers;
using DradaVel.Log;
using P31.Rest;
using DradaVel.VariantResources;
using DradaVel.Remote;

/// <summary>
/// Has no members, so any instance carries no state.
/// </summary>
public class LivesManager
{
}
