/*
 * Serializable pairing of a source asset with the sprite made from it. It gives a display name, a
 * size for comparison and an alphabetical ordering by that name.
 */
namespace SimpleSpritePacker
{
	[System.Serializable]
	public class SPSpriteInfo : System.IComparable<SPSpriteInfo>
	{
		public UnityEngine.Object source;

		public UnityEngine.Sprite targetSprite;

		public string name
		{
			get
			{
				if (targetSprite != null)
				{
					return targetSprite.name;
				}
				if (source != null)
				{
					return source.name;
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// The source takes precedence: a Texture2D gives its pixel width and height, and a Sprite
		/// gives its rect size. targetSprite is used only when source is null, so a source of any
		/// other type yields zero.
		/// </summary>
		public UnityEngine.Vector2 sizeForComparison
		{
			get
			{
				if (source != null)
				{
					if (source is UnityEngine.Texture2D)
					{
						return new UnityEngine.Vector2((source as UnityEngine.Texture2D).width, (source as UnityEngine.Texture2D).height);
					}
					if (source is UnityEngine.Sprite)
					{
						return (source as UnityEngine.Sprite).rect.size;
					}
				}
				else if (targetSprite != null)
				{
					return targetSprite.rect.size;
				}
				return UnityEngine.Vector2.zero;
			}
		}

		/// <summary>
		/// Compares by the name property, so the target sprite's name wins over the source's name
		/// when both exist.
		/// </summary>
		public int CompareTo(SPSpriteInfo other)
		{
			return name.CompareTo(other.name);
		}
	}
}
