/*
 * Empty save-data type, returned by the module's SaveDataType.
 */
namespace Celeste.Mod.YuriHelper;

public class YuriHelperModuleSaveData : EverestModuleSaveData {
}
