// Stand-in for UnityEngine's ProceduralMaterial (engine stand-in; not Unity): a Substance material whose inputs are kept as material values.
namespace UnityEngine
{
    public class ProceduralMaterial : Material
    {
        public void SetProceduralColor(string inputName, Color inputColor)
        {
            SetColor(inputName, inputColor);
        }

        public void RebuildTextures()
        {
        }
    }
}
