/*
 * Draws an integer as per-digit sprites and loads an image file into a texture.
 */
using UnityEngine;

public class Functions : MonoBehaviour {
	/// <summary>
	/// Renderers hold the least significant digit first, and high zero positions are blanked; 305
	/// in five slots shows 5, 0 and 3, then two empty slots, while 0 shows a single zero.
	/// </summary>
	public static void DispNumber(int score ,int digit, SpriteRenderer[] renderers, SpriteRenderer[] comma, Sprite[] sprites) {
		int keta = 1;
		for (var i = 0; i < digit; i++) {
			var num = score / keta % 10;
			renderers[i].sprite = sprites[num];
			if (i > 0 && i >= score.ToString().Length-1 && num == 0) {
				renderers[i].sprite = null;
			}
			keta *= 10;
		}
	}
	
	/// <summary>
	/// High positions keep the zero sprite instead, so 305 in five slots reads 00305.
	/// </summary>
	public static void DispNumberZero(int score ,int digit, SpriteRenderer[] renderers, SpriteRenderer[] comma, Sprite[] sprites) {
		int keta = 1;
		for (var i = 0; i < digit; i++) {
			var num = score / keta % 10;
			renderers[i].sprite = sprites[num];
			if (i > 0 && i >= score.ToString().Length-1 && num == 0) {
				renderers[i].sprite = sprites[0];
			}
			keta *= 10;
		}
	}
	
	public static Texture2D ReadTexture (string path,int width,int height) {
    	byte[] readBinary = System.IO.File.ReadAllBytes (path);
		Texture2D texture = new Texture2D (width, height);
		// LoadImage decodes the bytes and replaces the given width and height with the image's own
		// size.
		texture.LoadImage (readBinary);
		texture.filterMode = FilterMode.Bilinear;
		return texture;
	}
}
