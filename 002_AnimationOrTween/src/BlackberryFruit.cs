/// <summary>
/// Fruit type that keeps the fruit base's non-destroyable, non-matchable behavior unchanged.
/// </summary>
public class BlackberryFruit : BaseFruit { 
    public BlackberryFruit() {}
}
