/*
 * Empty settings type, exposed through the module's SettingsType and Settings.
 */
namespace Celeste.Mod.YuriHelper;

public class YuriHelperModuleSettings : EverestModuleSettings {
}
