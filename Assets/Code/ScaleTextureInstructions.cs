/*
 * Scales the attached GUITexture's image at startup to fill the screen's height or width while
 * keeping its aspect ratio, then centres it through pixelInset.
 */
using UnityEngine;

public class ScaleTextureInstructions : MonoBehaviour {
	GUITexture myGUITexture;

	void Awake() {
		myGUITexture = this.gameObject.GetComponent("GUITexture") as GUITexture;
	}
	
	void Start() {
		int imgHeight  = guiTexture.texture.height;
		int imgWidth   = guiTexture.texture.width;
		
		int scrHeight  = Screen.height;
		int scrWidth   = Screen.width;
		
		float scrAspect = ((float)scrWidth / scrHeight);
		float imgAspect = ((float)imgWidth / imgHeight);
		
		float newImgHeight;
		float newImgWidth;
		
		// Images relatively narrower than the screen fill its height: an 800x600 image on
		// 1920x1080 gives 1.33 <= 1.78, so it becomes 1440x1080.
		if (imgAspect <= scrAspect) {
			newImgHeight = scrHeight;
			newImgWidth = scrHeight * imgAspect;
		} else {
			newImgWidth = scrWidth;
			newImgHeight = newImgWidth / imgAspect;
		}
		
		// Centring offset, e.g. 960 - 720 = 240.
		float imgX = (scrWidth / 2) - (newImgWidth / 2f);
		
		// Resize like this:				xLeft				 yTop				newWidth		 newHeight
		myGUITexture.pixelInset = new Rect(imgX, (scrHeight / 2) - (newImgHeight / 2f), newImgWidth, newImgHeight);
	}
}
