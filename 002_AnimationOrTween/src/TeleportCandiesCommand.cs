/*
 * Command listing from-to index pairs for teleporting candies, kept in insertion order.
 */
using System.Collections.Generic;

public class TeleportCandiesCommand : ICommand {
	private List<KeyValuePair<Index2D, Index2D>> _teleportRecords;
	
	public TeleportCandiesCommand(List<KeyValuePair<Index2D, Index2D>> teleportRecords) {
		// Stores the caller's list by reference, so Append also adds to that list.
		_teleportRecords = teleportRecords;
	}

	public TeleportCandiesCommand() {
		_teleportRecords = new List<KeyValuePair<Index2D, Index2D>>();
	}

	public TeleportCandiesCommand(Index2D from, Index2D to) {
		_teleportRecords = new List<KeyValuePair<Index2D, Index2D>>();
		// Convenience constructor for a single pair: it creates a new list that holds only this
		// one record.
		Append(from, to);
	}

	public void Append(Index2D from, Index2D to) {
		_teleportRecords.Add(new KeyValuePair<Index2D, Index2D>(from, to));
	}

	public List<KeyValuePair<Index2D, Index2D>> TeleportRecords {
		get { return _teleportRecords; }
	}
}
