/*
 * Stands in for the web service by answering every request at once, inside the call, with fixed
 * values or a scripted prize sequence kept in its own fields.
 */
using System;
using UnityEngine;

public class FakeWebService : WebServiceFacade {

    private Int32 currentExecution = 0;
    private Int32 currentGivenCount = 0;
    private Int32 prizeGiveRate = 2;
    private Int32 maxPrizeCount = 12;
    private bool isWine = true;
    private GameController.Prize pendingPrize = GameController.Prize.NoPrize;

    #region implemented abstract members of WebServiceFacade

    public override void GetDate ()
    {
        DateTime date = new DateTime(2014, 4, 5);
        NotifyDateRecovered(date);
    }

    public override void HasPendingPrize (string userId)
    {
        NotifyPendingPrizeRecovered(pendingPrize);
    }

    /// <summary>
    /// Unlike HasPendingPrize, this clears the stored prize after reporting it, so a second
    /// recovery reports NoPrize.
    /// </summary>
    public override void RecoverPendingPrize (string userId)
    {
        NotifyPendingPrizeRecovered(pendingPrize);
        pendingPrize = GameController.Prize.NoPrize;
    }

    public override void GetUserLifeCount (string userId)
    {
        NotifyUserLifeCountRecovered(3);
    }

    /// <summary>
    /// The counter is 0 only on the first play, giving Ham; afterwards it cycles 1, 2, 1, 2.
    /// Traced: Ham, NoPrize, Wine, NoPrize, Charger, NoPrize, Wine, and so on; once twelve Wines
    /// have been given, every prize turn gives Charger.
    /// </summary>
    public override void IsWinningPlay (string userId)
    {
        if(currentExecution == 0)
            pendingPrize = GameController.Prize.Ham;
        else if(currentExecution % prizeGiveRate == 0)
        {
            if(currentGivenCount >= maxPrizeCount)
                pendingPrize = GameController.Prize.Charger;
            else
            {
                if(isWine)
                {
                    pendingPrize = GameController.Prize.Wine;
                    currentGivenCount++;
                }
                else
                    pendingPrize = GameController.Prize.Charger;
                isWine = !isWine;
            }
        }
        else
            pendingPrize = GameController.Prize.NoPrize;
        
        currentExecution++;
        
        if(currentExecution == prizeGiveRate + 1)
            currentExecution = 1;

        NotifyIsWinningPlayRecovered(pendingPrize);
    }

    #endregion
}
