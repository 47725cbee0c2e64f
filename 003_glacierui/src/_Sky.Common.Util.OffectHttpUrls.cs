/*
 * Provides one shared OffectHttpUrls whose filter lists are read from url.xml in the data
 * directory on the first access to Instance.
 */
using System.IO;
using System.Threading;

public class OffectHttpUrls : OffectHttpUrl
{
	public static OffectHttpUrls Instance
	{
		get
		{
			if (_instance == null)
			{
				object value;
				Monitor.Enter(value = INSTANCELOCKER);
				try
				{
					// Rechecked under the lock so that racing threads never create two instances.
					if (_instance == null)
					{
						_instance = new OffectHttpUrls();
					}
				}
				finally
				{
					Monitor.Exit(value);
				}
			}
			return _instance;
		}
	}

	private OffectHttpUrls()
		: base(Path.Combine(XmlSettingsBase.DataDirectory, "url.xml"))
	{
	}

	private static volatile OffectHttpUrls _instance = null;

	private static object INSTANCELOCKER = new object();
}
