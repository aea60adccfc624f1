// Small helpers: spinning barrels, a grounded vehicle, rects clamped to a panel, a cling point,
// a hero model's gun mounts with a weapon rack, and the aim target helper.
using UnityEngine;

public static class HelpersScene
{
    /// <summary>
    /// This holds every part that Play moves or reads, so no lookups are needed after Build.
    /// </summary>
    public class Parts
    {
        public MovingParts spinner; public StayOnGround vehicle; public RectTransform tooltip, slider;
        public ClingPoint cling; public GameObject zombie; public GunMount gunMount;
        public WeaponModel pistol, rifle, minigun, knife, shotgun;
        public Transform hero; public TargetHelper helper; public TargetMover mover;
    }

    /// <summary>
    /// The position is local to the parent. Every part placed under "Scene" keeps these coordinates
    /// because the root stays at its default place.
    /// </summary>
    static GameObject At(string name, GameObject parent, float x, float y, float z, params System.Type[] types)
    {
        var go = Host.Make(name, parent, true, types);
        go.transform.localPosition = new(x, y, z);
        return go;
    }

    public static Parts Build()
    {
        Host.Reset();
        var p = new Parts();
        // The root stays inactive until every part below is configured, and is switched on at the
        // end of Build.
        var scene = Host.Make("Scene", null, false);

        p.spinner = At("Gatling", scene, 0, 0, 0, typeof(MovingParts)).GetComponent<MovingParts>();
        p.spinner.part = At("Barrels", p.spinner.gameObject, 0, 0, 1).transform;
        // The angle is set only on z, the axis the barrels spin around.
        p.spinner.angle = new Vector3(0, 0, 360);

        p.vehicle = At("Vehicle", scene, 0, 0.5f, 0, typeof(StayOnGround)).GetComponent<StayOnGround>();
        // freezeY 0.5 equals the vehicle's starting height. Play raises the vehicle 0.2 per frame,
        // and the printed position shows what StayOnGround does with that.
        p.vehicle.freezeY = 0.5f;

        var panel = Host.Make("Panel", scene, true, typeof(RectTransform));
        ((RectTransform)panel.transform).sizeDelta = new Vector2(400, 300);
        // The tooltip clamps on both axes and the slider has clampx off. Play moves both by the
        // same amount to compare them.
        p.tooltip = Clamped("Tooltip", panel, true);
        p.slider = Clamped("Slider", panel, false);

        p.cling = At("ClingPoint", scene, 0, 2, 3, typeof(ClingPoint)).GetComponent<ClingPoint>();
        // The zombie stands exactly on the cling point at (0,2,3). Play later makes it the point's
        // user.
        p.zombie = At("Zombie", scene, 0, 2, 3);

        p.hero = At("Hero", scene, 2, 0, 1).transform;
        // The hero is turned 90 degrees about y, and the helper is reset from this transform
        // later.
        p.hero.rotation = Quaternion.Euler(0, 90, 0);
        var model = At("Model", p.hero.gameObject, 0, 0, 0, typeof(GunMount));
        p.gunMount = model.GetComponent<GunMount>();
        p.gunMount.defaultMount = At("HandR", model, 0.3f, 1.2f, 0.4f).transform;
        p.gunMount.pistolMount = At("PistolGrip", model, 0.3f, 1.3f, 0.5f).transform;
        p.gunMount.rifleMount = At("RifleGrip", model, 0.1f, 1.3f, 0.3f).transform;
        // This entry is keyed by "Shotgun", the same name the shotgun weapon gets and that Play
        // passes to Mount.
        p.gunMount.specialMounts = new()
        {
            new() { weaponPrefabName = "Shotgun", mount = At("ShotgunGrip", model, 0.2f, 1.4f, 0.3f).transform },
        };
        var rack = At("Rack", scene, 5, 0, -3);
        // The rack is rolled 90 degrees about z, so the weapons do not start in the pose a mount
        // would give them.
        rack.transform.rotation = Quaternion.Euler(0, 0, 90);
        p.pistol = Weapon("Pistol", rack, WeaponModel.WEAPON_TYPE.PISTOL);
        p.rifle = Weapon("Rifle", rack, WeaponModel.WEAPON_TYPE.RIFLE);
        p.minigun = Weapon("Minigun", rack, WeaponModel.WEAPON_TYPE.MINIGUN);
        p.knife = Weapon("Knife", rack, WeaponModel.WEAPON_TYPE.DEFAULT);
        // The shotgun's type is RIFLE like the rifle's, but its name matches the special mount
        // entry.
        p.shotgun = Weapon("Shotgun", rack, WeaponModel.WEAPON_TYPE.RIFLE);

        var helper = Host.Make("TargetHelper", scene, true, typeof(TargetHelper));
        p.helper = helper.GetComponent<TargetHelper>();
        // The target mover is a child of the helper, and its origin is the helper's own transform.
        p.mover = Host.Make("Target", helper, true, typeof(TargetMover)).GetComponent<TargetMover>();
        (p.helper.target, p.helper.targetMover) = (p.mover.transform, p.mover);
        p.mover.origin = helper.transform;
        (p.mover.minimumDistance, p.mover.SPEED_ROTATE, p.mover.SPEED_HEIGHT_ADJUST) = (4, 180, 4);
        p.mover.INITIAL_OFFSET = new Vector3(0, 1, 4);

        scene.SetActive(true);
        return p;
    }

    static RectTransform Clamped(string name, GameObject panel, bool clampx)
    {
        var c = Host.Make(name, panel, true, typeof(RectTransform), typeof(ClampToParentEdges)).GetComponent<ClampToParentEdges>();
        (c.padX, c.padY, c.clampx) = (10, 5, clampx);
        var r = (RectTransform)c.transform;
        // Each clamped rect is 100x50 inside the 400x300 panel, with padding of 10 on x and 5 on
        // y.
        r.sizeDelta = new Vector2(100, 50);
        return r;
    }

    static WeaponModel Weapon(string name, GameObject rack, WeaponModel.WEAPON_TYPE type)
    {
        var w = At(name, rack, 0, 1, 0, typeof(WeaponModel)).GetComponent<WeaponModel>();
        w.weaponType = type;
        return w;
    }

    static void Say(string s) => System.Console.WriteLine(s);

    public static void Play()
    {
        var p = Build();
        // Every step moves the parts before Host.Frame, so the components see the new positions
        // during that frame. Over 15 steps, the tooltip and slider are pushed a total of
        // (450,-300).
        for (int f = 1; f <= 15; f++)
        {
            p.vehicle.transform.position += new Vector3(0.1f, 0.2f, 0.3f);
            p.tooltip.localPosition += new Vector3(30, -20, 0);
            p.slider.localPosition += new Vector3(30, -20, 0);
            Host.Frame();
            // Output is printed only on frames 5, 10 and 15.
            if (f % 5 == 0)
            {
                Say($"frame {f}: barrels {p.spinner.part.localEulerAngles}, vehicle {p.vehicle.transform.position},");
                Say($"  tooltip {p.tooltip.localPosition}, slider (clampx off) {p.slider.localPosition}");
            }
        }

        // The user is set and a frame runs. The zombie is then deactivated and another frame runs,
        // to show whether the cling point still keeps it.
        p.cling.user = p.zombie;
        Host.Frame();
        Say($"cling user {p.cling.user?.name ?? "none"}");
        p.zombie.SetActive(false);
        Host.Frame();
        Say($"zombie off: cling user {p.cling.user?.name ?? "none"}");

        foreach (var w in new[] { p.pistol, p.rifle, p.minigun, p.knife, p.shotgun })
        {
            // Each weapon's own name is passed along with it, and only "Shotgun" matches an entry
            // in specialMounts.
            p.gunMount.Mount(w, w.name);
            Say($"mount {w.name} ({w.weaponType}): on {w.transform.parent.name}, local {w.transform.localPosition} {w.transform.localEulerAngles}");
        }

        // The helper is reset from the hero turned 90 degrees at (2,0,1) before any aiming starts.
        p.helper.ResetTransform(p.hero);
        Say($"helper at {p.helper.transform.position} yaw {p.helper.transform.eulerAngles.y:F0}, target at {p.mover.transform.position}");
        p.mover.newTarget = new Vector3(2, 3, 9);
        Say($"aim at (2, 3, 9): {p.mover.newTarget}");
        // This runs 60 frames and prints on frame 1 and every 15th frame.
        for (int f = 1; f <= 60; f++)
        {
            Host.Frame();
            if (f % 15 == 0 || f == 1)
                Say($"frame {f}: yaw {p.helper.transform.eulerAngles.y:F0}, at {p.mover.transform.position}, aimed {p.mover.IsPointingGunAtTarget()}");
        }
        // Measured flat from the hero at (2,0,1), the point (2,4,4) is 3 units away, which is less
        // than the mover's minimumDistance of 4.
        p.mover.newTarget = new Vector3(2, 4, 4);
        Say($"aim at (2, 4, 4), 3 flat from the hero: {p.mover.newTarget}");
    }
}
