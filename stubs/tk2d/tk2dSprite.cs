// Stand-in for 2D Toolkit's tk2dSprite: a sprite shown by its id in a sprite collection. The art is missing, so the
// collections hold no sprites and every name finds the first id, as tk2d answers a name it does not know.
public class tk2dSprite : tk2dBaseSprite
{
	private tk2dSpriteCollectionData collection;
	private int spriteId;

	public int GetSpriteIdByName(string name)
	{
		return 0;
	}

	public void SwitchCollectionAndSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		collection = newCollection;
		spriteId = newSpriteId;
	}

	/// <summary>Rebuilds the sprite's mesh; there is none to build here.</summary>
	public void ForceBuild()
	{
	}
}
