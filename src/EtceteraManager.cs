/*
 * Unity-dependent class with no members, fields or behaviour of its own.
 */
using UnityEngine;

public class EtceteraManager
{
}
