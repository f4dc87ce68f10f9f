/// <summary>
/// The mark shown on a ship that is aimed at.
/// </summary>
public interface ITargetView {
	void showTarget(bool show);
	void enable();
	void disable();
}
