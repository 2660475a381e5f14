using System;
using UnityEngine;

/*
 * @name     : NativeActivity
 * @brief    : Script class for accessing android mobile native plugin from unity
 * @use      : ANY
 */
public class NativeActivity : MonoBehaviour
{
    /// <summary>
    /// The Java plugin classes are looked up under this prefix, so it must match the package that
    /// holds the plugin's Permission class.
    /// </summary>
    private const string UNITY_PACKAGE_NAME = "com.ralvetro.unitynative"; //PUT YOUR APP PACKAGE NAME HERE

    // Reference to the script, singleton so there should be only one instance of this script
    public static NativeActivity Instance;

    // Function delegation with argument string
    public delegate void Permission(string permission);

    // Handler for OnPermissionGranted event with string type argument
    public static event Permission OnPermissionGranted;

    // Handler for OnPermissionDenied event with string type argument
    public static event Permission OnPermissionDenied;

    // Handler for OnPermissionDeniedForever event with string type argument
    public static event Permission OnPermissionDeniedForever;

    /// <summary>
    /// Only the first instance survives; later copies destroy themselves so the plugin callbacks
    /// reach exactly one object.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this; // Assigning instance of this script to the static variable
            // The object is renamed so it can be found by this fixed name, which is what messages
            // sent from the Java side address.
            name = "NativeActivity"; // Naming the object where the script is attached with its script name name
            DontDestroyOnLoad(gameObject); // Preserving the object throughout the scenes

        }

        else
        {
            Destroy(gameObject); // Destroy multiple instance of NativeActivity object

        }

    }

    //////////////////////////////////////
    //*** Calling internal plugin methods
    //////////////////////////////////////

    /*
     * @function : IsPermitted
     * @brief    : Check if a permission is Permitted
     * @input    : AndroidPermission as permission
     * @return   : bool from java plugin , true if permitted, otherwise false
     */
    public static bool IsPermitted(AndroidPermission permission)
    {
        // A new Java class handle is created and released on every call; this only works on an
        // Android device where the plugin is present.
        AndroidJavaClass permissionPlugin = new AndroidJavaClass( UNITY_PACKAGE_NAME+".Permission");
        using (permissionPlugin)
        {
            return permissionPlugin.CallStatic<bool>("hasPermission", GetPermissionString(permission));
        }
    }

    /*
     * @function : RequestPermission
     * @brief    : Ask for a permission
     * @input    : AndroidPermission as permission
     */
    public static void RequestPermission(AndroidPermission permission)
    {
        AndroidJavaClass permissionPlugin = new AndroidJavaClass( UNITY_PACKAGE_NAME+ ".Permission");
        using (permissionPlugin)
        {
            permissionPlugin.CallStatic("requestPermission", GetPermissionString(permission));
        }
    }


    /// <summary>
    /// Builds the full Android permission name from the enum member name, so enum members must be
    /// spelled exactly like the Android constants.
    /// </summary>
    private static string GetPermissionString(AndroidPermission permission)
    {
        return "android.permission." + permission.ToString();
    }

    //////////////////////////////////////
    //*** Internal plugin callback methods
    //////////////////////////////////////

    #region Callback Methods

    /*
     * @callback : _OnPermissionGranted
     * @brief    : Called when a permission is granted from the java plugin
     * @input    : String as permission
     */
    void _OnPermissionGranted(string permission)
    {
        // Nothing happens if no listener is subscribed.
        if (OnPermissionGranted != null) OnPermissionGranted(permission);

    }

    /*
     * @callback : _OnPermissionDenied
     * @brief    : Called when a permission is denied from the java plugin
     * @input    : String as permission
     */
    void _OnPermissionDenied(string permission)
    {
        if (OnPermissionDenied != null) OnPermissionDenied(permission);

    }

    /*
     * @callback : _OnPermissionDeniedForever
     * @brief    : Called when a permission is denied and forced to go setting to accept
     * @input    : String as permission
     */
    void _OnPermissionDeniedForever(string permission)
    {
        if (OnPermissionDeniedForever != null) OnPermissionDeniedForever(permission);
    }

    #endregion
}
