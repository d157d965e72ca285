/*
 * Repeatedly checks whether a URL can be opened and sets reachabilityFailed after each try. Update
 * loops forever, so it needs its own thread; the volatile fields let other threads read the result
 * and change settings.
 */
using System.Threading;
using System.Net;

namespace BravoVel
{
public class Reachability
{
	public volatile string hostName = "http://www.google.com";
	public volatile int pollIntervalInMilliseconds = 5000;
	public volatile bool reachabilityFailed = true;

	public void Update()
	{
		while(true)
		{
			TestConnection();
			Thread.Sleep(pollIntervalInMilliseconds);
		}
	}

	void TestConnection()
	{
		WebClient client = null;
		System.IO.Stream stream = null;
		try 
		{
			client = new WebClient();
			stream = client.OpenRead(hostName);
			reachabilityFailed = false;
		}
		catch 
		{
			reachabilityFailed = true;
		}
		finally
		{
			if(client != null) client.Dispose();
			if(stream != null) stream.Dispose();
		}
	}
}
}
