/// <summary>
/// Names two camera modes, SmoothFollow and Fixed, as enum values 0 and 1.
/// </summary>
public enum CameraType {
    SmoothFollow,
    Fixed
}
