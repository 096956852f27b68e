/*
 * Holds a result item's icon sprite, exposed for reading and replacement.
 */
using UnityEngine;

public class ResultItem : MonoBehaviour
{
    [SerializeField]
    private UISprite itemIcon;

    public UISprite ItemIcon
    {
        get { return itemIcon; }
        set { itemIcon = value; }
    }

}
