// Stand-in for the slider spin edit control library: the numeric up-down stand-in under its name.
namespace SliderSpinEdit
{
    public class SliderSpinEdit : CustomNumericUpDown.CustomNumericUpDown
    {
    }
}
