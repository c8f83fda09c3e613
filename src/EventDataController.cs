using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class EventDataController : MonoBehaviour 
{
	public static EventDataController eventDataController;

	public EventDataController(){}

	private static string saveFileName = string.Empty;

	void OnApplicationPause(bool pause){

		if(eventDataController == null)
		{
			Logger.Log("unity editor busted");
			return;
		}

		Logger.Log("Going " + (pause?"background": "foreground"));
		if(pause){
			saveEvents();
		}else{
			// Exit background
			sendSavedEvents();
			sendEvents();
		}
	}

	void OnApplicationQuit(){
		saveEvents();
	}
	
	static List<EventData> events;

	// Use this for initialization
	void Start () 
	{
		// Keeps one instance alive; any later copies destroy themselves.
		if (null != eventDataController){
			Destroy(gameObject);
			return;
		}

		DontDestroyOnLoad(this);
		saveFileName = Application.persistentDataPath + @"/tracking.txt";
		
		if(events == null)
		{
			events = new List<EventData>();	
		}

		if(eventDataController == null)
		{
			// The static reference is set by looking up the PermanentPrefab object.
			eventDataController = GameObject.Find("PermanentPrefab").GetComponent<EventDataController>();
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void addEvent(EventData eventData)
	{
		events.Add(eventData);			
		Logger.Log("event added: " + eventData.eventType);
	}
	
	public void sendEvents()
	{
		int i = 0;
		while(i < events.Count)
		{
			ServerConnection sc = new ServerConnection(0f);
			sc.SetType(ServerMessageType.Event, false);
			// Each event gets its own connection.
			EventData sent = events[i++];
			string sendString = sent.getWWWFormat();
			sc.Input.Write(sendString, InputStream.StringWriteType.Raw);
			sc.Send (output => RemoveEvents(sent, output));
		}
		
	}
	
	private static void RemoveEvents(EventData sent, OutputStream output){
		// A null output means the send failed; events stay queued for a later send.
		if (null == output) {
			Logger.Log("Send failed..");
			return; // The stream has failed
		}
		// A successful reply removes only the event it answers.
		events.Remove(sent);
	}
	
	
	private static void RemoveSavedEvents(OutputStream output){
		// A null output means the send failed; the saved events stay for a later send.
		if (null == output) {
			Logger.Log("Sending saved events failed..");
			return;
		}
		File.Delete(saveFileName);
	}
	
	/// <summary>
	/// Appends each queued event to the tracking file as its length and its bytes, then empties the
	/// queue.
	/// </summary>
	public void saveEvents()
	{
		InputStream stream = new InputStream();
		foreach (EventData e in events)
		{
			string eventString = e.getWWWFormat();
			stream.Write(eventString.Length);
			stream.Write(eventString, InputStream.StringWriteType.Raw);
		}
		using (FileStream file = new FileStream(saveFileName, FileMode.Append))
		{
			byte[] bytes = stream.GetByteArray();
			file.Write(bytes, 0, bytes.Length);
		}
		events.Clear();
	}
	
	public void sendSavedEvents()
	{
		if (!File.Exists(saveFileName)) return;
		OutputStream saved = new OutputStream(File.ReadAllBytes(saveFileName));
		while (!saved.EOS())
		{
			int length = saved.ReadInt();
			string sendString = string.Empty;
			for (int i = 0; i < length; i++) sendString += (char)saved.ReadByte();
			ServerConnection sc = new ServerConnection(0f);
			sc.SetType(ServerMessageType.Event, false);
			sc.Input.Write(sendString, InputStream.StringWriteType.Raw);
			sc.Send (RemoveSavedEvents);
		}
	}
}
