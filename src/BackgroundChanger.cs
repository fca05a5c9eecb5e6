/*
 * In the Main scene, looks up a background image for the level after the highest unlocked one and
 * shows it once its texture has been loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BackgroundChanger : MonoBehaviour
{
    public RawImage Image;

    private void Start()
    {
        if (SceneManager.GetActiveScene().name == "Main")
        {
            if (AppFacade.Instance.GetDataManager().ListBackgroundData == null)
            {
                return;
            }
            
            // The level used is one past the highest unlocked level; for example, unlockAbsLevel 4
            // looks up the background for level 5.
            var levelNumber = AppFacade.Instance.GetDataManager().LevelData.unlockAbsLevel + 1;

            string url = AppFacade.Instance.GetDataManager().ListBackgroundData.GetUrlByBackgroundName(levelNumber);

            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            // Only a URL that is already cached gets a callback that assigns the texture; an
            // uncached one is loaded with no callback, so this start only fetches it and leaves
            // the image as it is.
            if (Utils.IsCacheExists(url))
            {
                AppFacade.Instance.GetResourceManager().LoadTexture(url, OnTextureLoaded, 1280, 720, true);
            }
            else {
                AppFacade.Instance.GetResourceManager().LoadTexture(url, null, 1280, 720, true);
            }
            
        }

               

    }

    void OnTextureLoaded(string url, Texture2D texture)
    {
        Image.texture = texture;
    }
}
