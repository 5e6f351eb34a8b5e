using Mafi;
using Mafi.Base.Mods;
using Mafi.Collections;
using Mafi.Core.Game;
using Mafi.Core.Mods;
using Mafi.Core.Prototypes;
using HarmonyLib;

namespace CustomCrusher;

/// <summary>
/// Mod that adds a larger crusher machine supporting 12 recipes.
/// </summary>
public sealed class CustomCrusherMod : IMod
{
    public ModManifest Manifest { get; }
    public ModJsonConfig JsonConfig { get; }

    public Option<IConfig> ModConfig => Option<IConfig>.None;

    public bool IsUiOnly => false;

    private Harmony? m_harmony;

    /// <summary>
    /// The manifest is kept so Initialize can read the mod's root directory for icon and
    /// translation files.
    /// </summary>
    public CustomCrusherMod(ModManifest manifest)
    {
        Manifest = manifest;
        JsonConfig = new ModJsonConfig(this);
    }

    void IMod.EarlyInit(DependencyResolver resolver)
    {
        // Harmony must exist before Initialize runs, because Initialize passes it to the icon
        // patch with the null-forgiving operator.
        m_harmony = new Harmony("CustomCrusher");
        m_harmony.PatchAll();
    }

    void IMod.Initialize(DependencyResolver resolver, bool gameWasLoaded)
    {
        // Translation is initialized here, ahead of RegisterPrototypes, where the machine name and
        // description are looked up through ModTranslation.
        string modDirectory = this.Manifest.RootDirectoryPath;
        CustomIconPatch.Apply(m_harmony!, modDirectory);
        ModTranslation.Initialize(modDirectory);
    }

    void IMod.RegisterPrototypes(ProtoRegistrator registrator)
    {
        CustomCrusherData customCrusherData = new CustomCrusherData();
        customCrusherData.RegisterData(registrator);
    }

    void IMod.RegisterDependencies(DependencyResolverBuilder depBuilder, ProtosDb protosDb, bool gameWasLoaded)
    {
    }

    void IMod.MigrateJsonConfig(VersionSlim fromVersion, Dict<string, object> json)
    {
    }

    public void Dispose()
    {
    }
}
