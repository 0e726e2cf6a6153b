/// <summary>
/// Reads one tile-map integer as bit flags, with each property testing a single bit index; the
/// cannon properties take their indices from CellTypesBinary.
/// </summary>
public struct CellMetadata {
	int _binaryData;
	
	public CellMetadata(int binaryData) {
		_binaryData = binaryData;
	}
	
	bool BitIsOne(int bitNumber) {
		return ((_binaryData >> bitNumber) & 1) == 1;
	}
	
	/// <summary>
	/// Any nonzero value counts as an existing cell, even if no named flag bit is set.
	/// </summary>
	public bool IsCellExists { get { return _binaryData != 0; } }
	public bool IsSpawnPoint {  get { return BitIsOne(4); } }
	public bool IsJelly { get { return BitIsOne(2); } }
	public bool IsJellyStar {  get { return BitIsOne(3); } }
	public bool IsIngredientOut { get { return BitIsOne(9); } }
	public bool IsCellLocker { get { return BitIsOne(7); } }
	public bool IsIce { get { return BitIsOne(5); } }
	public bool IsDoubleIce { get { return BitIsOne(6); } }
	public bool IsGum { get { return BitIsOne(15); } }
	public bool IsPopcorn { get { return BitIsOne(13); } }
	public bool IsPopcornPecs { get { return BitIsOne(14); } }
	public bool IsPortalIn { get { return BitIsOne(11); } }
	public bool IsPortalOut { get { return BitIsOne(12); } }
	public bool IsCrystal { get { return BitIsOne(16); } }
	
	public bool IsCannon {
		get {
			return BitIsOne(CellTypesBinary.CANNON) || BitIsOne(CellTypesBinary.CANNON_LOCK_1) || BitIsOne(CellTypesBinary.CANNON_LOCK_2) || BitIsOne(CellTypesBinary.CANNON_LOCK_3);
		}
	}
	
	/// <summary>
	/// Checks from the highest lock bit down, so a value with bits 18 and 20 both set reports 3. It
	/// returns -1 when no cannon bit is set at all.
	/// </summary>
	public int CannonLockStage {
		get {
			if (BitIsOne(CellTypesBinary.CANNON_LOCK_3)) {
				return 3;
			}
			if (BitIsOne(CellTypesBinary.CANNON_LOCK_2)) {
				return 2;
			}
			if (BitIsOne(CellTypesBinary.CANNON_LOCK_1)) {
				return 1;
			}
			if (BitIsOne(CellTypesBinary.CANNON)) {
				return 0;
			}
			return -1;
		}
	}
}
