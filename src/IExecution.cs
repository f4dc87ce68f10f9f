/// <summary>
/// What a popup runs on its answer: confirm on yes, deny on no.
/// </summary>
public interface IExecution {
	void confirm();
	void deny();
}
