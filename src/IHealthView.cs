/// <summary>
/// A view of a ship's health.
/// </summary>
public interface IHealthView {
}
