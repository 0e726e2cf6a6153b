/// <summary>
/// How a candy's glow shows: steady (a pressed candy) or blinking (an activated one).
/// </summary>
public enum GlowMode
{
	Show,
	ShowAndBlink
}
