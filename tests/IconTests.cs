/*
 * Checks what the host's asset database returns once the mod has been initialized on TestMod's
 * folder, whose icon is only a PNG header for a 3 by 5 image. The icon's texture and sprite come
 * back at the mod's path and at a lowercased copy of it, and other paths give null. Reflection on
 * AssetsDb's private loader shows that the texture enters the loader's dictionary only on the
 * first sprite lookup.
 */
using System.Collections.Generic;
using System.Reflection;
using Mafi;
using Mafi.Core.Mods;
using Mafi.Core.Prototypes;
using Mafi.Unity;
using UnityEngine;
using Xunit;

namespace CustomCrusher.Tests;

public class IconTests
{
    [Fact]
    public void ThePatchedAssetsDbServesTheModsIconsAndInjectsTheTexturesOnTheFirstSpriteLookup()
    {
        var protosDb = new ProtosDb();
        IMod mod = new CustomCrusherMod(new ModManifest(TestMod.Directory));
        mod.RegisterPrototypes(new ProtoRegistrator(protosDb));
        var builder = new DependencyResolverBuilder();
        mod.RegisterDependencies(builder, protosDb, false);
        DependencyResolver resolver = builder.BuildResolver();
        mod.EarlyInit(resolver);
        mod.Initialize(resolver, false);

        var assetsDb = new AssetsDb();
        // If either field is renamed, GetField returns null, and the null-forgiving operators let
        // this fail with a NullReferenceException.
        object loader = typeof(AssetsDb).GetField("m_assetBundleLoader", BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(assetsDb)!;
        var loadedAssets = (Dictionary<string, Object>)typeof(AssetBundleLoader)
            .GetField("m_loadedAssets", BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(loader)!;

        Texture2D texture = assetsDb.GetSharedTexture("CustomCrusher/CustomCrusher.png")!;
        Assert.Equal((3, 5), (texture.width, texture.height));
        // The texture lookup alone leaves the loader's dictionary empty.
        Assert.Empty(loadedAssets);

        Sprite sprite = assetsDb.GetSharedSprite("CustomCrusher/CustomCrusher.png")!;
        Assert.Equal(("CustomCrusher_Icon", 3f, 5f), (sprite.name, sprite.rect.width, sprite.rect.height));
        Assert.Same(texture, loadedAssets["CustomCrusher/CustomCrusher.png"]);

        // A differently cased path gives back the same instances, so the lookup ignores case.
        Assert.Same(sprite, assetsDb.GetSharedSprite("customcrusher/customcrusher.png"));
        Assert.Same(texture, assetsDb.GetSharedTexture("customcrusher/customcrusher.png"));
        Assert.Null(assetsDb.GetSharedSprite("CustomCrusher/Other.png"));
        Assert.Null(assetsDb.GetSharedTexture("CustomCrusher/Other.png"));
    }
}
