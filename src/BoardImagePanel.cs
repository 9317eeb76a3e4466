/*
 * Fills and animates a board's picture area. setUp keeps one of two layouts and destroys the
 * other: a single picture, or for arcade levels a four-picture grid with the real image in a
 * random slot among decoys. loadTexture reads each picture from packaged asset bytes, waits in a
 * loop until the read finishes, and reloads the Board scene on error. The click handlers move a
 * picture between its slot and a rotated full-screen view with DOTween, sharing one revert flag
 * and one saved position and size. A delayed coroutine drops the raised sort order once the return
 * tween has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using Fabric.Crashlytics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class BoardImagePanel : MonoBehaviour
{
    [Header("====All Images====")] public GameObject oneImagePanel;
    public GameObject fourImagePanel;
    public Image oneImagePic;
    public Image oneImageBlur;
    public Image topLeftPic;
    public Image topRightPic;
    public Image bottomLeftPic;
    public Image bottomRightPic;
    public Canvas oneImageCanvas;
    public Canvas topLeftCanvas;
    public Canvas topRightCanvas;
    public Canvas bottomLeftCanvas;
    public Canvas bottomRightCanvas;
    /// <summary>
    /// One flag shared by every click handler. False means the next click zooms and true means it
    /// returns, so after any picture zooms, the next click on any picture takes the return branch.
    /// </summary>
    private bool revert;
    /// <summary>
    /// Where a zoomed picture goes back to. For the single picture it is set once in setUp; for a
    /// grid picture it is overwritten each time that picture zooms.
    /// </summary>
    private Vector3 originalPosition;
    /// <summary>
    /// Size restored by the return tween. In the grid layout it is read from the top-left canvas
    /// only, so every quadrant returns to that canvas's size.
    /// </summary>
    private float originalWidth;
    private float originalHeight;
    /// <summary>
    /// Multiplier for the 0–1 input of setBlurLevel. It stays 14 unless setUp replaces it with the
    /// rush time.
    /// </summary>
    private float maxBlurLevel = 14;
    private GameObject canvas;
    /// <summary>
    /// Lets the layout teardown in setUp run only on the first call, so repeated setUp calls skip
    /// the Destroy calls.
    /// </summary>
    private bool imageFramesDestroyed;

    /// <summary>
    /// Call this before any click handler, because it caches the tagged Canvas whose size the zoom
    /// uses and records the sizes the return tweens restore.
    /// </summary>
    public void setUp(String imageToUse, Level.LevelType levelType)
    {
        canvas = GameObject.FindGameObjectWithTag("Canvas");
        if (levelType == Level.LevelType.arcade)
        {
            if (!imageFramesDestroyed)
            {
                Destroy(oneImagePanel);
                imageFramesDestroyed = !imageFramesDestroyed;
            }

            // Slot index 0–3 (the integer upper bound is excluded) that receives the real image.
            // For example, 2 fills top-left, top-right, bottom-left and bottom-right with decoy,
            // decoy, real, decoy.
            int imageToUpdate = Random.Range(0, 4);
            List<String> imagesIDs = new List<String>();
            List<BoardImage> boardImageList = GameManager.instance.levelGetAllImagesForArcade();
            BoardImage boardImageToShow = GameManager.instance.levelGetBoardImageByIDForArcade(imageToUse);
            // Without the real image there is nothing to show, so the error is reported and the
            // game goes back to the main menu.
            if (boardImageToShow == null)
            {
                Crashlytics.RecordCustomException(nameof(BoardImagePanel), "errorArcadeImageToShow",
                    "errorArcadeImageToShow");
                SceneManager.LoadScene("MainMenu");
                return;
            }

            // This is only logged and play continues; the decoy search below needs at least three
            // other images whose word differs from the real one, or the slots left over stay empty.
            if (boardImageList.Count < 4)
            {
                GameManager.instance.debugEvents("Board controller: not enough images for arcade in total");
            }

            // Slots are filled in order, so a slot's index equals the list count at the moment it
            // is filled, which is what the check against imageToUpdate relies on.
            while (imagesIDs.Count < 4)
            {
                if (imagesIDs.Count == imageToUpdate)
                {
                    imagesIDs.Add(imageToUse);
                }
                else
                {
                    bool found = false;
                    // Random draws are retried until the image is not the real one, not already
                    // chosen and not tied to the same arcade word, so no decoy could also count as
                    // a correct answer. Each image is drawn once, so the draws end when none is left.
                    List<BoardImage> imagesLeft = new List<BoardImage>(boardImageList);
                    while (!found && imagesLeft.Count > 0)
                    {
                        BoardImage tempBoardImage = imagesLeft[Random.Range(0, imagesLeft.Count)];
                        imagesLeft.Remove(tempBoardImage);
                        String tempImageID = tempBoardImage.getImageID();
                        if (tempImageID != imageToUse && !imagesIDs.Contains(tempImageID) &&
                            tempBoardImage.getWordForArcade() != boardImageToShow.getWordForArcade())
                        {
                            imagesIDs.Add(tempImageID);
                            found = true;
                        }
                    }
                    if (!found)
                    {
                        // An empty ID keeps the list at four entries so indexes still match
                        // quadrants. The load loop skips it, leaving that quadrant with the sprite
                        // it already had.
                        imagesIDs.Add(string.Empty);
                    }
                }
            }

            // Only the top-left canvas is measured; the grid handlers restore all four quadrants
            // to this size.
            originalWidth = topLeftCanvas.gameObject.GetComponent<RectTransform>().sizeDelta.x;
            originalHeight = topLeftCanvas.gameObject.GetComponent<RectTransform>().sizeDelta.y;
            // Index i maps to a quadrant: 0 top-left, 1 top-right, 2 bottom-left, 3 bottom-right.
            for (int i = 0; i < 4; i++)
            {
                if (imagesIDs[i] == string.Empty)
                {
                    continue;
                }
                switch (i)
                {
                    case 0:
                        loadTexture(imagesIDs[i] + ".bytes", topLeftPic);
                        break;
                    case 1:
                        loadTexture(imagesIDs[i] + ".bytes", topRightPic);
                        break;
                    case 2:
                        loadTexture(imagesIDs[i] + ".bytes", bottomLeftPic);
                        break;
                    case 3:
                        loadTexture(imagesIDs[i] + ".bytes", bottomRightPic);
                        break;
                }
            }
        }
        else
        {
            if (!imageFramesDestroyed)
            {
                // Non-arcade levels use only the single picture, so the grid panel and its four
                // canvases are removed.
                Destroy(fourImagePanel);
                Destroy(topLeftCanvas.gameObject);
                Destroy(topRightCanvas.gameObject);
                Destroy(bottomLeftCanvas.gameObject);
                Destroy(bottomRightCanvas.gameObject);
                imageFramesDestroyed = !imageFramesDestroyed;
            }
            
            loadTexture(imageToUse + ".bytes", oneImagePic);
            // Saved here because onOnePictureClicked, unlike the grid handlers, does not record
            // the position before zooming.
            originalPosition = oneImageCanvas.transform.position;
            originalWidth = oneImageCanvas.gameObject.GetComponent<RectTransform>().sizeDelta.x;
            originalHeight = oneImageCanvas.gameObject.GetComponent<RectTransform>().sizeDelta.y;
            // Rush levels keep the blur overlay and scale its strength by the rush time; other
            // levels with an overlay destroy it. setBlurLevel uses the overlay's material, so it
            // fits only the levels that keep it.
            if (levelType == Level.LevelType.rush || oneImageBlur == null)
            {
                maxBlurLevel = GameManager.instance.levelGetCurrentLevelInformation().getTimeForRush() * 1.0f;
            }
            else
            {
                Destroy(oneImageBlur.gameObject);
            }
        }
    }

    /// <summary>
    /// Zooms the single picture to the screen centre, or sends it back, with each tween lasting one
    /// second.
    /// </summary>
    public void onOnePictureClicked()
    {
        if (!revert)
        {
            // Viewport (0.5, 0.5) is the screen centre, and z 10 places the point 10 units in
            // front of the main camera.
            Vector3 position =
                Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 10));
            oneImageCanvas.transform.DOMove(position, 1);
            // The root canvas's width and height are swapped because the picture is also turned
            // -90 degrees, so the rotated picture spans the screen lengthwise.
            oneImageCanvas.gameObject.GetComponent<RectTransform>().DOSizeDelta(
                new Vector2(canvas.GetComponent<RectTransform>().sizeDelta.y,
                    canvas.GetComponent<RectTransform>().sizeDelta.x), 1);
            oneImageCanvas.gameObject.GetComponent<RectTransform>()
                .DOLocalRotate(new Vector3(0, 0, -90), 1);
            oneImageCanvas.overrideSorting = true;
            // Override sorting with a high order draws the zoomed picture above the other
            // canvases.
            oneImageCanvas.sortingOrder = 32000;
        }
        else
        {
            oneImageCanvas.transform.DOMove(originalPosition, 1);
            oneImageCanvas.gameObject.GetComponent<RectTransform>()
                .DOSizeDelta(new Vector2(originalWidth, originalHeight), 1);
            oneImageCanvas.gameObject.GetComponent<RectTransform>()
                .DOLocalRotate(new Vector3(0, 0, 0), 1);
            // Sorting is lowered only after the one-second return tween, so the picture stays on
            // top while it travels back.
            StartCoroutine(resetSortingOneImage(1.0f));
        }

        revert = !revert;
    }

    /// <summary>
    /// The delay passed in is 1.0 to match the tween duration; a shorter delay would let other
    /// canvases cover the picture mid-return.
    /// </summary>
    public IEnumerator resetSortingOneImage(float delay)
    {
        yield return new WaitForSeconds(delay);
        oneImageCanvas.sortingOrder = 0;
        oneImageCanvas.overrideSorting = false;
    }

    /// <summary>
    /// blurLevel is a fraction scaled into the shader's _Size. For example, 0.5 with a rush time of
    /// 20 gives 10, and with the default 14 gives 7.
    /// </summary>
    public void setBlurLevel(float blurLevel)
    {
        oneImageBlur.material.SetFloat("_Size", blurLevel*maxBlurLevel);
    }

    /// <summary>
    /// Same zoom and return as the single picture, for the top-left quadrant. Its start position is
    /// saved at zoom time, overwriting the shared originalPosition.
    /// </summary>
    public void onTopLeftClicked()
    {
        if (!revert)
        {
            originalPosition = topLeftCanvas.transform.position;
            Vector2 position = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 10));
            topLeftCanvas.transform.DOMove(position, 1);
            topLeftCanvas.gameObject.GetComponent<RectTransform>().DOSizeDelta(
                new Vector2(canvas.GetComponent<RectTransform>().sizeDelta.y,
                    canvas.GetComponent<RectTransform>().sizeDelta.x), 1);
            topLeftCanvas.gameObject.GetComponent<RectTransform>()
                .DOLocalRotate(new Vector3(0, 0, -90), 1);
            topLeftCanvas.overrideSorting = true;
            topLeftCanvas.sortingOrder = 32000;
        }
        else
        {
            topLeftCanvas.transform.DOMove(originalPosition, 1);
            topLeftCanvas.gameObject.GetComponent<RectTransform>()
                .DOSizeDelta(new Vector2(originalWidth, originalHeight), 1);
            topLeftCanvas.gameObject.GetComponent<RectTransform>()
                .DOLocalRotate(new Vector3(0, 0, 0), 1);
            StartCoroutine(resetSortingTopLeft(1.0f));
        }

        revert = !revert;
    }

    public IEnumerator resetSortingTopLeft(float delay)
    {
        yield return new WaitForSeconds(delay);
        topLeftCanvas.sortingOrder = 0;
        topLeftCanvas.overrideSorting = false;
    }

    /// <summary>
    /// Top-right counterpart of onTopLeftClicked, paired with its own sort-reset coroutine.
    /// </summary>
    public void onTopRightClicked()
    {
        if (!revert)
        {
            originalPosition = topRightCanvas.transform.position;
            Vector2 position =
                Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 10));
            topRightCanvas.transform.DOMove(position, 1);
            topRightCanvas.gameObject.GetComponent<RectTransform>().DOSizeDelta(
                new Vector2(canvas.GetComponent<RectTransform>().sizeDelta.y,
                    canvas.GetComponent<RectTransform>().sizeDelta.x), 1);
            topRightCanvas.gameObject.GetComponent<RectTransform>()
                .DOLocalRotate(new Vector3(0, 0, -90), 1);
            topRightCanvas.overrideSorting = true;
            topRightCanvas.sortingOrder = 32000;
        }
        else
        {
            topRightCanvas.transform.DOMove(originalPosition, 1);
            topRightCanvas.gameObject.GetComponent<RectTransform>()
                .DOSizeDelta(new Vector2(originalWidth, originalHeight), 1);
            topRightCanvas.gameObject.GetComponent<RectTransform>()
                .DOLocalRotate(new Vector3(0, 0, 0), 1);
            StartCoroutine(resetSortingTopRight(1.0f));
        }

        revert = !revert;
    }

    public IEnumerator resetSortingTopRight(float delay)
    {
        yield return new WaitForSeconds(delay);
        topRightCanvas.sortingOrder = 0;
        topRightCanvas.overrideSorting = false;
    }

    /// <summary>
    /// Bottom-left counterpart of onTopLeftClicked, paired with its own sort-reset coroutine.
    /// </summary>
    public void onBottomLeftClicked()
    {
        if (!revert)
        {
            originalPosition = bottomLeftCanvas.transform.position;
            Vector3 position =
                Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 10));
            bottomLeftCanvas.transform.DOMove(position, 1);
            bottomLeftCanvas.gameObject.GetComponent<RectTransform>().DOSizeDelta(
                new Vector2(canvas.GetComponent<RectTransform>().sizeDelta.y,
                    canvas.GetComponent<RectTransform>().sizeDelta.x), 1);
            bottomLeftCanvas.gameObject.GetComponent<RectTransform>()
                .DOLocalRotate(new Vector3(0, 0, -90), 1);
            bottomLeftCanvas.overrideSorting = true;
            bottomLeftCanvas.sortingOrder = 32000;
        }
        else
        {
            bottomLeftCanvas.transform.DOMove(originalPosition, 1);
            bottomLeftCanvas.gameObject.GetComponent<RectTransform>()
                .DOSizeDelta(new Vector2(originalWidth, originalHeight), 1);
            bottomLeftCanvas.gameObject.GetComponent<RectTransform>()
                .DOLocalRotate(new Vector3(0, 0, 0), 1);
            StartCoroutine(resetSortingBottomLeft(1.0f));
        }

        revert = !revert;
    }

    public IEnumerator resetSortingBottomLeft(float delay)
    {
        yield return new WaitForSeconds(delay);
        bottomLeftCanvas.sortingOrder = 0;
        bottomLeftCanvas.overrideSorting = false;
    }

    /// <summary>
    /// Bottom-right counterpart of onTopLeftClicked, paired with its own sort-reset coroutine.
    /// </summary>
    public void onBottomRightClicked()
    {
        if (!revert)
        {
            originalPosition = bottomRightCanvas.transform.position;
            Vector3 position =
                Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 10));
            bottomRightCanvas.transform.DOMove(position, 1);
            bottomRightCanvas.gameObject.GetComponent<RectTransform>().DOSizeDelta(
                new Vector2(canvas.GetComponent<RectTransform>().sizeDelta.y,
                    canvas.GetComponent<RectTransform>().sizeDelta.x), 1);
            bottomRightCanvas.gameObject.GetComponent<RectTransform>()
                .DOLocalRotate(new Vector3(0, 0, -90), 1);
            bottomRightCanvas.overrideSorting = true;
            bottomRightCanvas.sortingOrder = 32000;
        }
        else
        {
            bottomRightCanvas.transform.DOMove(originalPosition, 1);
            bottomRightCanvas.gameObject.GetComponent<RectTransform>()
                .DOSizeDelta(new Vector2(originalWidth, originalHeight), 1);
            bottomRightCanvas.gameObject.GetComponent<RectTransform>()
                .DOLocalRotate(new Vector3(0, 0, 0), 1);
            StartCoroutine(resetSortingBottomRight(1.0f));
        }

        revert = !revert;
    }

    public IEnumerator resetSortingBottomRight(float delay)
    {
        yield return new WaitForSeconds(delay);
        bottomRightCanvas.sortingOrder = 0;
        bottomRightCanvas.overrideSorting = false;
    }

    /// <summary>
    /// Builds a jar:file URL into the application's assets folder and polls the WWW request in a
    /// loop until it completes, so the caller continues only after the read has finished.
    /// </summary>
    private void loadTexture(String fileName, Image imageToLoad)
    {
        fileName = "Sprites/BoardImages/" + fileName;
        string filePath = Path.Combine("jar:file://" + Application.dataPath + "!assets/", fileName);
        WWW www = new WWW(filePath);
        while (!www.isDone)
        {
            GameManager.instance.debugEvents("Image Panel: Loading");
        }

        if (string.IsNullOrEmpty(www.error))
        {
            GameManager.instance.debugEvents("Loaded");
            // The 640×360 RGB24 size is only a starting allocation; LoadImage resizes the texture
            // to the decoded image. The sprite rect then spans the whole result with a centred
            // pivot.
            Texture2D texture = new Texture2D(640, 360, TextureFormat.RGB24, false);
            texture.LoadImage(www.bytes);
            imageToLoad.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height),
                new Vector2(0.5f, 0.5f));
        }
        else
        {
            // On a read error the message is reported and the Board scene is loaded again.
            Crashlytics.RecordCustomException(nameof(BoardImagePanel), "readErrorInBoardImagePanel", www.error);
            SceneManager.LoadScene("Board");
        }
    }
}
