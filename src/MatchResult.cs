/*
 * Packs one finished match into a tracking event and queues it with the shared event controller.
 * The payload is 13 bytes: two character bytes, one bool byte, two 4-byte scores, then the AI
 * level and the map as single bytes.
 */
using UnityEngine;

public class MatchResult
{
	public MatchResult () 
	{
	}
	
	public static void TrackMatchResult(int[] characters, bool[] againstAI, int[] result, int aiLevel, int map)
	{
		bool isAIMatch = againstAI[0] || againstAI[1];
		Logger.Log("AI match = " + isAIMatch);
		EventData data = new EventData();
		data.eventType = EventData.EventDataType.MatchResult;

		InputStream stream = new InputStream();
		// When the second slot is AI, the slots keep their order; otherwise both the characters
		// here and the scores below are swapped, so the same side comes first in each pair.
		if(againstAI[1])
		{
			// P1 is local player
			stream.Write((byte)characters[0]);
			stream.Write((byte)characters[1]);
		}else
		{
			// P1 is local player, flip the position
			stream.Write((byte)characters[1]);
			stream.Write((byte)characters[0]);
		}
		
		stream.Write(isAIMatch);
		
		if(againstAI[1])
		{
			stream.Write(result[0]);
			stream.Write(result[1]);
		}else
		{
			// P1 is local player, flip the position
			stream.Write(result[1]);
			stream.Write(result[0]);
		}
		
		stream.Write((byte)aiLevel);
		stream.Write((byte)map);
		data.eventData = stream.GetString();
		Logger.Log ("c1 = " + characters[0] + " c2 = " + characters[1] + " ai = " + isAIMatch + "result: " + result[0] + "-" + result[1] + "in map " + map);	
		EventDataController.eventDataController.addEvent(data);
	}
}
