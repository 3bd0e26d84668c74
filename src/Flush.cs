using UnityEngine;

/// <summary>
/// The script of the Flush scene, which Transition passes through: forgets the windows and frees
/// the textures of the scene that ended, then loads the scene kept in _applicationToLoad.
/// </summary>
class Flush : MonoBehaviour
{
	void Start()
	{
		Singleton.GetInstance().SinglesReset();
		Singleton.GetInstance()._textureManager.ClearTextures();
		Singleton.GetInstance()._textureManager.DestroyListedTextures();
		Application.LoadLevel(Singleton.GetInstance()._applicationToLoad);
	}
}
