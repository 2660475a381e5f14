/*
 * Puts Android write-storage permission in front of sharing. When the permission is missing,
 * OpenPermissionPopup shows a dialog that explains why it is needed. Accepting calls
 * AskWritePermission, which asks the system; declining shares without the permission. The
 * NativeActivity callbacks subscribed in Start decide what comes next. Granted or permanently
 * denied goes to Share, and a plain denial reopens the dialog.
 */
using UnityEngine;
using TheNextFlow.UnityPlugins;
using com.ralvetro.services.Analytics;

public class Permission : MonoBehaviour {
    public static Permission Instance;

    private void Awake () {
        if (Instance == null) {
            Instance = this;
        }

    }

    // Use this for initialization
    void Start () {

        NativeActivity.OnPermissionGranted += OnPermissionGranted;
        NativeActivity.OnPermissionDenied += OnPermissionDenied;
        NativeActivity.OnPermissionDeniedForever += OnPermissionDeniedForever;
    }

    /// <summary>
    /// Unsubscribing keeps the static NativeActivity events from calling into a destroyed
    /// component.
    /// </summary>
    void OnDestroy () {
        NativeActivity.OnPermissionGranted -= OnPermissionGranted;
        NativeActivity.OnPermissionDenied -= OnPermissionDenied;
        NativeActivity.OnPermissionDeniedForever -= OnPermissionDeniedForever;
    }

    public void OpenPermissionPopup () {
        if (!NativeActivity.IsPermitted (AndroidPermission.WRITE_EXTERNAL_STORAGE))
            MobileNativePopups.OpenAlertDialog ("Access Permission", "Dropple needs read and write permission to include screenshot in your share message.", "Accept", "Share Anyway", () => {
                AskWritePermission ();
            }, () => {
                Share ();
            });
        else Share ();
    }

    public void AskWritePermission () {
        if (!NativeActivity.IsPermitted (AndroidPermission.WRITE_EXTERNAL_STORAGE)) {
            NativeActivity.RequestPermission (AndroidPermission.WRITE_EXTERNAL_STORAGE);
        } else {
            Share ();
        }
    }

    void OnPermissionGranted (string permission) {
        Share ();
    }

    /// <summary>
    /// A plain denial shows the explanation dialog again, so the user can retry or share anyway.
    /// </summary>
    void OnPermissionDenied (string permission) {
        OpenPermissionPopup ();
    }

    void OnPermissionDeniedForever (string permission) {
        Share ();
    }

    /// <summary>
    /// Reports the share to analytics, then sends a localized title and message to the social share
    /// service; the texts are looked up by the member names of Messages fields.
    /// </summary>
    public void Share () {
        AnalyticsService.Report ("Share");
        SocialService.Instance.Share (Localize.Instance.GetTextValue (Localize.GetMemberName (() => Messages.shared_title)),
            Localize.Instance.GetTextValue (Localize.GetMemberName (() => Messages.download_this_amazing_game)));
    }
}
