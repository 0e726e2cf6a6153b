/// <summary>
/// Task contract: start, per-update step, finish call and a completion flag.
/// </summary>
public interface ITask
{
	void Start ();
	void Finished ();
	void Update();
    bool IsDone { get;}
}
