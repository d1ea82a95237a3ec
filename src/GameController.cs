/*
 * Drives a game session: it switches the AR camera setup on and off, asks a web service (real or
 * fake) about date, pending prize, lives and play outcome, and turns each answer into a named
 * event on a PlayMaker state machine. The public methods are called from that machine's states;
 * each request attaches a one-shot handler, starts the call, and the handler detaches itself and
 * sends the next event. The slot machine's spin and its completion feed back into the same
 * machine. Start must run first, since it creates the service and hooks the connection checker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(ConnectionChecker))]
public class GameController : MonoBehaviour
{	
    public enum FsmEvent
    {
        OnConnectionFound,
        OnConnectionNotFound,
        OnDateCorrect,
        OnDateIncorrect,
        PrizePending,
        NoPrizePending,
        EnoughtLives,
        NotEnoughtLives,
        TutorialFinished,
        SlotMachineFixed,
        DisclaimerClosed,
    }

    public enum Prize
    {
        NoPrize = -1,
        Charger = 0,
        Usb = 1,
        Wine = 2,
        Ham = 3
    }

    private ConnectionChecker connectionChecker;
    private WebServiceFacade webService;

    [SerializeField]
    private PlayMakerFSM fsm;

    [SerializeField]
    private bool checkDate;
    [SerializeField]
    private bool isTablet;

    [SerializeField]
    private bool isFakeWebService = true;

    [SerializeField]
    private UILabel dateLabel;
    [SerializeField]
    private UILabel dateTitle;
    [SerializeField]
    private UISprite prizeSprite;

    [SerializeField]
    private UIGame uiGame;

    [SerializeField]
    private Camera arCamera;
    [SerializeField]
    private UICamera nguiCamera;

    [SerializeField]
    private QCARBehaviour behaviour;
    [SerializeField]
    private UICamera arUiCamera;

    [SerializeField]
    private List<TrackableHandler> trackables;

    [SerializeField]
    private SlotMachine slotMachine;

    private bool arStarted = false;

    private string userId;

    /// <summary>
    /// Inclusive play window checked in OnWebServiceDateRecovered; tablets get a much earlier
    /// start, so for them mainly the end bound applies.
    /// </summary>
    private DateTime fiboStartDate;
    private DateTime fiboEndDate;

    /// <summary>
    /// Last count reported by the service; with the real service Play lowers it by one per spin.
    /// </summary>
    private Int32 lives;

    void Start()
    {
        StartCoroutine("InitAR");

        // Sent with every service call to identify the device.
        userId = SystemInfo.deviceUniqueIdentifier;

        if(isTablet == false)
            fiboStartDate = new DateTime(2014, 4, 3);
        else
            fiboStartDate = new DateTime(2010, 1, 1);

        fiboEndDate = new DateTime(2014, 4, 5, 13, 0, 0);


        connectionChecker = GetComponent<ConnectionChecker>();
        connectionChecker.OnConnectionFound += OnConnectionFound;
        connectionChecker.OnConnectionNotFound += OnConnectionNotFound;

        slotMachine.OnAnimationComplete += OnSlotMachineAnimationComplete;

        // With the fake service the lives display is hidden and Play never decrements lives.
        if(isFakeWebService)
        {
            uiGame.HideLives();
            webService = new FakeWebService();
        }
        else
            webService = new WebService();
    }

    #region Public methods

    public void StartGame()
    {
        fsm.enabled = true;
        slotMachine.ResetAnimation();
    }

    public void EndGame()
    {
        slotMachine.Stop();
        fsm.enabled = false;
    }

    public void CheckConnection()
    {
        connectionChecker.Check();
    }

    public void CheckDate()
    {
        // The handler is attached before the request because the fake service reports
        // synchronously, before the call returns.
        webService.OnDateRecovered += OnWebServiceDateRecovered;
        webService.GetDate();
    }

    public void CheckPendingPrize()
    {
        webService.OnPendingPrizeRecovered += OnWebServicePendingPrizeChecked;
        webService.HasPendingPrize(userId);
    }

    public void RecoverPrize()
    {
        // The reply to a recovery is only used to detach this handler; the prize value itself is
        // ignored.
        webService.OnPendingPrizeRecovered += OnWebServicePendingPrizeRecovered;
        webService.RecoverPendingPrize(userId);
    }

    public void CheckLives()
    {
        webService.OnUserLifeCountRecovered += OnWebServiceUserLifeCountRecovered;
        webService.GetUserLifeCount(userId);
    }

    public void FinishTutorial()
    {
        SendFsmEvent(FsmEvent.TutorialFinished);
    }

    public void FinishDisclaimer()
    {
        SendFsmEvent(FsmEvent.DisclaimerClosed);
    }

    public void SetLives()
    {
        uiGame.SetLives(lives);
    }
        
    public void OnSlotMachineCentered()
    {
        uiGame.ShowPlayButton();
        SendFsmEvent(FsmEvent.SlotMachineFixed);
    }

    public void Play()
    {
        uiGame.HidePlayButton();
        webService.OnIsWinningPlayRecovered += webService_OnIsWinningPlayRecovered;
        webService.IsWinningPlay(userId);
    }

    private IEnumerator InitAR()
    {
        // Stops the camera and tracker, waits half a second, then disables the tracking behaviour
        // and resets every trackable, leaving AR off until StartAR.
        arCamera.enabled = false;

        QCARWrapper.Instance.ImageTrackerStop();
        QCARWrapper.Instance.CameraDeviceStopCamera();

        yield return new WaitForSeconds(0.5f);

        behaviour.enabled = false;
        QCARUtils.SetTrackingEnabled(false);

        trackables.ForEach(t => 
            { 
                t.DoReset(); 
                t.IsEnabled = false; 
            });
    }

    public void StartAR()
    {
        arStarted = true;

        // Moves rendering and UI input from the NGUI camera to the AR cameras; StopAR reverses
        // each of these steps.
        arUiCamera.camera.enabled = true;
        nguiCamera.enabled = false;
        nguiCamera.camera.enabled = false;
        arCamera.enabled = true;

        QCARWrapper.Instance.CameraDeviceStartCamera ();
        QCARWrapper.Instance.ImageTrackerStart ();

        behaviour.enabled = true;
        QCARUtils.SetTrackingEnabled(true);

        trackables.ForEach(t => 
            { 
                t.IsEnabled = true; 
            });

        // Focuses almost immediately, then every 10 seconds until StopAR cancels it.
        InvokeRepeating("Focus", 0.0000001f, 10);
    }

    public void StopAR()
    {
        // The flag makes StopAR return at once unless StartAR ran, so a second call does nothing.
        if(!arStarted)
            return;

        CancelInvoke("Focus");

        arStarted = false;

        arUiCamera.camera.enabled = false;
        nguiCamera.enabled = true;
        nguiCamera.camera.enabled = true;
        arCamera.enabled = false;

        QCARWrapper.Instance.ImageTrackerStop();
        QCARWrapper.Instance.CameraDeviceStopCamera();

        behaviour.enabled = false;
        QCARUtils.SetTrackingEnabled(false);

        trackables.ForEach(t => 
            { 
                t.DoReset(); 
                t.IsEnabled = false; 
            });
    }

    #endregion

    #region Event handlers

    private void OnConnectionNotFound()
    {
        SendFsmEvent(FsmEvent.OnConnectionNotFound);
    }


    private void OnConnectionFound()
    {
        SendFsmEvent(FsmEvent.OnConnectionFound);
    }

    private void OnWebServiceDateRecovered(DateTime date)
    {
        webService.OnDateRecovered -= OnWebServiceDateRecovered;

        // With date checking off, a fixed date lying inside both the phone and the tablet window
        // replaces the server date, so the check passes.
        if(checkDate == false)
            date = new DateTime(2014, 4, 4);

        if(date >= fiboStartDate && date <= fiboEndDate)
            SendFsmEvent(FsmEvent.OnDateCorrect);
        else
        {
            SendFsmEvent(FsmEvent.OnDateIncorrect);

            // Dates after the end, including the last day past its end hour, get the "After"
            // texts.
            if(date < fiboStartDate)
            {
                dateTitle.text = LocaleManager.GetText("game_dateTitlePrev");
                dateLabel.text = LocaleManager.GetText("game_datePrev");
            }
            else
            {
                dateTitle.text = LocaleManager.GetText("game_dateTitleAfter");
                dateLabel.text = LocaleManager.GetText("game_dateAfter");
            }
        }
    }

    private void OnWebServicePendingPrizeChecked(Prize response)
    {
        webService.OnPendingPrizeRecovered -= OnWebServicePendingPrizeChecked;

        // The sprite name is the enum member name, e.g. Prize.Wine gives "ar/PrizesScreen/Wine"
        // and NoPrize gives "ar/PrizesScreen/NoPrize", so the atlas needs one sprite per member.
        prizeSprite.spriteName = "ar/PrizesScreen/" + response.ToString();
        prizeSprite.MakePixelPerfect();

        if(response != Prize.NoPrize)
            SendFsmEvent(FsmEvent.PrizePending);
        else
            SendFsmEvent(FsmEvent.NoPrizePending);
    }

    private void OnWebServicePendingPrizeRecovered(Prize response)
    {
        webService.OnPendingPrizeRecovered -= OnWebServicePendingPrizeRecovered;
    }

    private void OnWebServiceUserLifeCountRecovered(int response)
    {
        webService.OnUserLifeCountRecovered -= OnWebServiceUserLifeCountRecovered;

        lives = response;

        // Only exactly zero blocks play; any other count, including a negative one, sends
        // EnoughtLives.
        if(lives == 0)
            SendFsmEvent(FsmEvent.NotEnoughtLives);
        else
            SendFsmEvent(FsmEvent.EnoughtLives);
    }

    private void webService_OnIsWinningPlayRecovered(Prize response)
    {
        webService.OnIsWinningPlayRecovered -= webService_OnIsWinningPlayRecovered;

        prizeSprite.spriteName = "ar/PrizesScreen/" + response.ToString();
        prizeSprite.MakePixelPerfect();

        if(!isFakeWebService)
        {
            lives--;
            SetLives();
        }

        // The enum value becomes the spin target: NoPrize is -1, Charger 0, up to Ham 3.
        slotMachine.Spin((int)response);
    }

    #endregion

    void OnSlotMachineAnimationComplete(bool hasPrize)
    {
        if(hasPrize)
            SendFsmEvent(FsmEvent.PrizePending);
        else
        {
            // Without a prize the player may spin again unless lives reached zero.
            if(lives == 0)
                SendFsmEvent(FsmEvent.NotEnoughtLives);
            else
                uiGame.ShowPlayButton();
        }
    }

    private void Focus()
    {
        QCARUtils.Focus();
    }

    private void SendFsmEvent(FsmEvent evt)
    {
        // The event string is the enum member name, so the FSM's event names must match it
        // exactly, spelling included.
        fsm.SendEvent(evt.ToString());
    }

    void Update()
    {
        // A mouse release or the end of the first touch restarts the focus timer: focus fires at
        // once and the 10-second period starts over.
        if(Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended))
        {
            CancelInvoke("Focus");
            InvokeRepeating("Focus", 0.0000001f, 10);
        }
    }
}
