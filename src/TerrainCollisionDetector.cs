/*
 * Raises the OnCollided event for every 2D collision that enters this object.
 */
using System;
using UnityEngine;

public class TerrainCollisionDetector : MonoBehaviour {
    public event Action<Collision2D> OnCollided = delegate { };

    private void OnCollisionEnter2D(Collision2D collision) {
        OnCollided(collision);
    }
}
