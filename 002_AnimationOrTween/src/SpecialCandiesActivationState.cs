using System.Linq;

/// <summary>
/// Fires the activated special candies through their matchers, round after round, while they
/// set off others; then the board refills.
/// </summary>
public class SpecialCandiesActivationState : BaseCandyFieldState {
    public SpecialCandiesActivationState(ICandyField field, ILevelProvider levelProvider) : base(field, levelProvider) {}

    public override ICandyFieldState ProcessState() {
        while (_field.ActivatedSpecialCandies.Count > 0) {
            var indexes = _field.ActivatedSpecialCandies.ToList();
            _field.ActivatedSpecialCandies.Clear();
            CommandsQueue.Instance.Push(new ActivateSpecialCandiesCommand(indexes));
            foreach (var index in indexes) {
                var candy = _field.Candies.GetItem(index);
                var matcher = Field.GetMatcher(candy);
                var info = matcher != null ? matcher.OnCandyMatched(candy, index, _field) : null;
                if (info != null)
                    ApplyMatchInfo(info, true);
            }
        }
        SpawnQueuedCandies(false);
        return new FillingCandiesState(_field, _levelProvider);
    }
}
