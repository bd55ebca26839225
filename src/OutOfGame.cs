/*
 * Raises OnOutOfGame whenever any 2D collider enters this object's trigger.
 */
using System;
using UnityEngine;

public class OutOfGame : MonoBehaviour
{
    public event Action OnOutOfGame = () => { };

    private void OnTriggerEnter2D(Collider2D col)
    {
        OnOutOfGame();
    }

}
