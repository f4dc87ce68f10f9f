/// <summary>
/// The race camera: one view, or two side-by-side eye views for 3D.
/// </summary>
public enum CameraMode {
	Default,
	SBS3D_VP
}
