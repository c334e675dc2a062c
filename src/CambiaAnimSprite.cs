using UnityEngine;

[System.Serializable]
public class CambiaAnimSprite : MonoBehaviour
{
	private PackedSprite sprite;
	
	public void cambiarFrame (int numFrame)
	{
		if (sprite == null) {
			sprite = GetComponent(typeof(PackedSprite)) as PackedSprite;
		}
		// Shows that frame of the sprite's animation and holds it there.
		sprite.PlayAnim(0, numFrame);
		sprite.PauseAnim();
	}
}
