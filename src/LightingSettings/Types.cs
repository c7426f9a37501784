/*
 * Plain lighting-settings types: a serializable list of layer names, and five enums, three of them
 * empty.
 */
namespace LightingSettings {
    [System.Serializable()]
    public class LayersList {
        public string[] names = new string[1];
    }

    public enum HDR { Half }

    public enum LightingSourceTextureSize { px2048 }

    public enum UpdateMethod { }

    public enum CoreAxis { }

    public enum Projection { }
}
