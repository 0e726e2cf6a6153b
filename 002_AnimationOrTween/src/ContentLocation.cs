/// <summary>
/// Where XmlParserUtils reads a file from: the game's Resources or a path on the device.
/// </summary>
public enum ContentLocation
{
	Resources,
	External
}
