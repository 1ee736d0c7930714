// Stand-in for the ad service: it shows no ad and says so in the log.
using UnityEngine;

public static class adcontrol {
    public static void showlevelad() {
        Debug.Log("ad service stand-in: no level ad shown");
    }
}
