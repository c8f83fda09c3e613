/// <summary>
/// Writes the player's login identity into a request stream. The first signed-in provider wins, in
/// the order Game Center, Facebook, Kongregate, and the device ID is the fallback, so a type is
/// always chosen. The output is one type byte, one byte for the ID's length, then the ID's
/// characters as raw bytes, after trimming the ID to 256 characters.
/// </summary>
public class Account 
{
    public enum AuthType
    {
        None = 0,
        Device = 1,
        Facebook = 2,
        Kongregate = 3,
        GameCenter = 4,
    }


    private const int AuthIdMaxLength = 256;

    public static AuthType UsedAuthentication = AuthType.None;

	public static void WriteAuthenticationBytes(InputStream input)
	{
		AuthType type = AuthType.None;
		string id = "";
		
		if (GameCenterManager.IsAuthenticated)
		{
			type = AuthType.GameCenter;
			id = GameCenterManager.Id;
		}
		else if(FacebookManager.IsAuthenticated)
		{
			type = AuthType.Facebook;
			id = FacebookManager.FacebookId;
		}
		else if(KongregateManager.IsAuthenticated)
		{
			type = AuthType.Kongregate;
			id = KongregateManager.Id;
		}
		else
		{
			type = AuthType.Device;
			id = DeviceInfo.DeviceID;
		}
		
		// Trim ID
		if (id.Length > AuthIdMaxLength) {
			id = id.Substring(0, AuthIdMaxLength);
		}

        input.Write((byte)type);
        input.Write((byte)id.Length); // ID Length
        input.Write(id, InputStream.StringWriteType.Raw); // Id
        Logger.Log("AuthType: " + type + "\nAuthId length: " + id.Length);
    }
}
