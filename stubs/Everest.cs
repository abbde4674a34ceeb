// Plain stand-in for the Everest mod loader: modules with their settings, session and save data,
// the registry of custom events, and the logger.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Celeste.Mod.Entities;

namespace Celeste.Mod;

public class EverestModuleSettings {
}

public class EverestModuleSession {
}

public class EverestModuleSaveData {
}

public class EverestModuleMetadata {
    public string Name;
    public Version Version;
}

public enum LogLevel {
    Verbose,
    Info
}

public static class Logger {
    /// <summary>
    /// Ignores both arguments in this stub, while Everest sets the lowest level that the tag's
    /// messages must reach to be logged.
    /// </summary>
    public static void SetLogLevel(string tag, LogLevel minimumLevel) {
    }
}

public abstract class EverestModule {
    public abstract Type SettingsType { get; }
    public EverestModuleSettings _Settings { get; set; }
    public abstract Type SessionType { get; }
    public EverestModuleSession _Session { get; set; }
    public abstract Type SaveDataType { get; }
    public EverestModuleSaveData _SaveData { get; set; }

    public abstract void Load();

    public abstract void Unload();
}

public static class Everest {
    // Event ids of the registered modules' [CustomEvent] classes.
    public static readonly Dictionary<string, Type> Events = new();

    public static void Register(EverestModule module) {
        module._Settings = (EverestModuleSettings) Activator.CreateInstance(module.SettingsType);
        module._Session = (EverestModuleSession) Activator.CreateInstance(module.SessionType);
        module._SaveData = (EverestModuleSaveData) Activator.CreateInstance(module.SaveDataType);
        foreach (Type type in module.GetType().Assembly.GetTypes()) {
            foreach (string id in type.GetCustomAttribute<CustomEventAttribute>()?.IDs ?? []) {
                Events[id] = type;
            }
        }
        module.Load();
    }

    public static void Unregister(EverestModule module) {
        module.Unload();
        foreach (string id in Events.Keys.Where(id => Events[id].Assembly == module.GetType().Assembly).ToList()) {
            Events.Remove(id);
        }
    }
}
