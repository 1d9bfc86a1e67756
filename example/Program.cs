/*
 * Drives one Level from standard input. Each line is split into words, and the first word joined
 * with the word count picks a case, so "wait 1" becomes wait2. Commands set the stub Input or send
 * messages directly; wait runs frames and then prints the state. Reading ends at the end of input
 * or once a scene has loaded.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// Plays the engine's remaining part: reads the player's commands, one a line, and runs the level's frames.
var level = new Level();
var gunFire = level.gun.gunParticles[0];
for (string line; (line = Console.ReadLine()) != null && SceneManager.loaded < 0;)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Holds one entry per word after the first: the first object in the scene with that name, or
    // null. Numbers give null too, which only the touch and hit cases look at.
    var named = words.Skip(1).Select(name => Engine.objects.Find(o => o.name == name)).ToList();
    float a = 0, b = 0;
    bool numbers = words.Length == 3 && float.TryParse(words[1], out a) && float.TryParse(words[2], out b);
    // An empty line has no words, so FirstOrDefault gives null and the key becomes "0", which is
    // ignored below.
    var command = words.FirstOrDefault() + words.Length;
    switch (command)
    {
        // Checked before the other touch and hit cases. IndexOf plus one maps back to the word:
        // for "hit enemy1 x", named is [enemy1, null] and words[2], "x", is printed.
        case "touch2" or "leave2" or "hit2" or "hit3" when named.Contains(null):
            Console.WriteLine($"nothing called {words[named.IndexOf(null) + 1]}");
            break;
        case "keys3" when numbers:
            Input.SetAxis("Horizontal", a);
            Input.SetAxis("Vertical", b);
            break;
        case "mouse3" when numbers:
            Input.mousePosition = new Vector3(a, b, 0);
            break;
        case "fire1":
            Input.Press("Fire1");
            break;
        case "release1":
            Input.Release("Fire1");
            break;
        // An object without a Collider matches no later case and ends in "cannot do".
        case "touch2" or "leave2" when named[0].GetComponent<Collider>() is Collider trigger:
            level.player.SendMessage(command == "touch2" ? "OnTriggerEnter" : "OnTriggerExit", trigger);
            break;
        case "hit2" when gunFire.emissionRate == 0:
            Console.WriteLine("the gun is not firing");
            break;
        // A particle of the gun, or of the object named after the target.
        case "hit2" or "hit3":
            named[0].SendMessage("OnParticleCollision", named.Count == 2 ? named[1] : gunFire.gameObject);
            break;
        case "wait2" when float.TryParse(words[1], out a):
            level.Wait(a);
            Print();
            break;
        case "0":
            break;
        default:
            Console.WriteLine($"cannot do: {line}");
            break;
    }
}

void Print()
{
    var stats = level.stats;
    Console.WriteLine($"time {level.time:F2} s\nplayer {level.player.transform.position} life {stats.life:F2} alive {stats.isalive} Run {stats.anim.GetBool("Run")}");
    Console.WriteLine($"turret {level.movement.turret.transform.forward} gun emission {gunFire.emissionRate} shots {level.player.GetComponent<AudioSource>().played}");
    Console.WriteLine($"camera rig {level.rig.transform.position} camera offset {level.cam.transform.localPosition}\ndamage icon {level.icon.color}");
    Console.WriteLine(string.Join(" | ", level.enemies.Select(e => e.gameObject.name + (Gone(e) ? " gone" : $" {e.transform.position} life {e.life}"))));
    Console.WriteLine(string.Join(" | ", level.folders.Select(f => f.gameObject.name + (Gone(f) ? " done" : $" {f.backupIndicator.value:F2}/{f.backupTime} s"))));
    var objective = level.objective;
    Console.WriteLine($"objective {objective.folderAmmount} door {objective.doorBlocker.activeSelf} second horde {objective.secondHorde.activeSelf} success scale {level.success.transform.localScale}");
    Console.WriteLine(SceneManager.loaded < 0 ? "" : $"scene {SceneManager.loaded} loaded");
}

// Destroyed objects leave Engine.objects at the end of their frame, so absence stands for gone.
static bool Gone(Component part) => !Engine.objects.Contains(part.gameObject);
