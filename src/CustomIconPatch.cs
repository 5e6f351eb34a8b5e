/*
 * Loads every PNG in the mod's Assets folder as a Unity texture and sprite, then hooks the game's
 * AssetsDb shared sprite and texture lookups with Harmony prefixes so that requests for those icon
 * paths return the loaded objects instead of reaching the original methods. Apply must run first,
 * because it fills the two static dictionaries that both prefixes read. The first sprite lookup
 * also copies the textures into the asset bundle loader's cache through reflection on its private
 * fields, and this is attempted only once per process. Each icon is stored under two keys, its
 * exact ID and a lower-cased copy, so lookups match regardless of case.
 */
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using HarmonyLib;
using Mafi;
using Mafi.Unity;
using UnityEngine;
using System;

namespace CustomCrusher
{
    public static class CustomIconPatch
    {
        /// <summary>
        /// Keyed by icon ID; each loaded file appears twice, under its exact and its lower-cased
        /// ID, and both keys point to the same sprite.
        /// </summary>
        private static readonly Dictionary<string, Sprite> s_sprites
            = new Dictionary<string, Sprite>();
        private static readonly Dictionary<string, Texture2D> s_textures
            = new Dictionary<string, Texture2D>();
        /// <summary>
        /// Set before the first injection attempt, so injection is tried at most once even if it
        /// fails or finds no textures.
        /// </summary>
        private static bool s_injected = false;
        /// <summary>
        /// Nothing ever sets this, so the sprite prefix never skips its lookup on its account.
        /// </summary>
        private static bool s_redirecting = false;
        /// <summary>
        /// Icon IDs are this prefix plus the PNG file name, so Crusher.png becomes
        /// CustomCrusher/Crusher.png, and a lookup must use that path to hit the dictionaries.
        /// </summary>
        public const string MOD_ICON_PREFIX = "CustomCrusher/";

        public static void Apply(
            HarmonyLib.Harmony harmony,
            string modRootPath)
        {
            string assetsPath = Path.Combine(modRootPath, "Assets");

            // Load PNGs into Texture2D dictionaries
            if (Directory.Exists(assetsPath))
            {
                // Only the top level of the folder is scanned; PNGs in subfolders are not loaded.
                var pngFiles = Directory.GetFiles(assetsPath, "*.png",
                    SearchOption.TopDirectoryOnly);

                foreach (string pngFilePath in pngFiles)
                {
                    // Each file has its own try, so one unreadable or corrupt PNG is logged and
                    // skipped without stopping the rest.
                    try
                    {
                        string fileName = Path.GetFileName(pngFilePath);
                        string iconId = MOD_ICON_PREFIX + fileName;
                        string iconIdLower = iconId.ToLowerInvariant();

                        var pngBytes = File.ReadAllBytes(pngFilePath);
                        // The 2x2 size is a placeholder; LoadImage replaces the size and pixels
                        // with those of the decoded PNG.
                        var texture = new Texture2D(2, 2);
                        ImageConversion.LoadImage(texture, pngBytes);
                        texture.Apply();

                        // The sprite covers the whole texture, with a centred pivot at 100 pixels
                        // per unit.
                        var sprite = Sprite.Create(
                            texture,
                            new Rect(0, 0, texture.width, texture.height),
                            new Vector2(0.5f, 0.5f),
                            100f);
                        // For Crusher.png the sprite is named Crusher_Icon.
                        sprite.name = fileName.Replace(".png", "") + "_Icon";

                        // Keeps both objects alive across scene loads, because the dictionaries
                        // hold them for the whole session.
                        UnityEngine.Object.DontDestroyOnLoad(texture);
                        UnityEngine.Object.DontDestroyOnLoad(sprite);

                        // Indexer assignment means a later file with the same ID, or with the same
                        // lower-cased ID, overwrites the earlier entry instead of throwing.
                        s_textures[iconId] = texture;
                        s_textures[iconIdLower] = texture;
                        s_sprites[iconId] = sprite;
                        s_sprites[iconIdLower] = sprite;

                        Log.Info("[CustomCrusher] Loaded custom icon: " + iconId);
                    }
                    catch (Exception ex)
                    {
                        Log.Warning(
                            "[CustomCrusher] Failed to load icon " + pngFilePath + ": " + ex.Message);
                    }
                }
            }
            else
            {
                Log.Warning(
                    "[CustomCrusher] Assets folder not found at " + assetsPath);
            }

            // Patch AssetsDb.GetSharedSprite and GetSharedTexture
            var getSprite = typeof(AssetsDb).GetMethod(
                "GetSharedSprite",
                BindingFlags.Public | BindingFlags.Instance);
            // If the method is not found, no patch is applied and nothing is logged, so lookups go
            // straight to the game.
            if (getSprite != null)
            {
                harmony.Patch(
                    getSprite,
                    prefix: new HarmonyMethod(
                        typeof(CustomIconPatch),
                        nameof(GetSharedSpritePrefix)));
                Log.Info("[CustomCrusher] Patched AssetsDb.GetSharedSprite");
            }

            var getTexture = typeof(AssetsDb).GetMethod(
                "GetSharedTexture",
                BindingFlags.Public | BindingFlags.Instance);
            if (getTexture != null)
            {
                harmony.Patch(
                    getTexture,
                    prefix: new HarmonyMethod(
                        typeof(CustomIconPatch),
                        nameof(GetSharedTexturePrefix)));
                Log.Info("[CustomCrusher] Patched AssetsDb.GetSharedTexture");
            }
        }

        /// <summary>
        /// Harmony prefix: returning false skips the original GetSharedSprite and hands back
        /// __result, while returning true lets the original run. Harmony binds the parameters by
        /// name, so their names must match those of the patched method.
        /// </summary>
        private static bool GetSharedSpritePrefix(
            AssetsDb __instance,
            string spriteAssetPath,
            ref Sprite __result)
        {
            if (s_redirecting) return true;

            // Lazily inject textures into the AssetsDb's AssetBundleLoader
            // on the first sprite lookup
            if (!s_injected && __instance != null)
            {
                // The flag is set before the call, so an exception or an empty texture set does
                // not cause retries on later lookups. Injection waits for this call because it
                // needs a live AssetsDb instance.
                s_injected = true;
                InjectIntoBundleLoader(__instance);
            }

            // Exact match first, then the lower-cased path: a request for
            // customcrusher/CRUSHER.PNG misses here but hits the key customcrusher/crusher.png
            // below.
            if (s_sprites.TryGetValue(spriteAssetPath, out var sprite)
                && sprite != null)
            {
                __result = sprite;
                return false;
            }

            string pathLower = spriteAssetPath.ToLowerInvariant();
            if (s_sprites.TryGetValue(pathLower, out var spriteLower)
                && spriteLower != null)
            {
                __result = spriteLower;
                return false;
            }

            // The path is not a loaded mod icon, so the game's own lookup handles it.
            return true;
        }

        /// <summary>
        /// Uses the same two-step lookup as the sprite prefix, but never triggers injection.
        /// </summary>
        private static bool GetSharedTexturePrefix(
            string textureAssetPath,
            ref Texture2D __result)
        {
            if (s_textures.TryGetValue(textureAssetPath, out var tex)
                && tex != null)
            {
                __result = tex;
                return false;
            }

            string pathLower = textureAssetPath.ToLowerInvariant();
            if (s_textures.TryGetValue(pathLower, out var texLower)
                && texLower != null)
            {
                __result = texLower;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Injects textures into the AssetBundleLoader's internal
        /// loaded-assets dictionary.
        /// </summary>
        private static void InjectIntoBundleLoader(AssetsDb assetsDb)
        {
            // With nothing loaded there is nothing to copy, and because s_injected is already set,
            // this early exit lasts for the rest of the session.
            if (s_textures.Count == 0) return;

            try
            {
                // Field is m_assetBundleLoader
                var loaderField = typeof(AssetsDb).GetField(
                    "m_assetBundleLoader",
                    BindingFlags.Instance | BindingFlags.NonPublic);
                // Falls back to the first non-public instance field typed as AssetBundleLoader
                // when the named field is absent.
                if (loaderField == null)
                {
                    foreach (var f in typeof(AssetsDb).GetFields(
                        BindingFlags.Instance | BindingFlags.NonPublic))
                    {
                        if (f.FieldType == typeof(AssetBundleLoader))
                        {
                            loaderField = f;
                            break;
                        }
                    }
                }

                // Each reflection step that finds nothing returns quietly, without logging.
                if (loaderField == null)
                {
                    return;
                }

                var loader = loaderField.GetValue(assetsDb);
                if (loader == null) return;

                var loadedAssetsField = typeof(AssetBundleLoader).GetField(
                    "m_loadedAssets",
                    BindingFlags.Instance | BindingFlags.NonPublic);
                if (loadedAssetsField == null) return;

                var loadedAssets = loadedAssetsField.GetValue(loader);
                if (loadedAssets == null) return;

                // set_Item is the indexer setter, found on the runtime type of the cache. That
                // type must accept a string key and a Texture2D value; otherwise Invoke throws and
                // the catch below ends the injection.
                var setItemMethod = loadedAssets.GetType().GetMethod(
                    "set_Item",
                    BindingFlags.Public | BindingFlags.Instance);
                if (setItemMethod == null) return;

                // Inject textures whose keys end with .png
                foreach (var kvp in s_textures)
                {
                    string key = kvp.Key;
                    if (!key.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    // Both the exact and the lower-cased key pass the suffix check, so the cache
                    // receives both keys of each icon.
                    setItemMethod.Invoke(
                        loadedAssets,
                        new object[] { key, kvp.Value });
                }

                Log.Info(
                    "[CustomCrusher] Injected " + s_textures.Count +
                    " custom textures into AssetBundleLoader");
            }
            catch (Exception ex)
            {
                Log.Warning(
                    "[CustomCrusher] Failed to inject textures: " +
                    ex.Message);
            }
        }
    }
}
