using System;

/// <summary>
/// The prize game's service calls, answered through events rather than return values, so a
/// service may reply at once (FakeWebService raises the event inside the call) or later
/// (WebService, once its request completes). Callers subscribe before calling.
/// </summary>
public abstract class WebServiceFacade {
    public delegate void DateHandler(DateTime date);
    public delegate void PrizeHandler(GameController.Prize prize);
    public delegate void LifeCountHandler(int lives);

    public event DateHandler OnDateRecovered;
    public event PrizeHandler OnPendingPrizeRecovered;
    public event LifeCountHandler OnUserLifeCountRecovered;
    public event PrizeHandler OnIsWinningPlayRecovered;

    #region Service calls

    public abstract void GetDate ();

    /// <summary>
    /// Answers through OnPendingPrizeRecovered, NoPrize when none is pending.
    /// </summary>
    public abstract void HasPendingPrize (string userId);

    /// <summary>
    /// Answers the pending prize through OnPendingPrizeRecovered, as HasPendingPrize does, and
    /// clears it.
    /// </summary>
    public abstract void RecoverPendingPrize (string userId);

    public abstract void GetUserLifeCount (string userId);

    /// <summary>
    /// Plays once; the prize won, or NoPrize, comes through OnIsWinningPlayRecovered.
    /// </summary>
    public abstract void IsWinningPlay (string userId);

    #endregion

    #region Notifications

    // Handlers may unsubscribe themselves while being raised, which the event copy allows.
    protected void NotifyDateRecovered (DateTime date)
    {
        if (OnDateRecovered != null)
            OnDateRecovered(date);
    }

    protected void NotifyPendingPrizeRecovered (GameController.Prize prize)
    {
        if (OnPendingPrizeRecovered != null)
            OnPendingPrizeRecovered(prize);
    }

    protected void NotifyUserLifeCountRecovered (int lives)
    {
        if (OnUserLifeCountRecovered != null)
            OnUserLifeCountRecovered(lives);
    }

    protected void NotifyIsWinningPlayRecovered (GameController.Prize prize)
    {
        if (OnIsWinningPlayRecovered != null)
            OnIsWinningPlayRecovered(prize);
    }

    #endregion
}
