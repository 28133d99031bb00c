using System;
using UnityEngine;
using Boo.Lang.Runtime;
[Serializable]
public class wallScript : MonoBehaviour
{
    public void Start()
    {
    }
    public void Update()
    {
        // Polled every frame, so walls disappear within one frame of the flag being set.
        if (globals.clearWalls)
            Destroy(gameObject);
    }
}
