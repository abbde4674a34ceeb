// Plain stand-in for Everest's CustomEvent attribute, which names the event ids that a class starts.
using System;

namespace Celeste.Mod.Entities;

[AttributeUsage(AttributeTargets.Class)]
public class CustomEventAttribute : Attribute {
    public readonly string[] IDs;

    public CustomEventAttribute(params string[] ids) {
        IDs = ids;
    }
}
