/// <summary>
/// The pause menu, as its confirm popup sees it.
/// </summary>
public interface IQuickMenu {
	void backToMenu();
}
