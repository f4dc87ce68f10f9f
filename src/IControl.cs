/// <summary>
/// A control scheme the ship's movement reads each frame.
/// </summary>
public interface IControl {
	float turning();
	bool breaking();
	bool accelerating();
	void activate(bool active);
	float Sensitivity { get; set; }
}
