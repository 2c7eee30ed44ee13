/*
 * Paint layers numbered 0 to 7; ICocoMakeupData maps each one to a material property string.
 */
namespace ZenmeNia
{
    public enum CocoMakeupPaintLayer
    {
        Head,
        Head_Layer1,
        Head_Layer2,
        Head_Layer3,
        EyeLash,
        EyeBrow,
        Eye,
        EyeLine,
    }
}
