/*
 * Downloads an image once at startup and shows it in a UI Image. Start launches a coroutine that
 * fetches a texture from imageUrl, wraps the whole texture in a centre-pivoted sprite and assigns
 * it. A failed request or null texture leaves the Image unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
namespace com.NorleNex.ZombieApocalypse
{
    public class ImageDownloader : MonoBehaviour
    {
        public Image targetUIImage;

       public string imageUrl = "https://games.example/zombieapocalypse/launcher/banner1.jpg";

        void Start()
        {
        
                StartCoroutine(DownloadImageAndConvertToSprite(imageUrl));
        
        }

        private IEnumerator DownloadImageAndConvertToSprite(string url)
        {
            using (UnityWebRequest www = UnityWebRequestTexture.GetTexture(url))
            {
                // Waits for the request to finish; the using block disposes it on success or
                // failure.
                yield return www.SendWebRequest();

                if (www.result == UnityWebRequest.Result.Success)
                {
                    Texture2D downloadedTexture = DownloadHandlerTexture.GetContent(www);

                    if (downloadedTexture != null)
                    {
                        Sprite newSprite = Sprite.Create(downloadedTexture,
                            new Rect(0, 0, downloadedTexture.width, downloadedTexture.height),
                            new Vector2(0.5f, 0.5f));

                        targetUIImage.sprite = newSprite;
                    // Fixed size regardless of the texture's dimensions, so the image is stretched
                    // to fit this box.
                    targetUIImage.rectTransform.sizeDelta = new Vector2(537.49f, 170.3f);
                    }
                }
               
            }
        }

    }
}
