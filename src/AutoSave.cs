/// <summary>
/// Accumulates the deltas passed to OnUpdate and calls Escape.Game.SaveData once they reach the
/// period, then restarts from zero.
/// </summary>
public class AutoSave
{
	private float periodic;
    private float deltaTime;

	public AutoSave (float periodic)
	{
		this.periodic = periodic;
        this.deltaTime = 0;
    }

    public void OnUpdate(float delta)
    {
        this.deltaTime += delta;
        if (this.deltaTime >= this.periodic)
        {
            Escape.Game.SaveData();
            this.deltaTime = 0;
        }
    }
	
}
