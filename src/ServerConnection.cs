using System;
using UnityEngine;

public class ServerConnection {
	//Networking
	WWW www;
	InputStream input;
	bool typeSet = false;
	
	float timeOut;
	float timeOutTimer;
	
	bool disposed = false;
	bool willDispose = false;
	
	public event Action<OutputStream> outputReceived;
	
	/// <summary>
	/// A timeout of 0 or less disables IsTimedOut; without an initialized server, input stays null.
	/// </summary>
	public ServerConnection (float timeOutTime = 0f) {
		this.timeOut = timeOutTime;
		
		if (!ServerController.IsServerInitialized)  {
			Logger.LogError ("Server is not initialized.");
			return;
		}
		
		input = new InputStream ();
	}
	
	public WWW GetWWW { get { return www; }	}
	
	public InputStream Input { 
		get {
			if (!typeSet) {
				Logger.LogError ("Set type first with ServerConnection.SetType()!");
				return null;
			}
			
			return input; 
		} 
	}
	
	public bool IsDone {
		get { return IsTimedOut || (www != null && www.isDone); }
	}
	
	public bool IsTimedOut {
		get { return timeOut > 0f && timeOutTimer >= timeOut; }
	}
	
	public bool IsDisposed {
		get { return disposed; }
	}
	
	public bool IsDisposing {
		get { return willDispose; }
	}
	
	public void WillDispose () {
		if (!disposed && !willDispose)
			willDispose = true;
	}
	
	//Handle with care.
	public void Dispose () {
		if (www != null && !disposed) {
			disposed = true;
			www.Dispose ();
		}		
	}
	
	public bool SetType (ServerMessageType type, bool skipInvalidAccount = false) {
		
		input.Write ((byte)type);
		input.Write (DeviceInfo.DeviceID, InputStream.StringWriteType.Raw);
		typeSet = true;		
		return true;
	}
	
	byte[] logSend () {
		byte[] sendData = input.GetByteArray ();
		if (Logger.isLogging) {
			string s = "Sent bytes (" + sendData.Length + "):";
			for (int i = 0; i < Mathf.Min (sendData.Length, 100); i++) {
				s += string.Empty + sendData [i] + ",";
			}
			if (sendData.Length > 100)
				s += "...";
			
			Logger.Log (s);
		}
		return sendData;
	}
	
	public void Send (Action<OutputStream> output = null) {
		byte[] sendData = logSend ();
		www = new WWW (Core.ServerURL, sendData);
	
		//Adds to queue if output is given.
		if (output != null) {
			// Callbacks accumulate with +=, so reusing an instance calls the earlier callbacks
			// too.
			outputReceived += output;
			timeOutTimer = 0f;
			ServerController.scList.Add (this);
		}
	}
	
	public OutputStream SendBlocking () {
		Send ();
		while (!www.isDone) System.Threading.Thread.Sleep (1);
		return GetOutput ();
	}
	
	public void Update () {
		// The timer stops once the request is done, so IsTimedOut stays fixed after that.
		if (IsDone || timeOut <= 0) return;
		timeOutTimer += Time.deltaTime;
	}
		
	public OutputStream GetOutput () {
		// Returns null when disposed, failed or not finished, as after a timeout; ReceiveOutput
		// passes that null on to the callbacks.
		if (!IsDisposed && www.error == null && www.isDone)
			return new OutputStream (www.bytes);
		return null;
	}
		
	public void ReceiveOutput () {
		outputReceived (GetOutput ());
	}
}
