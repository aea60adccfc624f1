// The small helper scripts, on the helpers scene.
using UnityEngine;
using Xunit;

public class HelpersTests
{
    /// <summary>
    /// Allows a 1e-3 tolerance because positions come from float transform math.
    /// </summary>
    static void Near(Vector3 want, Vector3 got) => Assert.True(Vector3.Distance(want, got) < 1e-3f, $"{want} != {got}");

    [Fact]
    public void MovingParts_TurnsItsPartByAngleDegreesASecond()
    {
        var s = HelpersScene.Build();
        Host.Run(0.25f);
        // 90 degrees after 0.25 s gives a turn rate of 360 degrees a second.
        Assert.Equal(90f, s.spinner.part.localEulerAngles.z, 2);
    }

    [Fact]
    public void StayOnGround_HoldsYWhileXAndZMove()
    {
        var t = HelpersScene.Build().vehicle.transform;
        t.position = new Vector3(1, 3, 2);
        Host.Frame();
        // Only y is forced back to 0.5, and x and z keep the values just set.
        Near(new Vector3(1, 0.5f, 2), t.position);
    }

    [Fact]
    public void ClampToParentEdges_KeepsEdgesInsideLessPad_OnAllowedAxes()
    {
        var s = HelpersScene.Build();
        s.tooltip.localPosition = s.slider.localPosition = new Vector3(300, -200, 0);
        Host.Frame();
        // Panel 400x300, rect 100x50, pad 10/5: x within +-140, y within +-120; the slider has clampx off.
        Near(new Vector3(140, -120, 0), s.tooltip.localPosition);
        Near(new Vector3(300, -120, 0), s.slider.localPosition);
        // Each limit is half the panel minus half the rect minus the pad: 200 - 50 - 10 = 140 and
        // 150 - 25 - 5 = 120. The opposite corner shows the clamp is symmetric.
        s.tooltip.localPosition = new Vector3(-300, 200, 0);
        Host.Frame();
        Near(new Vector3(-140, 120, 0), s.tooltip.localPosition);
    }

    [Fact]
    public void ClingPoint_LetsGoOfItsUserOnceDeactivated()
    {
        var s = HelpersScene.Build();
        s.cling.user = s.zombie;
        Host.Frame();
        // The reference is kept while the user is active and is cleared on the frame after it is
        // deactivated.
        Assert.Same(s.zombie, s.cling.user);
        s.zombie.SetActive(false);
        Host.Frame();
        Assert.Null(s.cling.user);
    }

    [Fact]
    public void GunMount_ParentsWeaponToItsTypeMountWithZeroedPose()
    {
        var s = HelpersScene.Build();
        foreach (var (w, mount) in new[] { (s.pistol, s.gunMount.pistolMount), (s.rifle, s.gunMount.rifleMount) })
        {
            s.gunMount.Mount(w, w.name);
            Assert.Same(mount, w.transform.parent);
            // A zeroed local pose means the world position and rotation equal the mount's.
            Near(mount.position, w.transform.position);
            Assert.True(w.transform.rotation == mount.rotation);
        }
    }

    [Fact]
    public void GunMount_UnsetTypeMountFallsBackToDefault_SpecialMountWins()
    {
        var s = HelpersScene.Build();
        var g = s.gunMount;
        g.Mount(s.minigun, "Minigun");
        g.Mount(s.knife, "Knife");
        g.Mount(s.shotgun, "Shotgun");
        // Minigun and Knife have no type mount set and fall back to defaultMount, while Shotgun
        // takes the special mount.
        Assert.Same(g.defaultMount, s.minigun.transform.parent);
        Assert.Same(g.defaultMount, s.knife.transform.parent);
        Assert.Same(g.specialMounts[0].mount, s.shotgun.transform.parent);
    }

    [Fact]
    public void TargetHelper_ResetsThenTurnsLiftsAndGlidesOntoTheTarget()
    {
        var s = HelpersScene.Build();
        var m = s.mover;
        s.helper.ResetTransform(s.hero);
        Near(s.hero.position, s.helper.transform.position);
        Assert.True(s.hero.rotation == s.helper.transform.rotation);
        // ResetTransform also returns the mover to INITIAL_OFFSET and sets newTarget to where it
        // stands, so it has nothing to move toward.
        Near(m.INITIAL_OFFSET, m.transform.localPosition);
        Near(m.transform.position, m.newTarget);

        m.newTarget = new Vector3(2, 3, 9);
        Host.Frame();
        // One frame turns the helper to 87 degrees and lifts the mover by 4/60, about 0.067, which
        // is a climb of 4 units a second at 60 frames a second.
        Assert.Equal(87f, s.helper.transform.eulerAngles.y, 2);
        Assert.Equal(1f + 4f / 60, m.transform.position.y, 4);
        Assert.False(m.IsPointingGunAtTarget());
        Host.Frames(29);
        Assert.True(m.IsPointingGunAtTarget());
        // Aimed this frame: the glide from the swung point (2, 3, 5) takes its first 1/60.
        Near(new Vector3(2, 3, 5 + 4f / 60), m.transform.position);
        // The remaining z distance, under 4 units at 4 a second, is covered within this second.
        Host.Run(1f);
        Near(new Vector3(2, 3, 9), m.transform.position);
    }

    [Fact]
    public void TargetMover_PushesANearTargetOutByFlatDistance()
    {
        var s = HelpersScene.Build();
        s.helper.ResetTransform(s.hero);
        // 5 from the hero at (2, 0, 1), but 3 on the ground: pushed out to minimumDistance 4.
        s.mover.newTarget = new Vector3(2, 4, 4);
        // The push happens when newTarget is assigned, with no frame run: y stays 4 and z becomes
        // 1 + 4 = 5.
        Near(new Vector3(2, 4, 5), s.mover.newTarget);
    }
}
