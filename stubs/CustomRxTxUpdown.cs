// Stand-in for the frequency up-down control library: the numeric up-down stand-in under its name.
namespace CustomRxTxUpdown
{
    public class CustomRxTxUpdown : CustomNumericUpDown.CustomNumericUpDown
    {
    }
}
