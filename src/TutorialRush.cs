/*
 * Slides the panel from its starting x to 210 over animTime seconds while raising the blur
 * material's _Size from 0 to 3. Update restarts the slide each time x reaches 210, until
 * onFinalAnimation stops the loop and clears the blur.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TutorialRush : MonoBehaviour {
	public GameObject worchyPanel;
	public Image blurEffect;
	static float finalX = 210.0f;

	float startX;
	public float animTime = 4.0f;

	bool isAnimating = true;

	void Update () {
		if (worchyPanel.transform.localPosition.x >= finalX && isAnimating) {
			DOTween.To(applyX, finalX, 0.0f, 0.0f);
			onStartAnimation ();
		}
	}
	
	void Start () {
		isAnimating = true;
		startX = worchyPanel.transform.localPosition.x;
	}


	public void onStartAnimation () {
		DOTween.To(applyX, startX, finalX, animTime);
		DOTween.To(applyBlur, 0, 3.0f, animTime);
	}

	public void onFinalAnimation() {
		isAnimating = false;
		blurEffect.material.SetFloat("_Size", 0.0f);
	}

	/// <summary>
	/// Ignores values once onFinalAnimation has run, so a blur tween still running cannot undo its
	/// reset to zero.
	/// </summary>
	private void applyBlur(float value) {
		if (isAnimating) {
			blurEffect.material.SetFloat("_Size", value);
		}
	}

	private void applyX(float xParam) {
		worchyPanel.transform.localPosition = new Vector3(xParam, worchyPanel.transform.localPosition.y);
	}
}
