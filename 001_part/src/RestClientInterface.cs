using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class RestClientInterface : MonoBehaviour
{
    [NonSerialized]
    public static RestClientInterface inst;
    public bool hasInternetConnectivity;

    public virtual void Awake()
    {
        RestClientInterface.inst = this;
    }

    public virtual IEnumerator Start()
    {
        // Login waits until the ping finishes, or a second at most. The ping's result is not used.
        Ping ping = new Ping("http://downloads.example/public/downloads/test.html");
        float pingEnd = Time.time + 1;
        while (!ping.isDone && Time.time < pingEnd)
        {
            yield return new WaitForSeconds(0.1f);
        }
        RESTClient.inst.connect("/authenticate/login", "YOUR_USERNAME", "YOUR_PASSWORD");
        yield return new WaitForSeconds(0.5f);
        // The flag is set half a second after connect is called, whatever that call returns.
        hasInternetConnectivity = true;
    }

    // Constructors
    public RestClientInterface() { }
}
