/*
 * Ties the AR camera, its UI camera, the QCAR behaviour, tracking and a list of trackable handlers
 * to the show and hide events of the window on the same object. Start turns the AR side off, waits
 * half a second, then hides the window and resets the trackables. Each later show swaps the NGUI
 * camera for the AR cameras and starts tracking, and each hide reverses that.
 */
#region Using Directives

using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Action = System.Action;

#endregion

/// <summary>
/// This class switches the AR camera and tracking on and off with its window.
/// </summary>
[RequireComponent(typeof (UIAnimatedWindow))]
public class UIWin : MonoBehaviour
{
    [SerializeField]
    private Camera       arCamera     = null;
    [SerializeField]
    private Camera       nguiCamera   = null;
    [SerializeField]
    private QCARBehaviour behaviour    = null;
    [SerializeField]
    private UICamera     arUiCamera   = null;
    private UIAnimatedWindow window;
    [SerializeField]
    private List<TrackableHandler>   trackables;
    /// <summary>
    /// Cleared by the first OnShow, which then returns without starting anything.
    /// </summary>
    private bool                     first = true;
    
    #region MonoBehaviour Overrides

    void Awake( )
    {
        window = GetComponent<UIAnimatedWindow>( );
        window.OnShow += window_OnShow;
        window.OnHide += window_OnHide;
    }

    IEnumerator Start ( )
    {
        //disable first
        arCamera.enabled = false;

        QCARWrapper.Instance.ImageTrackerStop();
        QCARWrapper.Instance.CameraDeviceStopCamera();

        // Because Start is a coroutine, the behaviour and tracking are disabled half a second
        // after the camera device and tracker stop.
        yield return new WaitForSeconds( 0.5f );

        behaviour.enabled = false;

        QCARUtils.SetTrackingEnabled( false );

        window.Hide( 0f, 0f );



        // Each trackable is reset before it is disabled, the same order window_OnHide uses.
        trackables.ForEach( t => 
        {
            t.DoReset( );
            t.IsEnabled = false;
        }
        );
    }

    #endregion

    #region Event Handlers

    void window_OnShow( UIWindow sender )
    {
        //the first show at startup is skipped
        if ( first )
        {
            first = false;
            return;
        }

        // Show enables the AR-side cameras and disables the NGUI camera, and window_OnHide does
        // the reverse.
        arUiCamera.camera.enabled = true;

        nguiCamera.enabled = false;

        arCamera.enabled   = true;

        // The camera device starts before the image tracker, while hiding stops the tracker first.
        QCARWrapper.Instance.CameraDeviceStartCamera();
        QCARWrapper.Instance.ImageTrackerStart();

        behaviour.enabled = true;

        QCARUtils.SetTrackingEnabled( true );

        trackables.ForEach( t => t.IsEnabled = true );
    }

    void window_OnHide( UIWindow sender )
    {
        arUiCamera.camera.enabled = false;

        nguiCamera.enabled = true;

        arCamera.enabled   = false;

		QCARWrapper.Instance.ImageTrackerStop( );
		QCARWrapper.Instance.CameraDeviceStopCamera();

        behaviour.enabled = false;

        QCARUtils.SetTrackingEnabled( false );

        trackables.ForEach( t => 
        {
            t.DoReset( );
            t.IsEnabled = false;
        }
        );
    }
    #endregion

}
