/*
 * Turns pointer events on a UI image into input for the player car in this image's direction.
 * Pressing the image or sliding onto it starts that input, and releasing or sliding off ends it.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class ImageInput : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    public Direction m_direction;

    public void OnPointerDown(PointerEventData data)
    {
        PlayerCar.Instance.OnInputDown(m_direction);
    }

    public void OnPointerUp(PointerEventData data)
    {
        PlayerCar.Instance.OnInputUp(m_direction);
    }

    public void OnPointerEnter(PointerEventData data)
    {
        PlayerCar.Instance.OnInputDown(m_direction);
    }

    public void OnPointerExit(PointerEventData data)
    {
        PlayerCar.Instance.OnInputUp(m_direction);
    }
}
