// Stand-in for the on-screen log console plugin the VK demo screen starts: the stand-in's Debug
// already writes every line to the console, so Initialize only records that it was asked.
public static class LogConsole
{
	public static bool IsInitialized { get; private set; }

	public static void Initialize()
	{
		IsInitialized = true;
	}
}
