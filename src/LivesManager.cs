/*
 * Declares the LivesManager class, which has no fields or methods.
 */
using System;//引入名字空间
using DradaVel;
using UnityEngine;
using Fibers;

public class LivesManager
{
}
