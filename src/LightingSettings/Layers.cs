/*
 * Holds three serializable lists of layer names, for colliders, lights and day layers. The
 * constructor sets the first name in each list to "Default".
 */
using System;

namespace LightingSettings {
    [Serializable()]
    public class Layers {
        public LayersList colliderLayers = new LayersList();
        public LayersList lightLayers = new LayersList();

        public LayersList dayLayers = new LayersList();

        public Layers() {
            colliderLayers.names[0] = "Default";
            lightLayers.names[0] = "Default";

            dayLayers.names[0] = "Default"; 
        }
    }
}
