/*
 * Enemy game element that adds no state, and its Explode does nothing.
 */
using UnityEngine;

public class Enemy : GameElementTraits, IEnemy {
    public void Explode() {
    }
}
