/// <summary>
/// A playable cell. Its flags come from the level's cell bits; what it allows is decided by its
/// top layer (jelly, ice, popcorn, cannon lock...). A cannon's cell never holds a candy.
/// </summary>
public class FreeCell : BaseContainerCell {
    public bool IsSpawnPoint;
    public bool IsPortalIn;
    public bool IsPortalOut;
    public bool IsIngredientOut;
    public bool IsCannon;

    public FreeCell() {}

    public FreeCell(CellMetadata metadata) {
        IsSpawnPoint = metadata.IsSpawnPoint;
        IsPortalIn = metadata.IsPortalIn;
        IsPortalOut = metadata.IsPortalOut;
        IsIngredientOut = metadata.IsIngredientOut;
        IsCannon = metadata.IsCannon;
    }

    public override bool IsAvailableForCandy => !IsCannon && (GetChild == null || GetChild.IsAvailableForCandy);
    public override bool IsLockedForActions => IsCannon || GetChild != null && GetChild.IsLockedForActions;
    public override bool DestroyFromAroundMatches => GetChild != null && GetChild.DestroyFromAroundMatches;
    public override bool CandyIsDisabled => GetChild != null && GetChild.CandyIsDisabled;
    public override bool IsDestructable => GetChild != null && GetChild.IsDestructable;
}
