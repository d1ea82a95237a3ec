/*
 * Probes the service with a GET to its getDate method and turns the outcome into one of two
 * events: a completed request means connected, an error means not connected.
 */
using UnityEngine;

public class ConnectionChecker : MonoBehaviour {

    public delegate void ConnectionHandler();
    public event ConnectionHandler OnConnectionFound;

    public event ConnectionHandler OnConnectionNotFound;

    public void Check()
    {        
        HTTPGet get = new HTTPGet((string)Config.Var("serviceUrl") + "service.php?method=getDate");
        get.OnRequestCompleted += OnRequestCompleted;
        get.OnError += OnError;  
        get.Start(false);
    }

    void OnError(Download sender, string errorMessage)
    {
        (sender as HTTPRequest).OnRequestCompleted -= OnRequestCompleted;
        sender.OnError -= OnError;

        if (OnConnectionNotFound != null)
            OnConnectionNotFound();
    }

    void OnRequestCompleted(HTTPRequest sender, string response)
    {
        sender.OnRequestCompleted -= OnRequestCompleted;
        sender.OnError -= OnError;


        if (OnConnectionFound != null)
            OnConnectionFound();
    }
}
