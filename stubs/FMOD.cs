// Plain stand-in for FMOD Studio's event instance: a parameter change is printed, not played.
using System;

namespace FMOD.Studio;

public class EventInstance {
    /// <summary>
    /// Returns nothing, unlike FMOD's, which returns a RESULT.
    /// </summary>
    public void setParameterValue(string name, float value) {
        Console.WriteLine($"music parameter {name} = {value}");
    }
}
