/*
 * Serializable game element kind that adds nothing to GameElementTraits.
 */
using System;
using System.Runtime.CompilerServices;
[Serializable]
public class Prop : GameElementTraits
{
}
