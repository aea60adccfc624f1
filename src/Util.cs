/*
 * Static helpers for turning at a capped speed and for writing large numbers short.
 */
using UnityEngine;

public static class Util
{
    /// <summary>
    /// Turns about the vertical axis toward the target, at most degreesPerSecond.
    /// </summary>
    public static void LookAt(Transform self, Transform target, float degreesPerSecond)
    {
        LookAt(self, target.position, degreesPerSecond);
    }

    public static void LookAt(Transform self, Vector3 target, float degreesPerSecond)
    {
        Vector3 dir = target - self.position;
        // Dropping height limits the turn to yaw; a target directly above, below or at the same
        // spot leaves a near-zero vector, which the next check skips.
        dir.y = 0;
        if (dir.sqrMagnitude < 0.0001f)
        {
            return;
        }
        self.rotation = Quaternion.RotateTowards(self.rotation, Quaternion.LookRotation(dir), degreesPerSecond * Time.deltaTime);
    }

    static readonly string[] bignumSuffixes = { "", "K", "M", "B", "T", "aa", "bb", "cc", "dd", "ee", "ff" };

    /// <summary>
    /// Writes a large amount short: 1234 is "1.23K", 5600000 is "5.60M".
    /// </summary>
    public static string ConvertToBignum(double amount)
    {
        int suffix = 0;
        double shown = amount;
        // The 999.995 threshold moves a value that would print as 1000.00 up a suffix: 999999
        // gives "1.00M", not "1000.00K". After "ff" the loop stops, so larger amounts keep more
        // digits.
        while (System.Math.Abs(shown) >= 999.995 && suffix < bignumSuffixes.Length - 1)
        {
            shown /= 1000;
            suffix++;
        }
        return suffix == 0 ? System.Math.Floor(shown).ToString(System.Globalization.CultureInfo.InvariantCulture)
            : shown.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + bignumSuffixes[suffix];
    }
}
