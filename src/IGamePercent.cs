/// <summary>
/// An item counted in the career completion percent.
/// </summary>
public interface IGamePercent {
	bool IgnoreObject { get; }
	bool PercentAdd { get; }
	int Weight { get; }
	int MaxWeight { get; }
}
