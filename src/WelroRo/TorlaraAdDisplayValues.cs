/// <summary>
/// Snapshot of an ad display's index, duration and mode, taken by TorlaraMonitor when the display
/// is destroyed so LevelStats can read the values later. ToString gives a tab-separated line.
/// </summary>
public class TorlaraAdDisplayValues
{
	public int id;
	public float displayDuration;
	public WelroRo.Display.TorlaraAdDisplayMode mode;

	public static TorlaraAdDisplayValues FromTorlaraAdDisplay(WelroRo.Display.TorlaraAdDisplay display)
	{
		return new TorlaraAdDisplayValues 
		{
			id = display.Index,
			displayDuration = display.DisplayDuration,
			mode = display.DisplayMode
		};
	}

	public override string ToString ()
	{
		return "ID : " + id.ToString () + "\tDisplay duration : " + displayDuration.ToString () + "\tDisplay mode : " + mode.ToString ();
	}
}
