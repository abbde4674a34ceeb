/*
 * Empty per-session data type, returned by the module's SessionType.
 */
namespace Celeste.Mod.YuriHelper;

public class YuriHelperModuleSession : EverestModuleSession {
}
