/// <summary>
/// Integer grid cell (x, y); dist is the length of a step to it when used as a neighbour offset.
/// </summary>
public struct Vector2I {
	public int x;
	public int y;
	public float dist;

	public Vector2I(int x, int y, float dist)
	{
		this.x = x;
		this.y = y;
		this.dist = dist;
	}
}
