/*
 * Destroys the item once the game screen closes, and hides a just-spawned item in its first frame
 * while framesSinceNewItem is one or less.
 */
using System;
using UnityEngine;
[Serializable]
public class itemScript : MonoBehaviour
{
    public int lifeTime = 0;
    public void Start()
    {
        lifeTime = 0;
    }
    public void Update()
    {
        lifeTime++;
        if (globals.myScreen != "game")
            Destroy(gameObject);
        if (globals.framesSinceNewItem > 1)
            renderer.enabled = true;
        else if (lifeTime < 2)
            renderer.enabled = false;
    }
}
