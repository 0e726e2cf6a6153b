/// <summary>
/// Command carrying a single float time delta and no other state.
/// </summary>
public class ChangeTimeCommand : ICommand {
    public float DeltaTime;

    public ChangeTimeCommand(float deltaTime) {
        DeltaTime = deltaTime;
    }
}
