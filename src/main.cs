using System;
using System.IO;
using UnityEngine;
/// <summary>
/// The game's start. Builds what the scene held: the prefabs, the main object carrying globals and
/// audioManager, and the input settings; then plays it on the engine stand-in over the console.
/// </summary>
public class main
{
    public static void Main()
    {
        run(Console.In, Console.Out);
    }
    public static void run(TextReader input, TextWriter output)
    {
        Engine.open(output);
        // As the controls screen states them.
        Input.settings = new() { ["w"] = ("Vertical", 1), ["a"] = ("Vertical", -1), ["d"] = ("Horizontal", 1), ["s"] = ("Horizontal", -1), ["p"] = ("Pause", 1) };
        var scene = new GameObject("main");
        var game = scene.AddComponent<globals>();
        game.item = prefab<itemScript>("item", true);
        game.snakeCube = prefab<snakeCubeScript>("snakeCube", true);
        game.wall = prefab<wallScript>("wall", true);
        game.tempWall = prefab<wallScript>("tempWall", false);
        var sounds = scene.AddComponent<audioManager>();
        sounds.click = new AudioClip { name = "click" };
        sounds.collect = new AudioClip { name = "collect" };
        sounds.die = new AudioClip { name = "die" };
        sounds.pause = new AudioClip { name = "pause" };
        sounds.unpause = new AudioClip { name = "unpause" };
        scene.AddComponent<AudioSource>();
        UnityEngine.Object.Instantiate(scene, new Vector3(0, 0, 0), Quaternion.identity);
        Engine.run(input);
    }
    static GameObject prefab<T>(string name, bool solid) where T : Component, new()
    {
        var prefab = new GameObject(name);
        prefab.AddComponent<T>();
        prefab.AddComponent<Renderer>();
        if (solid)
            prefab.AddComponent<Collider>();
        return prefab;
    }
}
