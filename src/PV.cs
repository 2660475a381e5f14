/*
 * Shared static constants. The Vector3 names spell their components, with M for minus and P for a
 * decimal point. The WaitForSeconds objects are built once so coroutines can yield them without
 * creating a new instance each time. The fields are static but writable, so an assignment anywhere
 * changes the value for every reader.
 */
using UnityEngine;

public class PV : MonoBehaviour
{
    #region Vector 3
    public static Vector3 V_0_0_0 = new Vector3(0, 0, 0);
    /// <summary>
    /// MP05 reads as minus point zero five, giving (0, 0, -0.05).
    /// </summary>
    public static Vector3 V_0_0_MP05 = new Vector3(0, 0, -.05f);
    public static Vector3 V_0_90_0 = new Vector3(0, 90, 0);
    public static Vector3 V_0_M90_0 = new Vector3(0, -90, 0);
    public static Vector3 V_0_180_0 = new Vector3(0, 180, 0);
    public static Vector3 V_0_0_10 = new Vector3(0, 0, 10);
    public static Vector3 V_0_0_M10 = new Vector3(0, 0, -10);
    public static Vector3 V_0_0_90 = new Vector3(0, 0, 90);
    public static Vector3 V_0_0_180 = new Vector3(0, 0, 180);
    public static Vector3 V_0_0_270 = new Vector3(0, 0, 270);
    public static Vector3 V_0_M250_0 = new Vector3(0, -250, 0);
    public static Vector3 V_0_50_0 = new Vector3(0, 50, 0);
    public static Vector3 V_0_P5_0 = new Vector3(0, .5f, 0);

    public static Vector3 V_1_P25_1 = new Vector3(1, .25f, 1);
    public static Vector3 V_1P5_1P5_1P5 = new Vector3(1.5f, 1.5f, 1.5f);

    public static Vector3 V_M1_0_0 = new Vector3(-1, 0, 0);
    public static Vector3 V_0_0_M1 = new Vector3(0, 0, -1);
    public static Vector3 V_1_0_0 = new Vector3(1, 0, 0);
    public static Vector3 V_0_0_1 = new Vector3(0, 0, 1);
    public static Vector3 V_0_1_1 = new Vector3(0, 1, 1);

    public static Vector3 V_1_1_1 = new Vector3(1, 1, 1);
    public static Vector3 V_2_2_2 = new Vector3(2f, 2f, 2f);
    public static Vector3 V_3_3_3 = new Vector3(3f, 3f, 3f);

    public static Vector3 V_1_P75_1 = new Vector3(1, .75f, 1);
    public static Vector3 V_P75_P75_1 = new Vector3(.75f, .75f, 1);

    /// <summary>
    /// Named for their use rather than their components, unlike most fields here.
    /// </summary>
    public static Vector3 BALL_INITIAL_POSITION = new Vector3(0.1822060f, 0.1822061f, 0.1822061f );
    public static Vector3 BALL_SQUEEZE_POSITION = new Vector3(0.1548751f, 0.1548752f, 0.1548752f );

    /// <summary>
    /// SetButtons chooses one of these two as the fortune wheel's local position, depending on
    /// whether a revival button is active.
    /// </summary>
    public static Vector3 V_SPIN_WITH_REVIVAL_BUTTON = new Vector3(-1.654f, -0.896f, 0.193f );
    public static Vector3 V_SPIN_ONLY                = new Vector3(-1.391f, -0.895f, -0.222f );
    public static Vector3 V_M7P12_P576_M6P42 = new Vector3(-7.12f, 0.576f, -6.42f);
    public static Vector3 V_M7P5_1P1_M6P09 = new Vector3(-7.5f, 1.1f, -6.09f);
    
    public static Vector3 V_1P3_1P3_1P3 = new Vector3(1.3f, 1.3f, 1.3f );

    #endregion //Vector3

    #region WaitForSeconds
    /// <summary>
    /// S stands for whole seconds, so P5 waits 0.5 s, as Hiding uses it, and S1P5 waits 1.5 s.
    /// </summary>
    public static WaitForSeconds P01 = new WaitForSeconds(0.01f);
    public static WaitForSeconds P2 = new WaitForSeconds(0.2f);
    public static WaitForSeconds P3 = new WaitForSeconds(0.3f);
    public static WaitForSeconds P5 = new WaitForSeconds(0.5f);
    public static WaitForSeconds S1 = new WaitForSeconds(1);
    public static WaitForSeconds S1P5 = new WaitForSeconds(1.5f);
    #endregion //WaitForSeconds
}
