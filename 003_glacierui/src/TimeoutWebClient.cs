/*
 * A WebClient whose requests use a settable timeout in milliseconds, 600000 (ten minutes) by
 * default.
 */
using System;
using System.Net;

public class TimeoutWebClient : WebClient
{
    private int timeoutMilliseconds;

    public int TimeoutMilliseconds 
    { 
        get { return timeoutMilliseconds; }
        set { timeoutMilliseconds = value; }
    }

    public TimeoutWebClient() 
    {
        timeoutMilliseconds = 600000;
    }

    public TimeoutWebClient(int timeout) 
    {
        timeoutMilliseconds = timeout;
    }

    protected override WebRequest GetWebRequest(Uri address)
    {
        var request = base.GetWebRequest(address);
        // The timeout is read as each request is created, so a change affects only later requests.
        request.Timeout = timeoutMilliseconds;
        return request;
    }
}
