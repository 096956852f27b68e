using UnityEngine;

/// <summary>
/// One package of the transfer popup: so many gems for so many coins, as the popup's data sets them; a tap
/// trades them.
/// </summary>
public class TransferPackage : MonoBehaviour
{
	public int gemNum;
	public int coinNum;

	[SerializeField] private UILabel gemLabel;
	[SerializeField] private UILabel coinLabel;

	void Start()
	{
		gemLabel.text = gemNum.ToString();
		coinLabel.text = coinNum.ToString();
	}

	void OnClick()
	{
		NGUITools.FindInParents<TransferPopup>(gameObject).TransferPressed(gemNum, coinNum);
	}
}
