// Stand-in for UnityEngine and for the host game's asset database. There is no engine, no scene
// and no asset bundle here: textures only learn their size from the PNG header.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; } = "";

        /// <summary>
        /// Does nothing: there are no scenes to survive.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public sealed class Texture2D : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public void Apply()
        {
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; }
        public Rect rect { get; }

        private Sprite(Texture2D texture, Rect rect)
        {
            this.texture = texture;
            this.rect = rect;
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite(texture, rect);
    }

    public readonly struct Rect
    {
        public readonly float width;
        public readonly float height;

        public Rect(float x, float y, float width, float height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public readonly struct Vector2
    {
        public Vector2(float x, float y)
        {
        }
    }

    public static class ImageConversion
    {
        private static readonly byte[] s_pngSignature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };

        /// <summary>
        /// Sizes the texture from the PNG's IHDR chunk; returns false for bytes that are not a PNG.
        /// </summary>
        public static bool LoadImage(Texture2D texture, byte[] data)
        {
            if (data.Length < 24 || System.Text.Encoding.ASCII.GetString(data, 12, 4) != "IHDR")
            {
                return false;
            }
            for (int i = 0; i < s_pngSignature.Length; i++)
            {
                if (data[i] != s_pngSignature[i])
                {
                    return false;
                }
            }
            texture.width = ReadBigEndian(data, 16);
            texture.height = ReadBigEndian(data, 20);
            return true;
        }

        private static int ReadBigEndian(byte[] data, int offset)
        {
            return data[offset] << 24 | data[offset + 1] << 16 | data[offset + 2] << 8 | data[offset + 3];
        }
    }
}

namespace Mafi.Unity
{
    public class AssetsDb
    {
        private readonly AssetBundleLoader m_assetBundleLoader = new AssetBundleLoader();

        // Not inlined, so that a Harmony patch reaches every caller.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Sprite? GetSharedSprite(string spriteAssetPath) => m_assetBundleLoader.Get<Sprite>(spriteAssetPath);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Texture2D? GetSharedTexture(string textureAssetPath) => m_assetBundleLoader.Get<Texture2D>(textureAssetPath);
    }

    public class AssetBundleLoader
    {
        private readonly Dictionary<string, Object> m_loadedAssets = new Dictionary<string, Object>();

        internal T? Get<T>(string assetPath) where T : Object
        {
            return m_loadedAssets.TryGetValue(assetPath, out Object asset) ? asset as T : null;
        }
    }
}
