/*
 * Binds a slider to a text label. The constructor sets an integer range with whole-number steps,
 * shows the current value, and updates the label on every change using format (default "f2").
 */
using UnityEngine.UI;
public class SldHelper
{

    public SldHelper(Slider sld, Text txt, int min, int max, string format = "f2")
    {
        this.txt = txt;
        this.sld = sld;
        this.format = format;
        sld.minValue = min;
        sld.maxValue = max;
        sld.wholeNumbers = true;
        OnSldVC(sld.value);
        sld.onValueChanged.AddListener(OnSldVC);
    }
    public void OnSldVC(float v) => txt.text = v.ToString(format);
    public Text txt;
    public Slider sld;
    public string format;
    public float Value
    {
        get { return sld.value; }
        set { sld.value = value; }
    }
    /// <summary>
    /// Truncating cast; with wholeNumbers set the value is already integral.
    /// </summary>
    public int IntValue
    {
        get { return (int)sld.value; }
    }
}
