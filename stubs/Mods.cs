// Stand-in for the host game's mod interface: what the host hands a mod and calls on it.
using System;
using Mafi.Base.Mods;
using Mafi.Collections;
using Mafi.Core.Game;
using Mafi.Core.Prototypes;

namespace Mafi.Core.Mods
{
    public interface IMod : IDisposable
    {
        ModManifest Manifest { get; }

        ModJsonConfig JsonConfig { get; }

        Option<IConfig> ModConfig { get; }

        bool IsUiOnly { get; }

        void EarlyInit(DependencyResolver resolver);

        void Initialize(DependencyResolver resolver, bool gameWasLoaded);

        void RegisterPrototypes(ProtoRegistrator registrator);

        void RegisterDependencies(DependencyResolverBuilder depBuilder, ProtosDb protosDb, bool gameWasLoaded);

        void MigrateJsonConfig(VersionSlim fromVersion, Dict<string, object> json);
    }

    public interface IModData
    {
        void RegisterData(ProtoRegistrator registrator);
    }

    public sealed class ModManifest
    {
        public string RootDirectoryPath { get; }

        public ModManifest(string rootDirectoryPath)
        {
            RootDirectoryPath = rootDirectoryPath;
        }
    }
}

namespace Mafi.Base.Mods
{
    public sealed class ModJsonConfig
    {
        public ModJsonConfig(Mafi.Core.Mods.IMod mod)
        {
        }
    }
}

namespace Mafi.Core.Game
{
    public interface IConfig
    {
    }
}
