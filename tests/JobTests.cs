/*
 * Drives a freshly built game scene through simulated time in fixed 0.02-second steps and checks
 * the gameplay that results: player movement, eating and its rewards, contact damage, each
 * projectile and companion, and the end of the game. xUnit makes a new instance of the class for
 * each test, so every test starts from its own GameScene.Build(). Shared static state
 * (GameManager.gameStart, DataManager.Instance, mouse buttons and the Host clock) is why parallel
 * test runs are turned off. Timings in the tests are expressed as seconds passed to Run, which
 * turns them into a whole number of steps.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    readonly GameScene scene = GameScene.Build();

    /// <summary>
    /// Rounding the step count keeps float division from losing a frame: Run(0.2f) takes 10 steps,
    /// Run(3.6f) takes 180 and Run(0.02f) exactly one.
    /// </summary>
    static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / 0.02f); i++)
        {
            Host.Step(0.02f);
        }
    }

    /// <summary>
    /// Counts live objects by name across every Transform; spawned copies carry the "(Clone)"
    /// suffix, which is how volleys are counted.
    /// </summary>
    static int Count(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.gameObject.name == name);

    /// <summary>
    /// Sets z to 0, so placed objects share the player's plane.
    /// </summary>
    static void Place(Component component, float x, float y) => component.transform.position = new Vector3(x, y, 0f);

    [Fact]
    public void PlayerRisesWhileHeldAndSinksWithinLimitsOnlyWhileTheGameRuns()
    {
        Transform player = scene.player.transform;
        // The button is held before gameStart is set, so the first Run shows that input is ignored
        // until the game starts.
        Host.SetMouseButton(0, true);
        Run(0.2f);
        Assert.Equal(0f, player.position.y);
        GameManager.gameStart = true;
        Run(0.2f);
        // Holding for 0.2 s lifts the player from 0 to about 1.3; another second reaches the
        // ceiling of exactly 3.
        Assert.Equal(1.3f, player.position.y, 0.01f);
        Run(1f);
        Assert.Equal(3f, player.position.y);
        Host.SetMouseButton(0, false);
        Run(0.2f);
        // Releasing drops the player about 1.3 in 0.2 s, and a further second reaches the floor of
        // -2.4.
        Assert.Equal(1.7f, player.position.y, 0.01f);
        Run(1f);
        Assert.Equal(-2.4f, player.position.y);
        // With gameOver set, holding the button no longer moves the player.
        scene.gameManager.gameOver = true;
        Host.SetMouseButton(0, true);
        Run(0.2f);
        Assert.Equal(-2.4f, player.position.y);
    }

    [Fact]
    public void EatingMultipliesBothBonusesRaisesMaxHealthWithVoodooAndCapsHealth()
    {
        GameManager gameManager = scene.gameManager;
        (gameManager.increaseAdditionalHp, gameManager.multipleIncreaseAdditionalHp) = (0.2f, 0.5f);
        (gameManager.increaseAdditionalExp, gameManager.multipleIncreaseAdditionalExp) = (1f, 0.5f);
        // The expected health 69, exp fill 0.15 and gold text "2" all come from edibles[0]'s
        // amounts combined with these bonus values.
        gameManager.sumOfGetGoldAmount = 1f;
        Place(scene.player, -5f, 2.3f);
        Run(0.02f);
        // Comparing with == null uses Unity's destroyed-object check, so this passes once the
        // edible has been destroyed.
        Assert.True(scene.edibles[0] == null);
        Assert.Equal(69f, gameManager.currentHealth, 0.001f);
        Assert.Equal(0.15f, gameManager.expBar.fillAmount, 0.001f);
        Assert.Equal(("69 / 100", "2"), (gameManager.healthText.text, gameManager.goldText.text));
        Assert.Same(scene.player.face_eat, scene.player.faceSR.sprite);

        (gameManager.activateVoodoo, gameManager.consumableEternityIncreaseHp) = (true, 10f);
        // Health starts above the max of 100; eating with voodoo lifts max by 10 to 110 and health
        // is capped there rather than becoming 105 plus the recovery.
        gameManager.currentHealth = 105f;
        Place(scene.player, -5f, -2.3f);
        Run(0.5f);
        Assert.Equal((110f, 110f), (gameManager.maxHealth, gameManager.currentHealth));
        Assert.Equal("110 / 110", gameManager.healthText.text);
        Assert.Same(scene.player.face_idle, scene.player.faceSR.sprite);
    }

    [Fact]
    public void ContactHitsToughEnemiesSwallowsWeakOnesAndPicksCoins()
    {
        GameManager gameManager = scene.gameManager;
        // The unicorn is switched off so it cannot knock back the enemies placed next to the
        // player.
        scene.unicorn.gameObject.SetActive(false);
        Place(scene.coins[0], -5f, 0f);
        Run(0.02f);
        Assert.False(scene.coins[0].gameObject.activeSelf);
        Assert.Equal(10, DataManager.Instance.currentGold);

        Enemy weak = scene.enemies[0];
        Place(weak, -4.3f, 0f);
        Run(0.02f);
        Assert.True(weak.isEatten);
        Assert.False(weak.shadow.activeSelf);
        Run(0.5f);
        Assert.True(weak == null);
        // Gold goes from 10 to 15, so swallowing this weak enemy pays 5.
        Assert.Equal(15, DataManager.Instance.currentGold);

        // While boosting, an enemy is swallowed for another 5 gold, yet health still drops to 80.
        gameManager.boostState = true;
        Enemy boosted = scene.enemies[5];
        Place(boosted, -4.3f, 0f);
        Run(0.5f);
        Assert.True(boosted == null);
        Assert.Equal(20, DataManager.Instance.currentGold);
        Assert.Equal(80f, gameManager.currentHealth);

        gameManager.boostState = false;
        Enemy tough = scene.enemies[3];
        Place(tough, -4.3f, 0f);
        Run(0.2f);
        // Outside boost this tough enemy is hit rather than eaten: it is left on 20 hp, knocked
        // back past -3.2 from -4.3, and the player loses 20 health.
        Assert.Equal(20f, tough.hp);
        Assert.True(tough.transform.position.x > -3.2f);
        Assert.Equal(60f, gameManager.currentHealth);
    }

    [Fact]
    public void HedgehogVolleysSkipPuffBoostAndSummonAndARestartReplacesTheLoop()
    {
        GameManager gameManager = scene.gameManager;
        // A volley fires at once, so three clones exist before any time passes.
        scene.player.StartShootHedgehogProjectile(3);
        Assert.Equal(3, Count("Hedgehog(Clone)"));
        // Each of the three states is held in turn for one full 3.6-second interval, and no volley
        // fires while any of them is on.
        foreach (Action<bool> state in new Action<bool>[] { s => gameManager.puffState = s, s => gameManager.boostState = s, s => gameManager.motherMaggotSummonState = s })
        {
            state(true);
            Run(3.6f);
            state(false);
        }
        Assert.Equal(3, Count("Hedgehog(Clone)"));
        Run(3.6f);
        // With no blocking state, the next 3.6 seconds adds a new volley of three.
        Assert.Equal(6, Count("Hedgehog(Clone)"));
        // Restarting fires two at once and two more after 3.6 s: 6 + 2 + 2 = 10. If the old
        // three-shot loop had kept running alongside, the count would be 13.
        scene.player.StartShootHedgehogProjectile(2);
        Run(3.6f);
        Assert.Equal(10, Count("Hedgehog(Clone)"));
    }

    [Fact]
    public void ScarabReachesAnEnemyAndHitsItForFive()
    {
        scene.player.StartShootScarabProjectile(1);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Scarab>());
        Run(2f);
        // The enemy starts on 1 hp, so -4 is a hit for five; the scarab is gone once it has hit.
        Assert.Equal(-4f, scene.enemies[0].hp);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Scarab>());
    }

    [Fact]
    public void ThirdEyeHitsAnEnemyForTwentyAndIsRemovedAtTheEndLine()
    {
        scene.player.StartShootThirdEyeProjectile(10f);
        Run(0.6f);
        // From 1 hp to -19 is a hit for twenty.
        Assert.Equal(-19f, scene.enemies[0].hp);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<ThirdEye>());
        // From y = 3 the eye misses every enemy: it is still alive after 0.6 s and removed by 1.2
        // s at the end line.
        Place(scene.player, -5f, 3f);
        scene.player.StartShootThirdEyeProjectile(10f);
        Run(0.6f);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<ThirdEye>());
        Run(0.6f);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<ThirdEye>());
    }

    [Fact]
    public void InfestorStaysInItsBoxFiresParasitesWithTheFiringSpriteAndSortsByHeight()
    {
        Infestor infestor = scene.infestor;
        // 200 steps make 4 seconds; frame 140 is 2.8 s, after the first move has finished.
        for (int frame = 1; frame <= 200; frame++)
        {
            Host.Step(0.02f);
            Vector3 position = infestor.transform.position;
            Assert.InRange(position.x, infestor.minX, infestor.maxX);
            Assert.InRange(position.y, infestor.minY, infestor.maxY);
            if (frame == 140)
            {
                // Resting after its first move, which ends by 2.5 s.
                Assert.NotEqual(15, infestor.infestorSpriteR.sortingOrder);
                // While resting, the sorting order follows height, scaled by Edible.sortLayerRatio
                // and truncated.
                Assert.Equal((int)(position.y * Edible.sortLayerRatio), infestor.infestorSpriteR.sortingOrder);
            }
        }
        // No parasite has fired by 4 s; two more steps bring the first shot with the firing
        // sprite, and 0.4 s later the idle sprite is back.
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Parasite>());
        Assert.Same(infestor.infestorSprite[0], infestor.infestorSpriteR.sprite);
        Run(0.04f);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Parasite>());
        Assert.Same(infestor.infestorSprite[1], infestor.infestorSpriteR.sprite);
        Run(0.4f);
        Assert.Same(infestor.infestorSprite[0], infestor.infestorSpriteR.sprite);
    }

    [Fact]
    public void ParasiteTurnsAnEnemyIntoPooledMeat()
    {
        scene.infestor.coolTime = 2f;
        Run(4f);
        Assert.True(scene.enemies[0] == null);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Parasite>());
        Edible meat = Assert.Single(UnityEngine.Object.FindObjectsOfType<Edible>(), e => e.meat);
        // The meat carries the pool's tag, so it comes from the shared edible pool.
        Assert.Equal("ObjectPoolEdible", meat.tag);
    }

    [Fact]
    public void OverseerFiresItsLaserAfterCoolTimeAndChangesLaserByLevel()
    {
        Overseer overseer = scene.overseer;
        // The laser is still off at 3.9 s and on by 4.1 s, then off again with the idle sprite 0.5
        // s later.
        Run(3.9f);
        Assert.False(overseer.laser.activeSelf);
        Run(0.2f);
        Assert.True(overseer.laser.activeSelf);
        Assert.Same(overseer.overseerSprite[1], overseer.overseerSpriteR.sprite);
        Run(0.5f);
        Assert.False(overseer.laser.activeSelf);
        Assert.Same(overseer.overseerSprite[0], overseer.overseerSpriteR.sprite);
        float[] thickness = { 0.27f, 0.6f, 1.1f };
        // Level 3 is expected to look like level 2, which is why both arrays are indexed with
        // Math.Min(level, 2).
        for (int level = 0; level < 4; level++)
        {
            overseer.ChangeLaser(level);
            Assert.Same(overseer.laserSprite[Math.Min(level, 2)], overseer.laser.GetComponent<SpriteRenderer>().sprite);
            Assert.Equal(thickness[Math.Min(level, 2)], overseer.laserBoxcollider.size.y);
        }
    }

    [Fact]
    public void TongueGrabsAnEnemyThatThePlayerEatsAtOnce()
    {
        // With a 0.5-second cool time, the tongue has grabbed enemies[0] by 1.2 s and the player
        // has eaten it within another second for 5 gold.
        scene.tongue.coolTime = 0.5f;
        Run(1.2f);
        Enemy grabbed = scene.enemies[0];
        Assert.True(grabbed.eattenInstantly);
        Run(1f);
        Assert.True(grabbed == null);
        Assert.Equal(5, DataManager.Instance.currentGold);
    }

    [Fact]
    public void UnicornKnocksEnemiesBackButNotOneTheTongueHolds()
    {
        // Both enemies start on 1 hp: the held one keeps it while the loose one takes 20 and is
        // pushed past -2.7.
        Enemy held = scene.enemies[1], loose = scene.enemies[2];
        held.eattenInstantly = true;
        Place(held, -3.5f, 0f);
        Place(loose, -3.2f, 0f);
        Run(0.2f);
        Assert.Equal(1f, held.hp);
        Assert.Equal(-19f, loose.hp);
        Assert.True(loose.transform.position.x > -2.7f);
    }

    [Fact]
    public void TeratomaDeactivatesEnemyProjectiles()
    {
        GameManager.gameStart = true;
        Host.SetMouseButton(0, true);
        Run(0.5f);
        Assert.False(scene.enemyProjectile.activeSelf);
    }

    [Fact]
    public void OrbitKeepsItsRadiusAndMagnetFollowsThePlayer()
    {
        Run(1f);
        Vector3 offset = scene.orbit.transform.position - scene.player.transform.position;
        Assert.Equal(2f, offset.magnitude, 0.01f);
        Assert.True(offset.y > 1.9f);
        GameManager.gameStart = true;
        Host.SetMouseButton(0, true);
        Run(0.3f);
        Assert.Equal(scene.player.transform.position.y, scene.magnet.transform.position.y);
    }

    [Fact]
    public void MotherMaggotEatsEdiblesCountsBoxesAndClearsTheRest()
    {
        // These are fetched before the summon because the expected outcome is their destruction.
        GameObject[] inTheWay = { GameObject.Find("Box"), GameObject.Find("Hazard"), GameObject.Find("AirSupport") };
        // Last(...) picks one enemy projectile; afterwards it should be deactivated but still
        // exist.
        GameObject projectile = UnityEngine.Object.FindObjectsOfType<Transform>().Last(t => t.CompareTag("EnemyProjectile")).gameObject;
        Place(scene.enemies[0], -1f, 1f);
        Place(scene.coins[0], -1f, -1f);
        scene.gameManager.motherMaggotSummonState = true;
        scene.motherMaggot.gameObject.SetActive(true);
        Run(0.02f);
        Assert.Equal(1, scene.gameManager.getBoxNumber);
        Assert.All(inTheWay, gameObject => Assert.True(gameObject == null));
        Assert.True(scene.enemies[0] == null);
        Assert.False(scene.coins[0].gameObject.activeSelf || projectile.activeSelf);
        Assert.True(scene.coins[0] != null && projectile != null);
        // 15 is the 5 from eating the enemy plus 10 from the coin, the same amounts as the contact
        // test.
        Assert.Equal(15, DataManager.Instance.currentGold);
        scene.motherMaggot.DisableObject();
        Assert.False(scene.gameManager.motherMaggotSummonState || scene.motherMaggot.gameObject.activeSelf);
    }

    [Fact]
    public void RainOfFleshDropsPooledMeatWithItsRewardsAndReusesIt()
    {
        scene.rainOfFlesh.RainOfFleshStart();
        Run(1f);
        Edible[] meats = UnityEngine.Object.FindObjectsOfType<Edible>().Where(e => e.meat).ToArray();
        Assert.NotEmpty(meats);
        Assert.All(meats, meat => Assert.Contains((meat.recoverHealthAmount, meat.increaseExpAmount), new[] { (5f, 1f), (7f, 1.5f) }));
        Assert.All(meats, meat => Assert.InRange(meat.transform.position.y, -3f, 6f));
        GameObject dropped = meats[0].gameObject;
        dropped.SetActive(false);
        // After deactivation, the pool of the matching size is expected to hand back this same
        // object: 5 health for small meat, 7 for big.
        Assert.Same(dropped, meats[0].recoverHealthAmount == 5f ? ObjectPooler.current.GetPooledSmallMeat() : ObjectPooler.current.GetPooledBigMeat());
    }

    [Fact]
    public void DamageAtZeroHealthEndsTheGameAndStopsThePlayer()
    {
        GameManager gameManager = scene.gameManager;
        GameManager.gameStart = true;
        scene.player.StartShootHedgehogProjectile(1);
        gameManager.TakeDamage(30f);
        Assert.Equal(("30 / 100", false), (gameManager.healthText.text, gameManager.gameOver));
        // The second hit would take health below zero, yet the text shows 0 and the game ends.
        gameManager.TakeDamage(40f);
        Assert.Equal(("0 / 100", true), (gameManager.healthText.text, gameManager.gameOver));
        Host.SetMouseButton(0, true);
        // Four seconds pass the 3.6-second volley interval, yet the count stays at one and the
        // player does not move, so game over stops both.
        Run(4f);
        Assert.Equal(0f, scene.player.transform.position.y);
        Assert.Equal(1, Count("Hedgehog(Clone)"));
    }
}
