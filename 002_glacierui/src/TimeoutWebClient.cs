/*
 * Extends WebClient so each request it creates gets the Timeout in milliseconds, ten minutes
 * unless set otherwise, applied in GetWebRequest.
 */
using System;
using System.Net;

public class TimeoutWebClient: WebClient
{
	private int m_timeout;
	public int Timeout
	{
		get{return m_timeout;}
		set{m_timeout=value;}
	}

	public TimeoutWebClient(): base()
	{
		m_timeout = 600000; //10 minutes
	}
	
	public TimeoutWebClient(int timeout): base()
	{
		m_timeout = timeout;
	}
	
	protected override WebRequest GetWebRequest(Uri address)
	{
		WebRequest w = base.GetWebRequest(address);
		w.Timeout = m_timeout;

		return w;
	}
}
