using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The prize game's service over HTTP: each call is a GET of service.php?method=...&amp;userId=...
/// under the address in the config var "serviceUrl", answered in plain text: getDate a date as
/// yyyy-MM-dd HH:mm:ss, the prize calls a prize number (-1 for none), getUserLifeCount a count.
/// A failed request or an answer that does not parse is logged and notifies nobody.
/// </summary>
public class WebService : WebServiceFacade {
    /// <summary>
    /// The format getDate answers in, read invariantly so the device's culture does not matter.
    /// </summary>
    public const string DateFormat = "yyyy-MM-dd HH:mm:ss";

    #region implemented abstract members of WebServiceFacade

    public override void GetDate ()
    {
        Request("getDate", null, response =>
            {
                DateTime date;
                if (DateTime.TryParseExact(response, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                    NotifyDateRecovered(date);
                else
                    BadAnswer("getDate", response);
            });
    }

    public override void HasPendingPrize (string userId)
    {
        Request("hasPendingPrize", userId, response => ParseInt("hasPendingPrize", response, n => NotifyPendingPrizeRecovered((GameController.Prize)n)));
    }

    public override void RecoverPendingPrize (string userId)
    {
        Request("recoverPendingPrize", userId, response => ParseInt("recoverPendingPrize", response, n => NotifyPendingPrizeRecovered((GameController.Prize)n)));
    }

    public override void GetUserLifeCount (string userId)
    {
        Request("getUserLifeCount", userId, response => ParseInt("getUserLifeCount", response, NotifyUserLifeCountRecovered));
    }

    public override void IsWinningPlay (string userId)
    {
        Request("isWinningPlay", userId, response => ParseInt("isWinningPlay", response, n => NotifyIsWinningPlayRecovered((GameController.Prize)n)));
    }

    #endregion

    #region Requests

    /// <summary>
    /// The address is read on every call, so Config.SetVar takes effect on the next request.
    /// </summary>
    private void Request (string method, string userId, Action<string> onAnswer)
    {
        string url = (string)Config.Var("serviceUrl") + "service.php?method=" + method;
        if (userId != null)
            url += "&userId=" + Uri.EscapeDataString(userId);

        HTTPGet get = new HTTPGet(url);
        get.OnRequestCompleted += (sender, response) => onAnswer(response.Trim());
        get.OnError += (sender, error) => Debug.LogError("WebService: " + method + " failed: " + error);
        get.Start(false);
    }

    private static void ParseInt (string method, string response, Action<int> notify)
    {
        int n;
        if (int.TryParse(response, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
            notify(n);
        else
            BadAnswer(method, response);
    }

    private static void BadAnswer (string method, string response)
    {
        Debug.LogError("WebService: " + method + " gave an answer that does not parse: '" + response + "'");
    }

    #endregion
}
