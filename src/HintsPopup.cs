/*
 * Tutorial hint overlay that places a tap marker and a rotated arrow from attribute strings and
 * can switch on a touch collider. It replaces the base layout, hides without touching the panel or
 * background, and closes on a close click gated only by isReady and isShowing.
 */
using UnityEngine;
using System.Collections;

public class HintsPopup : BasicPopup 
{
    public const string ATTKEY_TAP_POINT = "tapPoint";
    public const string ATTKEY_ARROW_POINT = "arrowPoint";
    public const string ATTKEY_DIRECTION = "direction";
    public const string ATTKEY_DISABLE_TOUCH = "disableTouch";

    public UnityEngine.Collider touchCollider;

    public GameObject tapPoint;
    public GameObject arrowPoint;
    
	public override void SetupUI(Hashtable pAttributeHash) {
        Debug.Log("HintsPopup SetupUI");
        // The collider is enabled whenever the disableTouch key is present, whatever its value,
        // and disabled otherwise.
        if (touchCollider != null)
        {
            if (pAttributeHash.ContainsKey(ATTKEY_DISABLE_TOUCH))
            {
                this.touchCollider.enabled = true;
            }
            else {
                this.touchCollider.enabled = false;
            }
        }

        if (tapPoint != null)
        {
            if (pAttributeHash.ContainsKey(ATTKEY_TAP_POINT))
            {
                tapPoint.SetActive(true);
                // Positions come from SrtingToPoint, so a string with the wrong number of parts
                // places the marker at the origin rather than throwing.
                tapPoint.transform.localPosition = SrtingToPoint((string)pAttributeHash[ATTKEY_TAP_POINT], ',');
            }
            else {
                tapPoint.SetActive(false);
            }
        }

        if (arrowPoint != null)
        {
            if (pAttributeHash.ContainsKey(ATTKEY_ARROW_POINT))
            {
                arrowPoint.SetActive(true);
                arrowPoint.transform.localPosition = SrtingToPoint((string)pAttributeHash[ATTKEY_ARROW_POINT], ',');

                if (pAttributeHash.ContainsKey(ATTKEY_DIRECTION))
                {
                    // The direction is a z rotation in degrees set through eulerAngles. Without it
                    // the arrow is reset to 0, so an earlier rotation does not carry over.
                    float direction = float.Parse((string)pAttributeHash[ATTKEY_DIRECTION]);
                    arrowPoint.transform.eulerAngles = new Vector3(0, 0, direction);
                }
                else
                {
                    arrowPoint.transform.eulerAngles = new Vector3(0, 0, 0);
                }
            }
            else
            {
                arrowPoint.SetActive(false);
            }
        }
	}

    /// <summary>
    /// Turns off all three hint elements; touchCollider, tapPoint and arrowPoint must all be
    /// assigned.
    /// </summary>
    public void CleanHints()
    {
        this.touchCollider.enabled = false;
        this.tapPoint.SetActive(false);
        this.arrowPoint.SetActive(false);
    }
	
	/// <summary>
	/// Unlike the base, leaves the UIPanel and background untouched before notifying the handler
	/// and destroying the popup.
	/// </summary>
	public override void FinishHide() {
		isShowing = false;
		
		if (responseHandler != null) {
			responseHandler(PopupResponse.FinishHide);
		}
		
		Destroy(gameObject);
	}

	/// <summary>
	/// Leaves out the base check on closeBtnGO's active state and collider.
	/// </summary>
	public override void OnClickClose(GameObject go) {
		if (isReady && isShowing) {
			if (responseHandler != null) {
				responseHandler(PopupResponse.Close);
			}
			
			Manager.PopupManager.HidePopup(showTicket);
		}
	}

    /// <summary>
    /// Three parts are a literal x, y, z. Four parts anchor x to a screen edge: "L" or "R" followed
    /// by the x offset, y and z. Any other count or edge letter returns Vector3.zero.
    /// </summary>
    private Vector3 SrtingToPoint(string src, char sepChar)
    {

        string[] retStrArray = src.Split(sepChar);

        Vector3 retVec = Vector3.zero;

        if (retStrArray.Length == 3)
        {
            retVec.x = float.Parse(retStrArray[0]);
            retVec.y = float.Parse(retStrArray[1]);
            retVec.z = float.Parse(retStrArray[2]);
        }
        else if (retStrArray.Length == 4)
        {
            // Screen width scaled to a 720-pixel height, computed in int arithmetic so fractions
            // are dropped. On a 1920x1080 screen this gives 1920 × 720 / 1080 = 1280, so
            // "L,50,0,0" yields x = -640 + 50 = -590.
            float screenWidth = Screen.width * 720 / Screen.height;

            if (retStrArray[0] == "L")
            {
                retVec.x = -screenWidth / 2 + float.Parse(retStrArray[1]);
                retVec.y = float.Parse(retStrArray[2]);
                retVec.z = float.Parse(retStrArray[3]);
            }
            else if (retStrArray[0] == "R")
            {
                retVec.x = screenWidth / 2 + float.Parse(retStrArray[1]);
                retVec.y = float.Parse(retStrArray[2]);
                retVec.z = float.Parse(retStrArray[3]);
            }
        }

        return retVec;
    }
}
