/// <summary>
/// Something a HUD button starts on press and stops on release.
/// </summary>
public interface IStartable {
	void start();
	void stop();
}
