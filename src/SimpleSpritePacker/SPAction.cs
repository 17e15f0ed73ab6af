/*
 * Serializable record of one sprite add or remove, with its resource and info.
 */
namespace SimpleSpritePacker
{
	[System.Serializable]
	public class SPAction
	{
		public enum ActionType
		{
			Sprite_Add,
			Sprite_Remove
		}

		public ActionType actionType;

		public UnityEngine.Object resource;

		public SPSpriteInfo spriteInfo;
	}
}
