/*
 * Paints one day marker of the daily roulette from a state string. "completed", "current",
 * "empty", "rollback" and "popup" each set a different mix of frame colour, circle sprite and
 * colour, triangle colour and tick, while any other string changes no images. The multiplier and
 * day labels are rewritten afterwards whatever the state.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class SharedDailyRouletteDaypic : MonoBehaviour {
	public Image picFrame;
	public Image circle;
	public Image tick;
	public Image triangle;
	public TextMeshProUGUI multiplier;
	public TextMeshProUGUI dayMultiplier;

	public void setUp(string statusState, int dayNumber, int multiplierNumber, bool isLastOne) {
		switch (statusState) {
			case "completed" :
				this.picFrame.color = new Color32(165, 232, 226, 255);
				this.circle.sprite = Resources.Load<Sprite>("Sprites/Icons/img_circle_55_inShadow");
				this.circle.color = new Color32(165, 232, 226, 255);
				// The triangle is left untouched on the last marker in every state.
				if (!isLastOne) {
					this.triangle.color = new Color32(2, 59, 92, 255);
				}
				this.tick.enabled = true;
				break;
			case "current" :
				this.picFrame.color = new Color32(48, 158, 178, 255);
				this.circle.sprite = Resources.Load<Sprite>("Sprites/Icons/img_circle_55_outShadow");
				this.circle.color = new Color32(255, 245, 68, 255);
				if (!isLastOne) {
					this.triangle.color = new Color32(2, 59, 92, 255);
				}
				this.tick.enabled = false;
				break;
			case "empty" :
				this.circle.sprite = Resources.Load<Sprite>("Sprites/Icons/img_circle_55_inShadow");
				this.tick.enabled = false;
				break;
			case "rollback" :
				Sequence sequence = DOTween.Sequence();
				// The two 0.25 s scale steps make a 0.5 s pulse up to 1.2 and back, matching the
				// wait between rollback steps in SharedDailyRoulette.
				sequence.Append(transform.DOScale(new Vector3(1.2f,1.2f,1f),0.25f));
				sequence.Append(transform.DOScale(new Vector3(1f,1f,1f),0.25f));
				this.picFrame.color = new Color32(255, 255, 255, 255);
				this.circle.sprite = Resources.Load<Sprite>("Sprites/Icons/img_circle_55_inShadow");
				this.circle.color = new Color32(255, 255, 255, 255);
				if (!isLastOne) {
					this.triangle.color = new Color32(255, 255, 255, 255);
				}
				this.tick.enabled = false;
				break;
			/* This state is called just on the second and third panel */
			case "popup" :
				this.picFrame.color = new Color32(48, 158, 178, 255);
				this.circle.sprite = Resources.Load<Sprite>("Sprites/Icons/img_circle_55_outShadow");
				this.circle.color = new Color32(255, 245, 68, 255);
				break;
			default:
				break;
		}
		// Day indexes are zero-based, so dayNumber 0 is labelled with the localized title followed
		// by 1.
		this.multiplier.text = "x" + multiplierNumber.ToString();
		this.dayMultiplier.text = (GameManager.instance.localeGetTextByKey("txt_day_title") + " " + (dayNumber + 1).ToString());
	}
}
