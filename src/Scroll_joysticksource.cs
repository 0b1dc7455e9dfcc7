/*
 * Each frame, edit mode included, slides this RectTransform vertically inside its parent by the
 * joystick's y axis: -1 is the bottom, +1 the top, and inverse swaps them.
 */
using UnityEngine;
using SylaLio;

[ExecuteInEditMode]
public class Scroll_joysticksource : MonoBehaviour
{
    public string joystickName = "ScrollBar";

    public bool inverse = false;

    float aRange, bRange;
    void Start()
    {

    }

    void Update()
    {
        // With a 400-high parent and a 100-high child, the range is -150 to 150, keeping the child
        // inside the parent.
        aRange = -((RectTransform)transform.parent).rect.height / 2 + ((RectTransform)transform).rect.height / 2;
        bRange = ((RectTransform)transform.parent).rect.height / 2 - ((RectTransform)transform).rect.height / 2;

        // Axis y of 0 maps to 0.5, which centres the child.
        transform.localPosition = Vector2.Lerp(new Vector2(transform.localPosition.x, aRange), new Vector2(transform.localPosition.x, bRange), maths.MapClamped((inverse) ? -1 * InputManager.GetVector2Axis(joystickName).y : InputManager.GetVector2Axis(joystickName).y, -1f, 1f, 0, 1));
    }
}
