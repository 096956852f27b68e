/*
 * Tide variant that applies alpha to a list of tk2d sprites, setting each one's colour to white
 * with that alpha instead of using the skeleton.
 */
using UnityEngine;

public class TwinsTide : Tide
{
    [SerializeField]
    private tk2dBaseSprite[] spriteList;

    protected override void UpdateAlpha(float value)
    {
        if (spriteList != null)
        {
            foreach (var item in spriteList)
            {
                item.color = new Color(1f, 1f, 1f, value);
            }
        }
    }
}
