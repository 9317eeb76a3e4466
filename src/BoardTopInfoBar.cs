using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Class resposible for the presentation of the top bar of the game.
/// </summary>
public class BoardTopInfoBar : MonoBehaviour
{
    /// <summary>
    /// The hidden object button.
    /// </summary>
    public GameObject hiddenObjectButton;
    /// <summary>
    /// The label with the text that indicates the words to find
    /// </summary>
    public TextMeshProUGUI wordsToBeFoundLabel;
    /// <summary>
    /// The shape that identifies the current level
    /// </summary>
    public Image levelShapeIcon;
    /// <summary>
    /// The shape that identifies the current level - filled
    /// </summary>
    public Image levelShapeFilledIcon;
    /// <summary>
    /// The shape that identifies the current level - filled over
    /// </summary>
    public Image levelShapeFilledOverIcon;
    /// <summary>
    /// The label with the level number
    /// </summary>
    public TextMeshProUGUI levelNumberLabel;
    /// <summary>
    /// The image with the type of board
    /// </summary>
    public Image levelTypeIcon;
    /// <summary>
    /// The hard currency balance visualization
    /// </summary>
    public TextMeshProUGUI hardCurrencyBalance;
    /// <summary>
    /// The canvas of hard currency.
    /// </summary>
    public Canvas hardCurrencyCanvas;
    /// <summary>
    /// The animation of the hard currency balance when it updates
    /// </summary>
    public Animator hardCurrencyAnimation;
    /// <summary>
    /// The offer panel
    /// </summary>
    public GameObject offerPanel;
    /// <summary>
    /// The offer's countdown
    /// </summary>
    public TextMeshProUGUI offerCountdown;
    /// <summary>
    /// The bool that indicates if it exists an offer running
    /// </summary>
    private bool offers;
    /// <summary>
    /// The offer exprity time
    /// </summary>
    private float offersExpirityTime;
    /// <summary>
    /// The aux timer for offers
    /// </summary>
    private float auxTimerForOffers;
    /// <summary>
    /// The hard currency initial balance.
    /// </summary>
    int initialHardCurrencyBalance;
    /// <summary>
    /// The hard currency final balance.
    /// </summary>
    int finalHardCurrencyBalance;
    /// <summary>
    /// The initial time of hard currency balance update.
    /// </summary>
    float initialTimeOfHardCurrencyBalanceUpdate;

    /// <summary>
    /// Events on object enabled.
    /// </summary>
    void OnEnable()
    {
        // Subscribing on enable and unsubscribing on disable keeps a hidden bar from reacting to
        // balance changes.
        GameManager.hardCurrencyBalanceChanged += hardCurrencyBalanceUpdate;
    }

    /// <summary>
    /// Events on object disabled.
    /// </summary>
    void OnDisable()
    {
        GameManager.hardCurrencyBalanceChanged -= hardCurrencyBalanceUpdate;
    }

    /// <summary>
    /// Events on object destroyed.
    /// </summary>
    void OnDestroy()
    {
        // Removing a handler that is not subscribed does nothing, so this repeat of the OnDisable
        // removal is harmless.
        GameManager.hardCurrencyBalanceChanged -= hardCurrencyBalanceUpdate;
    }

    /// <summary>
    /// Updates this instance in each frame.
    /// </summary>
    void Update()
    {
        //check if it needs to update the hard currency
        if (initialTimeOfHardCurrencyBalanceUpdate > 0)
        {
            // The balance counts up linearly over 3 seconds; Lerp clamps t to 1, so after 3
            // seconds it returns the final balance exactly.
            int valueBalance = (int)Mathf.Lerp(1f * initialHardCurrencyBalance, 1f * finalHardCurrencyBalance, (Time.time - initialTimeOfHardCurrencyBalanceUpdate) / 3);
            hardCurrencyBalance.text = valueBalance.ToString();
            // Ending the animation here stops Update from rewriting the label every frame once the
            // target is reached.
            if (valueBalance >= finalHardCurrencyBalance)
            {
                //make sure it ignores the extra time if it's in the last frame
                hardCurrencyBalance.text = finalHardCurrencyBalance.ToString();
                // A zero start time is the "no animation running" marker, so the animation only
                // starts when Time.time is above zero.
                initialTimeOfHardCurrencyBalanceUpdate = 0;
            }
        }

        //check if it has offers
        if (offers)
        {
            //count until the end of the offer
            auxTimerForOffers += Time.deltaTime;

            // The remaining seconds are truncated to whole seconds and split, for example 3725
            // becomes 1 hour, 2 minutes and 5 seconds.
            int hours = (int)(offersExpirityTime - auxTimerForOffers) / 3600;
            int minutes = ((int)(offersExpirityTime - auxTimerForOffers) % 3600) / 60;
            int seconds = ((int)(offersExpirityTime - auxTimerForOffers) % 3600) % 60;

            // Below one hour the hours field is dropped and the countdown shows mm:ss only.
            if (hours == 0)
            {
                offerCountdown.text = minutes.ToString("00") + ":" + seconds.ToString("00");
            }
            else
            {
                offerCountdown.text = hours.ToString() + ":" + minutes.ToString("00") + ":" + seconds.ToString("00");
            }


            // A negative remainder means the offer ended, so the store is reset and asked whether
            // another offer is running.
            if ((offersExpirityTime - auxTimerForOffers) < 0)
            {
                //update the store if the time expired
                GameManager.instance.storeResetStore();
                // A single-item offer is checked before the general offers, so its expiry date
                // takes precedence.
                if (GameManager.instance.storeIsSingleItemOfferRunning())
                    setOffersActive(GameManager.instance.storeGetSingleItemOfferExridityDate());
                else if (GameManager.instance.storeIsOffersRunning())
                    setOffersActive(GameManager.instance.storeGetOfferExridityDate());
                else
                {
                    // With no offer left the countdown stops and the panel is hidden.
                    offers = false;
                    offerPanel.SetActive(false);
                }

                //check if it's still with offers
                if (offers)
                {
                    // The expiry is set again with the same precedence as above, so a running
                    // single-item offer keeps its own date.
                    setOffersActive(GameManager.instance.storeIsSingleItemOfferRunning() ? GameManager.instance.storeGetSingleItemOfferExridityDate() : GameManager.instance.storeGetOfferExridityDate());
                    // The elapsed timer restarts because offersExpirityTime now holds seconds
                    // counted from this moment.
                    auxTimerForOffers = 0;

                    hours = (int)(offersExpirityTime - auxTimerForOffers) / 3600;
                    minutes = ((int)(offersExpirityTime - auxTimerForOffers) % 3600) / 60;
                    seconds = ((int)(offersExpirityTime - auxTimerForOffers) % 3600) % 60;

                    if (hours == 0)
                    {
                        offerCountdown.text = minutes.ToString("00") + ":" + seconds.ToString("00");
                    }
                    else
                    {
                        offerCountdown.text = hours.ToString() + ":" + minutes.ToString("00") + ":" + seconds.ToString("00");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        //get the level variables
        Level levelAux = GameManager.instance.levelGetCurrentLevelInformation();

        //set the information about the level
        levelShapeFilledOverIcon.sprite = levelShapeIcon.sprite = Resources.Load<Sprite>("Sprites/Shapes/img_mainMenu_shape_" + GameManager.instance.packGetPackShapeID((levelAux.getLevelID() / 1000)));
        levelShapeFilledIcon.sprite = Resources.Load<Sprite>("Sprites/Shapes/img_mainMenu_shape_" + GameManager.instance.packGetPackShapeID((levelAux.getLevelID() / 1000)) + "_filled");

        
        //set the level fill
        //get the current progress for this pack
        float fillPercentagePerPack = GameManager.instance.progressionGetFillAmountPerPack(levelAux.getLevelID() / 1000);
        // A partial fill is kept between 0.2 and 0.85 so that progress never looks empty or
        // finished; exactly 0 and exactly 1 stay unchanged.
        if (fillPercentagePerPack < 1 && fillPercentagePerPack > 0.85f)
            fillPercentagePerPack = 0.85f;
        else if (fillPercentagePerPack > 0 && fillPercentagePerPack < 0.2f)
            fillPercentagePerPack = 0.2f;
        // The fraction is mapped into the shape's own fill range; with limits 0.1 to 0.9, a fill
        // of 0.5 gives 0.5 * 0.8 + 0.1 = 0.5.
        float actualFillAmount = fillPercentagePerPack * (ShapesFillLimit.getMaxFill(GameManager.instance.packGetPackShapeID(levelAux.getLevelID() / 1000)) - ShapesFillLimit.getMinFill(GameManager.instance.packGetPackShapeID(levelAux.getLevelID() / 1000))) + ShapesFillLimit.getMinFill(GameManager.instance.packGetPackShapeID(levelAux.getLevelID() / 1000));

        //override it in case the pack is completed
        if (GameManager.instance.packIsShapeUnlocked(levelAux.getLevelID() / 1000))
            actualFillAmount = 1;
        
        // The Scrollbar size on the shape icon is what shows the fill.
        levelShapeIcon.GetComponent<Scrollbar>().size = actualFillAmount;

        //set the level id
        levelNumberLabel.text = ((levelAux.getLevelID() % 1000) + 1).ToString();
        //set the type
        levelTypeIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_type_50_" + levelAux.getTypeBoard());

        // The start value is written to the label because hardCurrencyBalanceUpdate later parses
        // the label as the animation's starting point.
        hardCurrencyBalance.text = GameManager.instance.playerGetHardCurrencyBalance().ToString();


        // The panel stays hidden unless setOffersActive finds an offer that has not yet expired.
        offerPanel.SetActive(false);
        offers = false;
        if (GameManager.instance.storeIsSingleItemOfferRunning())
            setOffersActive(GameManager.instance.storeGetSingleItemOfferExridityDate());
        else if (GameManager.instance.storeIsOffersRunning())
            setOffersActive(GameManager.instance.storeGetOfferExridityDate());

        //set the initial number of words to find
        if (wordsToBeFoundLabel.text == "xx")
        {
            // The "xx" text is used as a marker, so a count set earlier through
            // wordsToBeFoundUpdate is left in place.
            wordsToBeFoundLabel.text = "x" + levelAux.getNumberOfWordsToFind().ToString();
        }

        //hide the hidden object mode
        hiddenObjectButton.SetActive(false);
    }

    /// <summary>
    /// Configure the offer countdown
    /// </summary>
    /// <param name="expirityDate">Expirity date.</param>
    private void setOffersActive(DateTime expirityDate)
    {
        //check if the offer already expired due to an unsync between the store offers and the damm ui states
        if (expirityDate < DateTime.UtcNow)
        {
            // No countdown is kept for an offer that is already over.
            offers = false;
            offerPanel.SetActive(false);
            return;
        }
        
        offerPanel.SetActive(true);
        // The expiry is turned into seconds from now; Update then counts it down with deltaTime
        // and not the wall clock.
        offersExpirityTime = (float)(expirityDate - DateTime.UtcNow).TotalSeconds;

        int hours = (int)(offersExpirityTime) / 3600;
        int minutes = ((int)(offersExpirityTime) % 3600) / 60;
        int seconds = ((int)(offersExpirityTime) % 3600) % 60;

        // The first display always uses h:mm:ss, even when less than an hour is left.
        offerCountdown.text = hours.ToString() + ":" + minutes.ToString("00") + ":" + seconds.ToString("00");
        offers = true;
    }

    /// <summary>
    /// Update the hard currency balance.
    /// </summary>
    public void hardCurrencyBalanceUpdate()
    {
        // The animation starts from the value on screen, so a change during a running count-up
        // starts again from the shown number.
        initialHardCurrencyBalance = int.Parse(hardCurrencyBalance.text);
        finalHardCurrencyBalance = GameManager.instance.playerGetHardCurrencyBalance();

        //if it's an ADD operation, animate
        if (finalHardCurrencyBalance > initialHardCurrencyBalance)
            initialTimeOfHardCurrencyBalanceUpdate = Time.time;
        else
            hardCurrencyBalance.text = finalHardCurrencyBalance.ToString();
    }

    /// <summary>
    /// Update the count of words to find
    /// </summary>
    public void wordsToBeFoundUpdate()
    {
        // The count is read back from the label by removing the "x" prefix, for example "x5"
        // becomes 4.
        int wordsToFind = int.Parse(wordsToBeFoundLabel.text.Replace("x", string.Empty));
        wordsToFind--;
        wordsToBeFoundLabel.text = "x" + wordsToFind.ToString();
    }

    /// <summary>
    /// Update the count of words to find. This method uses the parameter to update the amount of words.
    /// </summary>
    /// <param name="value">The current amount of words to find</param>
    public void wordsToBeFoundUpdate(int value)
    {
        // Sets the count directly instead of decrementing the shown number.
        wordsToBeFoundLabel.text = "x" + value;
    }

    /// <summary>
    /// Sets the hard currency balance should be over the sorting.
    /// This method is necessary because all the popups originates in a sorting layer under the sorting of the top bar info.
    /// Consequently to place the increased amount of balance over the popups it's necessary to force this method.
    /// </summary>
    /// <param name="overrideSorting">If set to <c>true</c> override sorting.</param>
    public void hardCurrencyBalanceOverrideSorting(bool overrideSorting)
    {
        if (overrideSorting)
        {
            // Sorting order 10 puts the balance above the popups; turning the override off returns
            // it to the parent canvas order.
            hardCurrencyCanvas.overrideSorting = true;
            hardCurrencyCanvas.sortingOrder = 10;
        }
        else
        {
            hardCurrencyCanvas.overrideSorting = false;
        }
    }

    /// <summary>
    /// Calls the respective method of the <see cref="UIManager"/> class when click on top bar.
    /// </summary>
    public void onPauseButtonPressed()
    {
        // The UIManager is found through its tag each time, so exactly one object with that tag
        // has to exist in the scene.
        GameObject panelManager = GameObject.FindGameObjectWithTag("UIManager");
        UIManager uiManagerClass = (UIManager)panelManager.GetComponent(typeof(UIManager));
        uiManagerClass.onTapOnLaunchPausePopUp();	
    }

    /// <summary>
    /// Calls the respective method of the <see cref="UIManager"/> class when click on top bar.
    /// </summary>
    public void onHiddenObjectButtonPressed()
    {
        GameObject panelManager = GameObject.FindGameObjectWithTag("UIManager");
        UIManager uiManagerClass = (UIManager)panelManager.GetComponent(typeof(UIManager));
        uiManagerClass.onTapOnLaunchHiddenObjectPopUp();  
    }

    /// <summary>
    /// Calls the respective method of the <see cref="UIManager"/> class when click on top bar.
    /// </summary>
    public void onLevelAndShapeButtonPressed()
    {
        GameObject panelManager = GameObject.FindGameObjectWithTag("UIManager");
        UIManager uiManagerClass = (UIManager)panelManager.GetComponent(typeof(UIManager));
        uiManagerClass.onTapOnOpenStartLevelPopUp();	
    }

    /// <summary>
    /// Calls the respective method of the <see cref="UIManager"/> class when click on top bar.
    /// </summary>
    public void onShopButtonPressed()
    {
        GameObject panelManager = GameObject.FindGameObjectWithTag("UIManager");
        UIManager uiManagerClass = (UIManager)panelManager.GetComponent(typeof(UIManager));
        uiManagerClass.onTapOnLaunchShopPopUp();  
    }

}
