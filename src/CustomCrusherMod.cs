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
    /// The manifest is kept so RegisterPrototypes and Initialize can read the mod's root directory
    /// for translation and icon files.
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
        // Translation is initialized at the start of RegisterPrototypes, which the host calls
        // before this, because the machine name and description are looked up there.
        string modDirectory = this.Manifest.RootDirectoryPath;
        CustomIconPatch.Apply(m_harmony!, modDirectory);
    }

    void IMod.RegisterPrototypes(ProtoRegistrator registrator)
    {
        ModTranslation.Initialize(this.Manifest.RootDirectoryPath);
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
