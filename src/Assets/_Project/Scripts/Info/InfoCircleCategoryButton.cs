/*
 * Copies its public fields onto a category button's title label, total label, slider, counter and
 * icon once at Start. After changing CategoryTitle, SliderValue, SliderMax or buttonIcon, call
 * UpdateCategoryButton again to refresh the display.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoCircleCategoryButton : MonoBehaviour
{
    [SerializeField]
    Text CategoryTitleLabel;
    [SerializeField]
    Text TotalCounterLabel;
    [SerializeField]
    Text SliderCounterLabel;
    [SerializeField]
    Slider mSlider;

    [SerializeField]
    Button categoryButtonIcon;


    public Button MainButton;

    public string CategoryTitle = "Title";

    public int SliderValue = 0;
    public int SliderMax = 0;
    public Sprite buttonIcon;

    public string ButtonAction = "DefaultAction";

    // Use this for initialization
    void Start()
    {
        UpdateCategoryButton();        
    }

    public void UpdateCategoryButton()
    {
        CategoryTitleLabel.text = CategoryTitle;
        TotalCounterLabel.text = "Tot. " + SliderMax.ToString();
        // maxValue is set before value so the slider clamps SliderValue against the new maximum,
        // not the old one; e.g. old max 1, new max 10 and value 5 shows 5, not 1.
        mSlider.maxValue = SliderMax;
        mSlider.value = SliderValue;
        SliderCounterLabel.text = SliderValue.ToString();
        categoryButtonIcon.image.sprite = buttonIcon;
    }

    public void BTN_Action()
    {
        Debug.Log("InfoCircleCategoryButton value: " + ButtonAction);
    }
}
