/// <summary>
/// Maps thirteen integer codes between 90 and 121 to fixed negative results through a switch, where
/// case 90 returns ~2, which is -3. Any other input, including zero and negative values, reaches
/// the default and returns -1, a value no listed case returns.
/// </summary>
internal sealed class GE_RootenPresidentialFlugel
{
    internal static int RevelrySchoolroom(int basketMcwhorterNotifier)
    {
        switch (basketMcwhorterNotifier)
        {
            case 90:
                return ~2;
            case 91:
                return -63;
            case 101:
                return -5;
            case 104:
                return -28;
            case 107:
                return -64;
            case 108:
                return -10;
            case 110:
                return -11;
            case 111:
                return -31;
            case 112:
                return -7;
            case 114:
                return -15;
            case 115:
                return -32;
            case 118:
                return -16;
            case 121:
                return -27;
            default:
                return -1;
        }
    }
}
