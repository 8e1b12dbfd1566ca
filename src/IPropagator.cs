/// <summary>
/// Something that puts a value into an InfluenceMap at its grid cell; a negative value blocks the cell.
/// </summary>
public interface IPropagator {
	float Value { get; }
	Vector2I GridPosition { get; }
}
