/*
 * Holds one tracking event: a type, a payload string and a Unix timestamp in seconds. It packs
 * them into a string for sending as one type byte, the payload unchanged, then the timestamp as
 * eight little-endian bytes, each byte read back as one Latin-1 character.
 */
using System;

public class EventData
{
	
	public enum EventDataType
	{
		MatchResult = 0,
		Other = 1
	}
	
	public EventData()
	{
		updateTimestamp();
		eventData = string.Empty;
	}
	
	public EventData(EventDataType type, string data = "")
	{
		updateTimestamp();
		eventType = type;
		eventData = data;
	}
	
	public EventDataType eventType;
	public string eventData;
	public long timestamp;
	
	public static long ToUnixTime(DateTime date) 
    {
        DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // Convert.ToInt64 rounds the fractional seconds to the nearest whole second.
        return Convert.ToInt64((date.ToUniversalTime() - epoch).TotalSeconds);
    }
	

	public void updateTimestamp()
	{
		timestamp =  ToUnixTime(DateTime.UtcNow);
	}
	
	public string getWWWFormat()
	{
		InputStream eventInput = new InputStream();
		InputStream timestampInput = new InputStream();
		
		eventInput.Write((byte)eventType);
	
		timestampInput.Write(timestamp);
		
		return eventInput.GetString() + eventData + timestampInput.GetString();
	}
}
