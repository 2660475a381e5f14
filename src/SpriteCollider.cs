/*
 * Static overlap tests between two sprites, based on world-space renderer bounds. The circle tests
 * use each sprite's bounds width as its diameter and compare it with the distance between the
 * centers.
 */
using UnityEngine;

public class SpriteCollider  {
    public SpriteCollider () {

        
    }

    public static bool IsCollided (SpriteRenderer sr1, SpriteRenderer sr2) {
        return sr1.bounds.Intersects(sr2.bounds);
    }

    /// <summary>
    /// Checks only whether sr2's center lies inside sr1's bounds, not sr2's whole area.
    /// </summary>
    public static bool IsContains(SpriteRenderer sr1, SpriteRenderer sr2) {
        Bounds bounds1 = sr1.bounds;
        return bounds1.Contains(sr2.bounds.center);
    }

    /// <summary>
    /// True when the distance between centers is at most half the difference in widths, so the
    /// smaller circle lies inside the larger one. For widths 4 and 2, the centers may be up to 1
    /// apart.
    /// </summary>
    public static bool IsCircleOverlappedFully (SpriteRenderer spriteRenderer1, SpriteRenderer spriteRenderer2) {
        return (Mathf.Abs(spriteRenderer1.bounds.size.x - spriteRenderer2.bounds.size.x)/2) >= (Mathf.Sqrt(Mathf.Pow((spriteRenderer1.bounds.center.x - spriteRenderer2.bounds.center.x), 2) +
            Mathf.Pow((spriteRenderer1.bounds.center.y - spriteRenderer2.bounds.center.y), 2)));
    }

    public static bool IsCircleInCollision(SpriteRenderer spriteRenderer1, SpriteRenderer spriteRenderer2)
    {
        // The comparison is strict, so circles that only touch do not count. Widths 2 and 2 with
        // centers exactly 2 apart give false.
        return (Mathf.Abs(spriteRenderer1.bounds.size.x + spriteRenderer2.bounds.size.x) / 2) > (Mathf.Sqrt(Mathf.Pow((spriteRenderer2.bounds.center.x - spriteRenderer1.bounds.center.x), 2) + Mathf.Pow((spriteRenderer2.bounds.center.y - spriteRenderer1.bounds.center.y), 2)));    
    }

    /// <summary>
    /// Axis-aligned test: on both x and y, the gap between centers must be under half the summed
    /// sizes. Doubling the gap avoids a division.
    /// </summary>
    public static bool IsBoxInCollision (SpriteRenderer spriteRenderer1, SpriteRenderer spriteRenderer2) {
        return Mathf.Abs(spriteRenderer1.bounds.center.x - spriteRenderer2.bounds.center.x) * 2 < (spriteRenderer2.bounds.size.x + spriteRenderer1.bounds.size.x) &&
            Mathf.Abs(spriteRenderer1.bounds.center.y - spriteRenderer2.bounds.center.y) * 2 < (spriteRenderer2.bounds.size.y + spriteRenderer1.bounds.size.y);
    }
}
