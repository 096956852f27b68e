/*
 * Builds the shop popup. It places six package clones in a ring and sets each up by name and
 * index, hides the free coins button when no offers exist, and lets the Android back key close the
 * popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ex2D;

public class ShopPopup : BasicPopup {
	
	[SerializeField]
	private GameObject freeCoinsBtnGO;

	[SerializeField]
	private Transform package;
	[SerializeField]
	private ShopPackage shopPackage;
    [SerializeField]
    private AudioClip audioClip;
    private AudioSource playingClip;

	private void Update() {
		if((Application.platform == RuntimePlatform.Android) && Input.GetKeyUp(KeyCode.Escape)) {
			OnClickClose(gameObject);
		}
	}
	
	public override void SetupUI(Hashtable pAttributeHash) {
		base.SetupUI(pAttributeHash);
		
		ShopPackage shopPack;
		
		List<string> packages = new List<string>();
		packages.Add("package1");
		packages.Add("package2");
		packages.Add("package3");
		packages.Add("package4");
		packages.Add("package5");
		packages.Add("package6");
		
		float radiRadius = 200;
		// Packages step by sixty degrees clockwise from the top, with sin giving x and cos giving
		// y. Package 0 sits at (0, 200) and package 1 at about (173, 100).
		float radiAngle = (2 * Mathf.PI) / 6;
		Vector2 radiCenter = Vector2.zero;
		
		int i = 0;
		foreach(string key in packages) {
			shopPack = (ShopPackage) Instantiate(shopPackage);
			Transform tr = shopPack.gameObject.transform;
			tr.parent = package;
			tr.localScale = Vector3.one;
			
			// Starting from Vector3.one leaves each clone at z 1.
			Vector3 pos = Vector3.one;
			pos.x = radiCenter.x + radiRadius*Mathf.Sin(radiAngle * i);
			pos.y = radiCenter.y + radiRadius*Mathf.Cos(radiAngle * i);
			tr.localPosition = pos;
			
			shopPack.SetupPackage(key, i);
		
			++i;
		}
		
		if(!Manager.M2Wrapper.HasOffers()) {
			freeCoinsBtnGO.SetActive(false);
			freeCoinsBtnGO.collider.enabled = false;
		}
		      
		package.GetComponent<UITable>().Reposition();
	}
	
	public void FreeGemPressed(){
		Manager.M2Wrapper.ShowOffers();
	}
}
