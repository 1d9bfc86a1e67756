/*
 * Checks the level's scripts through the stub engine: each test sets input or places objects, runs
 * frames with Wait, and compares positions and fields. Vectors and colours are compared through
 * their ToString, which rounds to two decimals, so values need only agree to about 0.005. The
 * helpers use the same entry points as the example's commands: axes, the Fire1 button, and trigger
 * messages sent to the player.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Each test plays a new level, as the example does.
public class Jobs : Level
{
    void Keys(float horizontal, float vertical)
    {
        Input.SetAxis("Horizontal", horizontal);
        Input.SetAxis("Vertical", vertical);
    }

    /// <summary>
    /// Sends the trigger message, with the named object's Collider, to every script on the player.
    /// A name with no object throws.
    /// </summary>
    void Touch(string name, string message = "OnTriggerEnter") => player.SendMessage(message, Engine.objects.Find(o => o.name == name).GetComponent<Collider>());

    /// <summary>
    /// The camera sits at the rig's origin, so any length of its local position is shake.
    /// </summary>
    float Shake() => cam.transform.localPosition.magnitude;

    [Fact]
    public void DrivingKeepsSpeedAndGroundAndTurnsTheBase()
    {
        player.transform.position = new Vector3(0, 1, 0);
        Keys(1, 1);
        Wait(1);
        // Speed 5 along the diagonal for 50 frames gives 5 × 0.707 ≈ 3.54 on each axis, so the
        // input is expected to be normalized rather than 7.07 long. y falls from 1 to the ground.
        Assert.Equal("(3.54, 0.00, 3.54)", player.transform.position.ToString());
        Assert.Equal("(0.71, 0.00, 0.71)", movement.tankBase.transform.forward.ToString());
        Assert.True(stats.anim.GetBool("Run"));
        Keys(0, 0);
        Wait(0.02f);
        Assert.False(stats.anim.GetBool("Run"));
    }

    [Fact]
    public void TheTurretTurnsFlatToTheMouse()
    {
        movement.turret.transform.localPosition = new Vector3(0, 1, 0);
        Input.mousePosition = new Vector3(3, 4, 0);
        Wait(0.02f);
        // The camera is at the origin and looks down, so mouse (3, 4) hits the ground at (3, 0,
        // 4). The turret stands at height 1 yet faces (3, 0, 4) / 5 = (0.6, 0, 0.8), flat.
        Assert.Equal("(3.00, 0.00, 4.00)", movement.reference.transform.position.ToString());
        Assert.Equal("(0.60, 0.00, 0.80)", movement.turret.transform.forward.ToString());
    }

    [Fact]
    public void FiringEmitsSoundsAndShakesTillReleased()
    {
        Input.Press("Fire1");
        Wait(1);
        Assert.All(gun.gunParticles, gun => Assert.Equal(30, gun.emissionRate));
        Assert.InRange(player.GetComponent<AudioSource>().played, 2, 12);
        Assert.InRange(Shake(), 1e-4, 0.18);
        Input.Release("Fire1");
        Wait(0.04f);
        Assert.All(gun.gunParticles, gun => Assert.Equal(0, gun.emissionRate));
        Assert.Equal(0, Shake());
    }

    [Fact]
    public void AnEnemyChasesAndDiesOfGunParticlesOnly()
    {
        var enemy = enemies[0];
        Keys(0, 1);
        Wait(2);
        // Two seconds forward at speed 5 bring the player to about z = 10, within enemy1's range
        // of 8 from z = 15, so the enemy should have come closer.
        Assert.InRange(enemy.transform.position.z, 11, 14);
        Input.Press("Fire1");
        Wait(0.02f);
        enemy.gameObject.SendMessage("OnParticleCollision", enemy.attackParticle.gameObject);
        for (int i = 0; i < 3; i++)
        {
            enemy.gameObject.SendMessage("OnParticleCollision", gun.gunParticles[0].gameObject);
        }
        // Four hits were sent, but only the three from the gun count, and three is also enemy1's
        // life.
        Assert.Equal(3, enemy.damageParticle.emitted);
        Wait(0.04f);
        Assert.DoesNotContain(enemy.gameObject, Engine.objects);
        Assert.Contains(Engine.objects, o => o.name == "deathParticles(Clone)");
    }

    [Fact]
    public void LeavingReachInTheWindUpAvoidsTheStab()
    {
        enemies[0].transform.position = new Vector3(0, 0, 1.9f);
        Wait(0.1f);
        Keys(0, -1);
        Wait(0.5f);
        // The enemy's sound plays once, yet with the player beyond the reach of 2, life stays at
        // 1.
        Assert.Equal(1, enemies[0].GetComponent<AudioSource>().played);
        Assert.Equal(1, stats.life);
    }

    [Fact]
    public void TheFifthStabKillsAndLoadsSceneZero()
    {
        enemies[0].transform.position = new Vector3(0, 0, 1);
        Wait(0.6f);
        // One stab leaves 0.8 of the bar, so each stab takes 0.2 and the fifth empties it.
        Assert.Equal(0.8, stats.lifeIndicator.fillAmount, 3);
        Assert.InRange(icon.color.g, 0, 0.3);
        Assert.NotEqual(0, Shake());
        // At 3.9 s the player is still alive, and by 4.9 s the fifth stab has landed.
        Wait(3.3f);
        Assert.Equal(0, Shake());
        Assert.True(stats.isalive);
        Wait(1);
        Assert.False(stats.isalive || movement.enabled || gun.enabled);
        Assert.True(stats.anim.GetBool("Death"));
        Assert.Single(Engine.objects, o => o.name == "explosion(Clone)");
        Wait(1.8f);
        Assert.True(stats.gm.fader.GetBool("FadeOut"));
        // As if the fade used the trigger up:
        stats.gm.fader.SetBool("FadeOut", false);
        Wait(0.5f);
        Assert.False(stats.gm.fader.GetBool("FadeOut"));
        Wait(1);
        Assert.Equal(0, SceneManager.loaded);
        Assert.Equal(Color.white.ToString(), icon.color.ToString());
    }

    [Fact]
    public void AFolderKeepsProgressAndGoesWhenFull()
    {
        var folder = folders[0];
        Touch("folder1");
        Wait(1);
        Assert.True(folder.circleIndicator.activeSelf);
        Assert.Equal(6, folder.particles1.emissionRate);
        Touch("folder1", "OnTriggerExit");
        Wait(0.5f);
        Assert.False(folder.circleIndicator.activeSelf);
        Assert.Equal(0, folder.particles1.emissionRate);
        Touch("folder1");
        // With progress kept across the exit, 1 s plus 1.1 s makes 2.1 s against a backupTime of
        // 2, so the folder finishes.
        Wait(1.1f);
        Assert.DoesNotContain(folder.gameObject, Engine.objects);
        Assert.Equal(1, objective.folderAmmount);
        Assert.Equal(folder.transform.position.ToString(), success.transform.position.ToString());
        // Only one of the two folders is done, so the door blocker stays.
        Assert.True(objective.doorBlocker.activeSelf);
    }

    [Fact]
    public void TheLastFolderOpensTheDoorToTheHorde()
    {
        Touch("folder1");
        Touch("folder2");
        Wait(2.5f);
        Assert.False(objective.doorBlocker.activeSelf);
        // enemy3 has left its start, so the horde was switched on.
        Assert.NotEqual("(15.00, 0.00, 30.00)", enemies[2].transform.position.ToString());
    }

    [Fact]
    public void OnlyTheWinTriggerLoadsSceneTwo()
    {
        Touch("door");
        Touch("enemy2");
        Wait(2);
        Assert.False(stats.gm.fader.GetBool("FadeOut"));
        Touch("win");
        Wait(0.5f);
        Assert.True(stats.gm.fader.GetBool("FadeOut"));
        Assert.Equal(-1, SceneManager.loaded);
        Wait(0.6f);
        Assert.Equal(2, SceneManager.loaded);
    }

    [Fact]
    public void TheRigFollowsAndLabelsFaceTheCameraWay()
    {
        Keys(1, 0);
        Wait(1);
        Assert.InRange(rig.transform.position.x, 3, 4.9);
        Keys(0, 0);
        Wait(3);
        // After four seconds the rig has caught up with the player at x = 5 (speed 5 for 1 s).
        Assert.Equal("(5.00, 0.00, 0.00)", rig.transform.position.ToString());
        Assert.Equal(cam.transform.forward.ToString(), folders[0].fileNameUI.transform.forward.ToString());
    }

    [Fact]
    public void ThePopInGrowsOnEachEnable()
    {
        var circle = folders[0].circleIndicator.transform;
        Touch("folder1");
        Wait(0.5f);
        Assert.InRange(circle.localScale.x, 0.3, 0.6);
        Touch("folder1", "OnTriggerExit");
        Wait(0.02f);
        Assert.Equal(1, circle.localScale.x);
        Touch("folder1");
        Wait(0.1f);
        // Re-enabling brings the scale back near 0, so the pop-in restarts rather than staying at
        // 1.
        Assert.InRange(circle.localScale.x, 0, 0.2);
        Wait(1);
        Assert.Equal(1, circle.localScale.x);
    }
}
