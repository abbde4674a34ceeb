using System;

namespace Celeste.Mod.YuriHelper;

public class YuriHelperModule : EverestModule {
    public static YuriHelperModule Instance { get; private set; }

    public override Type SettingsType => typeof(YuriHelperModuleSettings);
    public static YuriHelperModuleSettings Settings => (YuriHelperModuleSettings) Instance._Settings;

    public override Type SessionType => typeof(YuriHelperModuleSession);
    public static YuriHelperModuleSession Session => (YuriHelperModuleSession) Instance._Session;

    public override Type SaveDataType => typeof(YuriHelperModuleSaveData);
    public static YuriHelperModuleSaveData SaveData => (YuriHelperModuleSaveData) Instance._SaveData;

    public YuriHelperModule() {
        Instance = this;
#if DEBUG
        // debug builds use verbose logging
        Logger.SetLogLevel(nameof(YuriHelperModule), LogLevel.Verbose);
#else
        // release builds use info logging to reduce spam in log files
        Logger.SetLogLevel(nameof(YuriHelperModule), LogLevel.Info);
#endif
    }

    public override void Load() {
        EverestModuleMetadata luaDependency = new EverestModuleMetadata {
            Name = "LuaCutscenes",
            Version = new Version(1, 1888, 0)
        };
    }

    public override void Unload() {
    }
}
