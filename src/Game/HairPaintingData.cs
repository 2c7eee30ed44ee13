using UnityEngine;

namespace Game
{
    /// <summary>
    /// One hair dye of HairColorData: the hue (degrees) put in place of the hair's own, and the
    /// saturation and light fixes (min, ratio, add) the hair material takes.
    /// </summary>
    public class HairPaintingData
    {
        public int index;
        public bool replaceHue;
        public float hue;
        public Vector3 saturationFix;
        public Vector3 lightFix;
    }
}
