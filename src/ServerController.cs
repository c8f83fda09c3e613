/*
 * Pumps every queued server connection once per frame from a shared static list. It updates live
 * connections, hands each finished one its output and disposes it, then removes disposed ones from
 * the list. Start marks the server layer as initialised.
 */
using UnityEngine;
using System.Collections.Generic;


public class ServerController : MonoBehaviour 
{
	public const string ServerURL = "http://203.0.113.10:65065";
	
	public ServerController(){}
	
    public void TwitterClicked()
    {
    }

    public void GameCenterClicked()
    {
    }

    public void FacebookClicked()
    {
    }

    public static List<ServerConnection> scList = new List<ServerConnection>();

	private static bool serverInitialized = false;
	
	public static bool IsServerInitialized{
		get { return serverInitialized;}
	}
	
	// Use this for initialization
	void Start () 
	{
		serverInitialized = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		for (int i = 0; i < scList.Count; i++)
        {
			ServerConnection sc = scList[i];
			
			if (sc.IsDisposing){
				sc.Dispose();
			}
			
			if (!sc.IsDisposed){
				sc.Update();
				
	            if (sc.IsDone)
	            {
					if (sc.IsTimedOut){
						Logger.Log("Connection time out");
					}
	                sc.ReceiveOutput();
					sc.Dispose();
				}
			}
			
			if (sc.IsDisposed){
				scList.RemoveAt(i);
				// Stepping back after RemoveAt stops the next connection, which has shifted into
				// this slot, from being skipped.
				i--;
			}
        }
    }
}
