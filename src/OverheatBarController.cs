/*
 * Read-only slider used as a heat gauge. Each frame it sets overheating once the value reaches
 * threshold, shows the overheat title only then and never while overloaded, and hides the heat
 * title while overloaded. It also lowers the value by cooling per second and colours the fill from
 * the gradient at the normalized value.
 */
using UnityEngine;
using UnityEngine.UI;
public class OverheatBarController : MonoBehaviour
{
    public Slider slider;
    public Image fill;
    public Gradient gradient;
    public GameObject heatTitle;
    public GameObject overTitle;

    public bool overheating;
    public float threshold;
    public float cooling;
    public bool overloaded;

    public float cooldown;

    void Start()
    {
        slider.interactable = false;
    }

    // Update is called once per frame
    void Update()
    {
        overheating = slider.value >= threshold;
        overTitle.gameObject.SetActive(overheating);
        if (overloaded)
        {
            overTitle.gameObject.SetActive(false);
        }
        heatTitle.gameObject.SetActive(!overloaded);

        setHeat(slider.value - (cooling * Time.deltaTime));

        fill.color = gradient.Evaluate(slider.normalizedValue);
        
    }

    public float getHeat()
    {
        return slider.value;
    }

    public void setHeat(float heat)
    {
        slider.value = heat;
    }
}
