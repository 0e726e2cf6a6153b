// Stand-in for the ELAN local notifications plugin's ELANNotification: send() hands it to the
// ELANManager stand-in, which keeps it instead of asking the device to show it.
public class ELANNotification
{
	public int ID;
	public string fullClassName;
	public string title;
	public string message;
	/// <summary>Seconds from now.</summary>
	public int delay;
	/// <summary>Seconds between repeats; 0 for none.</summary>
	public int repetition;
	public bool useSound;
	public bool useVibration;

	public int send()
	{
		return ELANManager.SendNotification(this);
	}
}
