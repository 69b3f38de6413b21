using UnityEngine;

public partial class ScaleTextureInstructions : MonoBehaviour {
	GUITexture myGUITexture;

	void Awake() {
		myGUITexture = this.gameObject.GetComponent("GUITexture") as GUITexture;
	}
	
	void Start() {
		int imgHeight  = guiTexture.texture.height;
		int imgWidth   = guiTexture.texture.width;
		
		int scrHeight  = Screen.height;
		int scrWidth   = Screen.width;
		
		float scrAspect = ((float)scrWidth / (float) scrHeight);
		float imgAspect = ((float)imgWidth / (float)imgHeight);
		
		float newImgHeight;
		float newImgWidth;
		
		if (imgAspect <= scrAspect) {
			newImgHeight = (float)scrHeight;
			newImgWidth = scrHeight * imgAspect;
		} else {
			newImgWidth = (float)scrWidth;
			newImgHeight = (float)newImgWidth / imgAspect;
		}
		
		float imgX = (scrWidth / 2) - ((float)newImgWidth / 2f);
		
		// Resize like this:				xLeft				 yTop				newWidth		 newHeight
		myGUITexture.pixelInset = new Rect(imgX, (scrHeight / 2) - ((float)newImgHeight / 2f), newImgWidth, newImgHeight);
	}
}
