/// <summary>
/// Plane flight that the wings switch on and off: FlylayControl's flight, while the aircraft is on.
/// </summary>
public class Aircraft : FlylayControl {
    bool flying;

    public void EnableAircraft() {
        flying = true;
    }

    public void DisableAirCraft() {
        flying = false;
    }

    protected override bool Flying() {
        return flying;
    }
}
