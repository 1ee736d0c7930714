/// <summary>
/// A flight control switched by enabled: while enabled the vehicle flies as an Aircraft.
/// </summary>
public class FlylayControl : Aircraft {
    void OnEnable() {
        EnableAircraft();
    }

    void OnDisable() {
        DisableAirCraft();
    }
}
