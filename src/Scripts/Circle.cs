using UnityEngine;
using UnityEngine.UI;

public class Circle : MonoBehaviour
{
    public Slider SliderUI;
    void Start()
    {
        //Add value change listn to slider
        SliderUI.onValueChanged.AddListener(CircleRotation);
    }
    //Rotate circle around the platform depanding on slider position
    public void CircleRotation(float value)
    {
        // The slider value is used directly as the Z angle in degrees. For example, 50 gives 50°.
        transform.eulerAngles = new Vector3(0, 0, value);
    }
}
