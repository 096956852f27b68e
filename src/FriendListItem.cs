/*
 * Fills one friend row: sets the name, configures the join button from how full the room is and
 * its AllowJoin property, and loads the profile picture from a URL in a coroutine, building a
 * material that shows it.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon.LoadBalancing;

public class FriendListItem : MonoBehaviour 
{
	[SerializeField] private UILabel playerName;
	[SerializeField] private UITexture profilePicture;
	
	[SerializeField] private JoinButton button;
	
	private Lobby lobby;
	
	Material mMat;
	Texture2D mTex;
	
	
	
	public void SetupItem(Lobby lobby, Room room, string playerName, string picURL)
	{
		this.lobby = lobby;
		this.playerName.text = playerName;
		
		bool allowJoin = false;
		// A missing AllowJoin property counts as false, which puts the button into its playing
		// state.
		if (room.CustomProperties["AllowJoin"]!= null)
		{
			allowJoin = (bool) room.CustomProperties["AllowJoin"];
		}
		
		// A full room, or one that does not allow joining, passes a null room name, and JoinButton
		// then disables itself.
		if ( room.PlayerCount == room.MaxPlayers || !allowJoin )
		{
			button.SetupButton(lobby,null);
		}
		else
		{
			button.SetupButton(lobby, room.Name);
		}
		
		var  playerPic = picURL; 
		
		if (playerPic!= null && playerPic!=string.Empty){
			StartCoroutine(LoadTexture(playerPic));
		}
	else
	{
		// With no URL the picture widget is disabled instead of loading.
		this.profilePicture.enabled = false;	
	}
		
	}
	
	/// <summary>
	/// Waits for the download; only a non-null texture replaces the material, and the request is
	/// disposed in either case.
	/// </summary>
	private IEnumerator LoadTexture(string playerPic)
	{
		WWW wwwAPI = new WWW(playerPic );
		yield return wwwAPI;
		
		mTex = wwwAPI.texture;
		
		if (mTex != null)
		{
			// The previous picture's material and texture are released as they are replaced
			if (mMat != null)
			{
				Destroy(mMat.mainTexture);
				Destroy(mMat);
			}
			
			// Determine a suitable material to use
			if (profilePicture.material == null)
			{
				// A copy of the widget's existing material keeps its settings; without one, an
				// unlit transparent shader is used.
				mMat = new Material(Shader.Find("Unlit/Transparent Colored"));
			}
			else
			{
				mMat = new Material(profilePicture.material);
			}
			
			// Assign the texture
			profilePicture.material = mMat;
			mMat.mainTexture = mTex;
			
			profilePicture.MakePixelPerfect();
		}
		wwwAPI.Dispose();
	}
}
