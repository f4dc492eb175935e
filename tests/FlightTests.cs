/*
 * Drives each ship type through scripted input and checks its flight: launch speed, coasting and
 * braking loss, thrust up to the cap, turning, the stick's dead zone, speed-ring boosts and the
 * special attack. Each test starts with Play.Space, which runs the menu until the ships are let
 * go. It then feeds timed input through Play.Run, whose times count from now and which returns
 * after its last line. The ship's fields are read by name through dynamic.
 */
using UnityEngine;
using Xunit;

public class FlightTests
{
    // For each ship type: launch at max speed, coast, brake, accelerate to the cap, turn,
    // pitch and roll, with the FOV widening and boosters and parts moving.
    [Theory]
    [InlineData(1, 20f, 5)]
    [InlineData(2, 30f, 7)]
    [InlineData(3, 18f, 5)]
    [InlineData(4, 30f, 7)]
    public void ShipsFly(int type, float deceleration, int brakeMultiplier)
    {
        // P2 gets a different ship type from P1: type 2 when P1 flies type 1, type 1 otherwise.
        Play.Space(type, type == 1 ? 2 : 1);
        dynamic ship = Play.Ship(1);
        Transform body = ship.transform;
        float max = ship.maxSpeed;
        // One frame after launch the speed must sit within 1 below maxSpeed.
        Host.Step();
        Assert.InRange((float)ship.speed, max - 1f, max);

        float before = ship.speed;
        Play.Seconds(1f);
        // Coasting for 1 s costs the type's deceleration within 5%; for type 1 that is 19 to 21.
        Assert.InRange(before - (float)ship.speed, deceleration * 0.95f, deceleration * 1.05f);
        before = ship.speed;
        Play.Run("0 Stop1 1\n0.2 Stop1 0");
        // Braking multiplies that loss: type 2 loses 30 × 7 = 210 per second, so 0.2 s of Stop1
        // must cost between 42 and 50.4.
        Assert.InRange(before - (float)ship.speed, deceleration * brakeMultiplier * 0.2f, deceleration * brakeMultiplier * 0.24f);

        Vector3 forward = body.forward;
        // The part expected to react to input; for type 4 it is the first of boosters2, checked by
        // its particle emission instead of its pose.
        Transform part = type == 1 ? ship.LeftWing : type == 2 ? ship.armaE : type == 3 ? ship.propulsors : ship.boosters2[0];
        Vector3 partAt = part.localPosition, partFacing = part.localRotation * Vector3.forward;
        // Thrust throughout, then yaw, pitch and roll in turn; the script quits at 3 s, so the
        // checks below read the state at that moment.
        Play.Run("0 Fly1 1\n0.5 Horizontal1 1\n1 Horizontal1 0\n1 Vertical1 1\n1.3 Vertical1 0\n1.3 Alabeo1 1\n1.6 Alabeo1 0\n3 quit");
        Assert.InRange((float)ship.speed, max, max + 1f);
        Assert.True(((Camera)ship.aimCam).fieldOfView > 75f);
        Assert.True(((Transform)ship.boosters[0]).GetComponent<ParticleSystem>().emission.enabled);
        // Positive Horizontal1 and Vertical1 must have turned the nose toward +x and upward.
        Assert.True(body.forward.x > 0.2f && body.forward.y > 0.1f);
        Assert.NotEqual(forward.z, body.forward.z);
        Vector3 up = body.up;
        Play.Run("0 Alabeo1 1\n0.2 Alabeo1 0");
        // A separate 0.2 s roll must tilt the ship's up vector by more than 10 degrees.
        Assert.True(Vector3.Angle(up, body.up) > 10f);
        if (type == 4)
            Assert.False(part.GetComponent<ParticleSystem>().emission.enabled);
        else
            Assert.True(Vector3.Distance(partAt, part.localPosition) > 0.1f || Vector3.Angle(partFacing, part.localRotation * Vector3.forward) > 5f);
    }

    // Axis values strictly inside ±0.2 are ignored; ±0.2 itself turns the ship.
    [Fact]
    public void StickHasDeadZone()
    {
        Play.Space(2, 1);
        Transform body = Play.Ship(1).transform;
        Vector3 forward = body.forward;
        // Both axes at 0.19 in size lie inside the dead zone, so the heading must not change at
        // all.
        Play.Run("0 Horizontal1 0.19\n0 Vertical1 -0.19\n0.5 Horizontal1 0\n0.5 Vertical1 0");
        Assert.Equal(forward, body.forward);
        Play.Run("0 Horizontal1 -0.2\n0.5 Horizontal1 0");
        // -0.2 is on the edge and counts, so the nose swings toward -x.
        Assert.True(body.forward.x < -0.01f);
    }

    // The speed cap holds while thrusting; a speed ring adds 10 and lifts it for 3 s, and a ring
    // during that window is ignored.
    [Fact]
    public void SpeedCapAndBoostWindow()
    {
        Play.Space(3, 1);
        dynamic ship = Play.Ship(1);
        Transform body = ship.transform, ring = Play.Find("SpeedRing").transform;
        Play.Run("0 Fly1 1\n1 quit");
        Assert.InRange((float)ship.speed, 75f, 75.8f);
        // The ring is moved 20 units ahead, into the flight path.
        ring.position = body.position + body.forward * 20f;
        Play.Seconds(0.5f);
        Assert.InRange((float)ship.speed, 90f, 105f);
        float boosted = ship.speed;
        ring.position = body.position + body.forward * 20f;
        Play.Seconds(0.5f);
        // With the cap lifted, 0.5 s of thrust gains 17 to 18; a second +10 from this ring would
        // land outside that range.
        Assert.InRange((float)ship.speed - boosted, 17f, 18f);
        Play.Seconds(2.2f);
        // 3.2 s after the first ring the window has closed and speed is back at the cap.
        Assert.InRange((float)ship.speed, 75f, 75.8f);
    }

    // For each ship type: type 1 warps 180 ahead with chromatic aberration, type 2 boosts
    // its speed and bullet speed, type 3 lays smoke that hides it from the enemy marker, type 4
    // boosts and fires lasers.
    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    public void SpecialsWork(int type)
    {
        Play.Space(type, type == 1 ? 2 : 1);
        dynamic ship = Play.Ship(1);
        Transform body = ship.transform;
        // Waits out the special's charge: 8 s for type 1, 16 s for the others, plus a tenth.
        Play.Seconds(type == 1 ? 8.1f : 16.1f);
        Assert.Contains(Host.Draws, d => d.owner == ship && d.texture != null && d.texture.name == "specialcharged");
        Vector3 position = body.position;
        float speed = ship.speed;
        // The enemy marker must be drawn before the special, so that type 3 can show it
        // disappearing.
        Assert.True(Program.MarkerDrawn(Play.Ship(2)));
        // Taps Altfire1 and reads the state 0.1 s later.
        Play.Run("0 Altfire1 1\n0.02 Altfire1 0\n0.1 quit");
        switch (type)
        {
            case 1:
                // The warp moves the ship 180 to 181 units from where it stood.
                Assert.InRange(Vector3.Distance(position, body.position), 180f, 181f);
                Assert.True(((Camera)ship.aimCam).GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>().chromaticAberration > 50f);
                break;
            case 2:
                Assert.True((float)ship.speed > speed + 45f);
                Assert.Equal(300f, ((GameObject)ship.bulletPrefab).GetComponent<Bala>().speed);
                break;
            case 3:
                Assert.True(((ParticleSystem)ship.smokeScreen).emission.enabled);
                Assert.False(Program.MarkerDrawn(Play.Ship(2)));
                break;
            case 4:
                Assert.True((float)ship.speed > speed + 45f);
                Assert.Contains(Object.FindObjectsOfType<Bala>(), b => b.name.StartsWith("Laser"));
                break;
        }
    }
}
