/*
 * Each wall destroys itself on any frame while clearWalls is set.
 */
using System;
using UnityEngine;
[Serializable]
public class wallScript : MonoBehaviour
{
    public void Start()
    {
    }
    public void Update()
    {
        if (globals.clearWalls)
            Destroy(gameObject);
    }
}
