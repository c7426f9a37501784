/*
 * Groups serializable lighting quality options: texture filtering (bilinear by default), update
 * method, core axis, projection and HDR precision (Half by default). It also sets the texture
 * sizes for the light and light-effect buffers, which both default to 2048 pixels.
 */
using System;
using UnityEngine;

namespace LightingSettings {
    using SpriteExtension;

    [Serializable()]
    public class QualitySettings {
        public static string[] LightingSourceTextureSizeArray = { "Custom", "2048", "1024", "512", "256", "128", "PixelPerfect" };

        public FilterMode lightFilterMode = FilterMode.Bilinear;

        public UpdateMethod updateMethod;
        public CoreAxis coreAxis;
        public Projection projection;
        public HDR HDR = LightingSettings.HDR.Half;

        public LightingSourceTextureSize lightTextureSize = LightingSourceTextureSize.px2048;
        public LightingSourceTextureSize lightEffectTextureSize = LightingSourceTextureSize.px2048;
    }
}
