/// <summary>
/// A part whose behaviour follows the race's difficulty level.
/// </summary>
public interface IDiffSwitchable {
	void setDifficultLevel(DifficultLevel level);
}
