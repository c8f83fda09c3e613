/// <summary>
/// Supplies a device identifier made exactly 40 characters long, and logs basic hardware details.
/// </summary>
public class DeviceInfo 
{
	
	public enum DeviceInfoType 
	{
		UDID = 0,
		Model = 1,
		OSVersion = 2,
	}

	private const int UDID_Length = 40;

	public static string DeviceID
    {
        get
        {
			string udid = UnityEngine.SystemInfo.deviceUniqueIdentifier;
            // Cut Extra Data
			if (udid.Length > UDID_Length) {
				Logger.Log("Invalid UDID: Too long.");
				udid = udid.Substring(0, UDID_Length);
			}
			else if (udid.Length < UDID_Length) {
				Logger.Log("Invalid UDID: Too short.");
				udid += new string('0', UDID_Length - udid.Length);
			}
            return udid;
        }
    }

	public static void LogInfo()
	{
		Logger.Log (	"deviceModel:" + UnityEngine.SystemInfo.deviceModel + 
						"\noperatingSystem:" + UnityEngine.SystemInfo.operatingSystem + 
						"\ndeviceName:" + UnityEngine.SystemInfo.deviceName + 
						"\ndeviceType:" + UnityEngine.SystemInfo.deviceType);
	}
		
}
