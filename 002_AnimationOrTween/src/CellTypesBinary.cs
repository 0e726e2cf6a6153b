/// <summary>
/// CellMetadata uses these values as bit positions. CANNON = 17 tests bit 17, the value 131072.
/// </summary>
public class CellTypesBinary {
	public const int NONE = -1;
	public const int EMPTY = 0;				//пусто
	public const int NORMAL = 1;			//обычная ячейка
	public const int JELLY1 = 2;			//желе 1 яруса
	public const int JELLY2 = 3;			//желе 2 яруса
	public const int ENTRY = 4;				//точка входа
	public const int CREAM = 5;				//сливки 1 яруса
	public const int CREAM2 = 6;			//сливки 2 яруса
	public const int LOCK = 7;				//закрытая ячейка
	public const int FUDGE = 8;
	public const int INGREDIENT_OUT = 9;	//точка выхода для ингредиентов
	public const int TELEPORT = 10;
	public const int TELEPORT_IN = 11;		//точка входа в портал
	public const int TELEPORT_OUT = 12;		//точка выхода из портала
	public const int POPCORN = 13;
	public const int POPCORN_FACTORY = 14;
	public const int GUM = 15;
	public const int PAINT = 16;
	public const int CANNON = 17;
	public const int CANNON_LOCK_1 = 18;
	public const int CANNON_LOCK_2 = 19;
	public const int CANNON_LOCK_3 = 20;
}
