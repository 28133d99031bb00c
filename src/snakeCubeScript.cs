/*
 * Each snake cube removes itself off the game screen and reports collisions through globals
 * statics.
 */
using System;
using UnityEngine;
[Serializable]
public class snakeCubeScript : MonoBehaviour
{
    public void Start()
    {
    }
    public void Update()
    {
        if (globals.myScreen != "game")
            Destroy(gameObject);
    }
    /// <summary>
    /// Hitting an item adds one plus the remaining bonus to maxLength, resets bonus to 25 and
    /// queues a new item; within a frame of a spawn, the item is only replaced. Any other collider
    /// ends the game.
    /// </summary>
    public void OnCollisionEnter(Collision collision)
    {
        var colliderName = collision.collider.name;
        if (colliderName == "item")
            if (globals.framesSinceNewItem > 1)
            {
                globals.maxLength++;
                globals.maxLength += globals.bonus;
                globals.bonus = 25;
                Destroy(collision.collider.gameObject);
                globals.addItem = true;
                audioManager.playSound = 2;
            }
            else
            {
                Destroy(collision.collider.gameObject);
                globals.addItem = true;
            }
        else
        {
            Debug.Log("DIED");
            audioManager.playSound = 3;
            globals.endTheGame = true;
        }
    }
}
