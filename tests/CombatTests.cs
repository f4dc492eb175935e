using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests
{
    static Bala[] Bullets() { return Object.FindObjectsOfType<Bala>(); }

    // An asteroid of the field's prefab, placed by hand.
    static Asteroid Rock(Vector3 position, bool small)
    {
        Asteroid rock = Object.Instantiate(Play.Find("MapGen").GetComponent<MapGen>().asteroidPrefab, position, Quaternion.identity).GetComponent<Asteroid>();
        rock.small = small;
        return rock;
    }

    // One bullet per gun per shot; the magazine empties and reloads a round per 0.15 s;
    // bullets fly and vanish at 1000 units or on a hit.
    [Fact]
    public void ShootingUsesMagazineAndBulletsFly()
    {
        Play.Space(1, 2);
        Play.Run("0 Shoot1 1\n0.02 Shoot1 0");
        Bala[] shot = Bullets();
        Assert.Equal(2, shot.Length);
        Assert.Equal(37f * 16f, Play.Bar(1, "bullets"));
        Vector3 at = shot[0].transform.position;
        Play.Seconds(0.2f);
        Assert.Equal(37f * 17f, Play.Bar(1, "bullets"));
        Assert.InRange(shot[0].transform.position.z - at.z, 49f, 51f);
        Play.Seconds(2f);
        Assert.Empty(Bullets());
        Assert.Equal(80f * 7f, Play.Bar(2, "hp"));

        // P1 turns away from P2; the next bullets go 1000 units, then vanish.
        Play.Run("0 Horizontal1 1\n0.6 Horizontal1 0\n1 Shoot1 1\n2 Shoot1 0");
        Assert.True(Play.Bar(1, "bullets") < 37f * 10f);
        Play.Seconds(3.5f);
        Assert.NotEmpty(Bullets());
        Play.Seconds(0.6f);
        Assert.Empty(Bullets());
        Assert.Equal(80f * 7f, Play.Bar(2, "hp"));
        Play.Seconds(3f);
        Assert.Equal(37f * 17f, Play.Bar(1, "bullets"));
    }

    // Two ships whose prefabs share one bullet prefab still shoot on their own bullet layers.
    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    public void SharedBulletPrefabKeepsEachPlayersLayer(int type)
    {
        Play.Menu();
        dynamic[] skins = Play.Master.ships[type - 1].Select(p => (dynamic)p.GetComponent(Game.ShipTypes[type - 1])).ToArray();
        skins[2].bulletPrefab = skins[0].bulletPrefab;
        Play.Launch(type, type);
        Transform one = Play.Ship(1).transform, two = Play.Ship(2).transform;
        Play.Run("0 Shoot1 1\n0 Shoot2 1\n0.02 Shoot1 0\n0.02 Shoot2 0");
        Assert.Equal(4, Bullets().Length);
        Assert.All(Bullets(), b => Assert.Equal(Vector3.Distance(b.transform.position, one.position) < Vector3.Distance(b.transform.position, two.position) ? 10 : 11, b.gameObject.layer));
    }

    // P1 shoots P2 down; P1's number goes to whoWon and the menu comes back with one
    // GameMaster, naming the winner.
    [Fact]
    public void ShootingDownWinsTheMatch()
    {
        Play.Space(2, 1);
        List<float> hp = new List<float>();
        Play.Run("0 Shoot1 1");
        while (Play.Find("MapCenter") != null && Time.time < 40f)
        {
            Host.Step();
            if (Play.Ship(2) != null)
                hp.Add(Play.Bar(2, "hp"));
        }
        Assert.Equal(new[] { 640f, 560f, 480f, 400f, 320f, 240f, 160f, 80f, 0f }, hp.Distinct());
        Host.Step();
        Assert.Equal(1, Play.Master.whoWon);
        Assert.Single(Object.FindObjectsOfType<GameMaster>());
        Assert.Equal("Winner: P1!", Play.MainMenu.winnerTxt.text);
    }

    // Enemy bullets cost 1 and then leave the ship unhurt for 0.5 s.
    [Fact]
    public void BulletDamageHasCooldown()
    {
        Play.Space(1, 3);
        List<float> hits = new List<float>();
        float hp = Play.Bar(1, "hp");
        Play.Run("0 Shoot2 1");
        for (float end = Time.time + 4f; Time.time < end;)
        {
            Host.Step();
            if (Play.Bar(1, "hp") != hp)
            {
                Assert.Equal(hp - 80f, Play.Bar(1, "hp"));
                hp = Play.Bar(1, "hp");
                hits.Add(Time.time);
            }
        }
        Assert.True(hits.Count >= 3);
        for (int i = 1; i < hits.Count; i++)
            Assert.True(hits[i] - hits[i - 1] >= 0.5f);
    }

    // Ramming costs 2 to both ships; a small asteroid costs 1 and goes; a large asteroid or the
    // central node kills.
    [Fact]
    public void CollisionsDealTheirDamage()
    {
        Play.Space(4, 2);
        Play.Run("0 Fly1 1\n0 Fly2 1");
        Play.Until(() => Play.Bar(1, "hp") < 640f, 5f);
        Play.Run("0 Fly1 0\n0 Fly2 0");
        Assert.Equal((480f, 480f), (Play.Bar(1, "hp"), Play.Bar(2, "hp")));

        Transform body = Play.Ship(1).transform;
        Asteroid rock = Rock(body.position + body.forward * 30f, true);
        Play.Seconds(1f);
        Assert.Equal(400f, Play.Bar(1, "hp"));
        Assert.True(rock == null);

        Rock(body.position + body.forward * 30f, false);
        Play.Seconds(1f);
        Assert.Equal("Winner: P2!", Play.MainMenu.winnerTxt.text);

        Play.Run("0 click Play");
        Play.Until(() => Play.Master.gameStartedReal, 10f);
        Transform ship = Play.Ship(2).transform;
        Play.Find("MapCenter").transform.position = ship.position + ship.forward * 60f;
        Play.Seconds(1.5f);
        Assert.Equal("Winner: P1!", Play.MainMenu.winnerTxt.text);
    }

    // Ramming again within collideCD (2 s) costs nothing; after it, ramming costs 2 again.
    [Theory]
    [InlineData(4, 2)]
    [InlineData(1, 3)]
    public void RammingHasCooldown(int ship1, int ship2)
    {
        Play.Space(ship1, ship2);
        Transform one = Play.Ship(1).transform, two = Play.Ship(2).transform;
        foreach (float wait in new[] { 0.5f, 1.6f, 0.5f })
        {
            one.position = two.position;
            Play.Seconds(wait);
        }
        Assert.Equal((320f, 320f), (Play.Bar(1, "hp"), Play.Bar(2, "hp")));
    }

    // A heal pickup gives 2 to a hurt ship and comes back after respawnTime; a speed ring
    // adds 10 and lifts the cap for 3 s.
    [Fact]
    public void PickupsHealAndBoost()
    {
        Play.Space(1, 3);
        Play.Run("0 Shoot2 1\n0.02 Shoot2 0");
        Play.Until(() => Play.Bar(1, "hp") < 640f, 3f);
        Play.Seconds(1f);
        Assert.Equal(560f, Play.Bar(1, "hp"));
        dynamic ship = Play.Ship(1);
        Transform body = ship.transform, spawner = Play.Find("HealSpawner").transform;
        spawner.position = body.position + body.forward * 5f;
        Play.Seconds(0.5f);
        Assert.Equal(640f, Play.Bar(1, "hp"));
        Assert.Equal(0, spawner.childCount);
        Play.Seconds(9.6f);
        Assert.Equal(1, spawner.childCount);

        // P1 flies in circles, clear of P2, through the ring.
        Play.Run("0 Fly1 1\n0 Horizontal1 1\n3 quit");
        Play.Find("SpeedRing").transform.position = body.position + body.forward * 20f;
        Play.Seconds(1f);
        Assert.True((float)ship.speed > 85f);
        Play.Seconds(2.5f);
        Assert.True((float)ship.speed < 81f);
    }

    // A ship at full health leaves the heal pickup where it is.
    [Fact]
    public void HealIsTakenOnlyWhenHurt()
    {
        Play.Space(3, 1);
        Transform body = Play.Ship(1).transform, spawner = Play.Find("HealSpawner").transform;
        spawner.position = body.position + body.forward * 20f;
        Play.Seconds(1f);
        Assert.Equal(1, spawner.childCount);
        Assert.Equal(640f, Play.Bar(1, "hp"));
    }

    // MapGen fills the field; an asteroid loses 1 hp per bullet at most every cooldown,
    // changes colour at half and goes at 0; the layer 17 zone clears asteroids; the figure turns.
    [Fact]
    public void AsteroidFieldReacts()
    {
        Play.Space(1, 2);
        Asteroid[] field = Object.FindObjectsOfType<Asteroid>();
        Assert.InRange(field.Length, 10, 41);
        Assert.All(field, a => Assert.True(a.transform.position.magnitude <= 501f));
        Assert.DoesNotContain(field, a => Vector3.Distance(a.transform.position, Play.Find("ClearZone").transform.position) < 66f);
        Quaternion turned = Play.Find("MapCenter").transform.rotation;

        Play.Run("0 Stop1 1\n1 quit");
        Transform body = Play.Ship(1).transform;
        Asteroid rock = Rock(body.position + body.forward * 60f, true);
        Color colour = rock.GetComponent<MeshRenderer>().materials[0].color;
        Play.Run("0 Shoot1 1\n1.2 quit");
        Assert.Equal(colour, rock.GetComponent<MeshRenderer>().materials[0].color);
        Play.Seconds(0.5f);
        Assert.NotEqual(colour, rock.GetComponent<MeshRenderer>().materials[0].color);
        Assert.Equal(colour, field[0].GetComponent<MeshRenderer>().materials[0].color);
        Assert.False(rock == null);
        Play.Seconds(1.2f);
        Assert.True(rock == null);
        Assert.Contains("bullet hit", Play.Log.Last(l => l.Contains("bullet")));

        Asteroid cleared = Rock(Play.Find("ClearZone").transform.position, true);
        Play.Seconds(0.1f);
        Assert.True(cleared == null);
        Assert.NotEqual(turned, Play.Find("MapCenter").transform.rotation);
    }
}
