/*
 * Shows an additively loaded purchase screen with a six-slide feature carousel and one
 * unlock-all-levels product sold through Unibill. Start grows the panel and fades in its backdrop.
 * Update advances the carousel every five seconds and closes the screen on Escape. Buy and
 * AlreadyBought show an animated wait label. The store event handlers, attached only while the
 * object is enabled, either set SaveData.UnlockedGame and close, or show a short message. Close
 * reverses the opening animation, destroys the object and clears PurchaseVisible.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Unibill;
using I2.Loc;
using System;

public class Purchase : MonoBehaviour
{
    public static bool PurchaseVisible = false;
    bool Closing;
    public SpriteRenderer Button1;
    public SpriteRenderer Button2;
    public SpriteRenderer Button3;
    public SpriteRenderer Button4;
    public SpriteRenderer Button5;
    public SpriteRenderer Button6;
    public SpriteRenderer ButtonBig;
    public TMPro.TextMeshPro Text;

    public List<Sprite> Sprites = new List<Sprite>();

    public SpriteFadeInOut Black;

    /// <summary>
    /// Carousel index from 0 to 5. It selects a button highlight, a big sprite and a bullet term.
    /// </summary>
    public int ActiveSprite;
    /// <summary>
    /// Seconds left before the carousel advances; reset to 5 on every change.
    /// </summary>
    public float TimeToNext = 5;


    public TMPro.TextMeshPro labelPleaseWait;

    // Use this for initialization
    void Start ()
	{
        ChangeSprites();

        gameObject.transform.localScale=new Vector3(0,0,0);
        LeanTween.scale(gameObject, Vector3.one, 1f).setEase(LeanTweenType.easeOutSine).setOnComplete(FadeInBlack);
        Black.GetComponent<tk2dSprite>().color = new Color(0, 0, 0, 0);
    }

    void FadeInBlack()
    {
        Black.FadeIn();
    }

    public void OnEnable()
    {
        Unibiller.onTransactionsRestored += onTransactionsRestored;
        Unibiller.onPurchaseFailed += onFailed;
        Unibiller.onPurchaseCancelled += onFailed;
        Unibiller.onPurchaseCompleteEvent += onPurchased;
        Unibiller.onPurchaseDeferred += onDeferred;
    }

    public void OnDisable()
    {
        Unibiller.onTransactionsRestored -= onTransactionsRestored;
        Unibiller.onPurchaseFailed -= onFailed;
        Unibiller.onPurchaseCancelled -= onFailed;
        Unibiller.onPurchaseCompleteEvent -= onPurchased;
        Unibiller.onPurchaseDeferred -= onDeferred;
    }
    public void ChangeSprites()
    {
        // Each button's first child acts as its highlight and is active only for the current
        // index.
        Button1.transform.GetChild(0).gameObject.SetActive(ActiveSprite == 0);
        Button2.transform.GetChild(0).gameObject.SetActive(ActiveSprite == 1);
        Button3.transform.GetChild(0).gameObject.SetActive(ActiveSprite == 2);
        Button4.transform.GetChild(0).gameObject.SetActive(ActiveSprite == 3);
        Button5.transform.GetChild(0).gameObject.SetActive(ActiveSprite == 4);
        Button6.transform.GetChild(0).gameObject.SetActive(ActiveSprite == 5);

        // Sprites must hold an entry for every index up to 5.
        ButtonBig.sprite = Sprites[ActiveSprite];

        Text.transform.localScale = Vector3.zero;
        // Terms run from bullet1 to bullet6 for indexes 0 to 5.
        Text.text = LocalizationManager.GetTermTranslation("bullet"+(ActiveSprite + 1), false);
        // Cancelling first stops a running tween when slides change quickly, so the text always
        // grows from zero scale.
        LeanTween.cancel(Text.gameObject);
        LeanTween.scale(Text.gameObject, Vector3.one, 1f).setEase(LeanTweenType.easeOutBack);
    }

    public void NextSprite()
    {
        TimeToNext = 5;
        ActiveSprite++;
        // Wraps after the sixth slide, so 5 becomes 0.
        if (ActiveSprite > 5)
            ActiveSprite = 0;
        ChangeSprites();
    }

    // Update is called once per frame
    void Update ()
	{
	    if (Input.GetKey(KeyCode.Escape))
        {
            Close();
            return;
        }

	    TimeToNext -= Time.deltaTime;

        if (TimeToNext <= 0)
            NextSprite();
    }

    public void Click(tk2dUIItem item)
    {
        // Subtracts one, and NextSprite adds it back. A button with sortingOrder 3 therefore shows
        // index 3 and restarts the timer, and sortingOrder 6 wraps to 0.
        ActiveSprite = item.GetComponent<SpriteRenderer>().sortingOrder - 1;

        NextSprite();
    }

    public static void ShowPurchase()
    {
        PurchaseVisible = true;
        Application.LoadLevelAdditive("purchase");
    }

    public void Close()
    {
        if (!Closing)
        {
            // Set first, so repeated Escape presses start the fade-out only once.
            Closing = true;
            Black.FadeOut(ZoomOut);
        }
    }

    void ZoomOut()
    {
        LeanTween.scale(gameObject, new Vector3(0, 0, 0), 1f).setEase(LeanTweenType.easeInBack).setOnComplete(Die);
    }

    private void Die()
    {
        gameObject.SetActive(false);
        UnityEngine.Object.Destroy(gameObject);
        PurchaseVisible = false;
    }

    public void Buy()
    {

        // With no stored purchase the store flow starts. If one exists, the game unlocks without
        // starting a new purchase.
        if (Unibiller.GetPurchaseCount("unlockalllevels") <= 0)
        {
            Unibiller.initiatePurchase("unlockalllevels", string.Empty);
            ShowPleaseWait();
        }
        else
        {
            Main.main.SaveData.UnlockedGame = true;
            Close();
        }
    }

    public void AlreadyBought()
    {
        ShowPleaseWait();
        Unibiller.restoreTransactions();
    }

    private void onTransactionsRestored(bool success)
    {
        Debug.Log("Transactions restored.");
        StopPleaseWait();

        // The result is judged from the stored purchase count after the restore.
        if (Unibiller.GetPurchaseCount("unlockalllevels") > 0)
        {
            Main.main.SaveData.UnlockedGame = true;
            Close();
        }
        else
        {
            // The wait label shows the result message and is hidden again through Invoke after 3
            // seconds.
            labelPleaseWait.transform.parent.gameObject.SetActive(true);
           labelPleaseWait.text = LocalizationManager.GetTermTranslation("nopurchase", false);
            Invoke("StopPleaseWait", 3f);
        }
    }

    /// <summary>
    /// This will be called after a successful non-consumable purchase.
    /// </summary>
    /// <param name="e"> Event.</param>
    private void onPurchased(PurchaseEvent e)
    {
        StopPleaseWait();
        Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
        Debug.Log("Receipt received.");

        Debug.Log(string.Format("{0} has now been purchased {1} times.", e.PurchasedItem.name, Unibiller.GetPurchaseCount(e.PurchasedItem)));

        Main.main.SaveData.UnlockedGame = true;
        Close();
    }

    private void onDeferred(PurchasableItem item)
    {
        // StopPleaseWait runs first, so the dot coroutine is stopped and cannot overwrite the
        // message written next.
        StopPleaseWait();
        Debug.Log("Purchase deferred blud: " + item.Id);
        labelPleaseWait.transform.parent.gameObject.SetActive(true);
       labelPleaseWait.text = LocalizationManager.GetTermTranslation("waitapproval", false);
        Invoke("StopPleaseWait", 2f);
    }
    
    private void onFailed(PurchasableItem item)
    {
        StopPleaseWait();
        Debug.Log("Purchase failed: " + item.Id);
        labelPleaseWait.transform.parent.gameObject.SetActive(true);
       labelPleaseWait.text = LocalizationManager.GetTermTranslation("purchasefailed", false);
        Invoke("StopPleaseWait", 3f); 
    }

	public void ShowPleaseWait()
    {
        labelPleaseWait.transform.parent.gameObject.SetActive(true);
        StartCoroutine("UpdatePleaseWaitLabel");
    }

    public void StopPleaseWait()
    {
        // Undoes the partial reveal the coroutine left before the label is hidden.
        labelPleaseWait.maxVisibleCharacters = -1;
        labelPleaseWait.transform.parent.gameObject.SetActive(false);
        // Stopped by the same string name it was started with, which Unity requires for coroutines
        // started by name.
        StopCoroutine("UpdatePleaseWaitLabel");
    }

    public IEnumerator UpdatePleaseWaitLabel()
    {
        var w8String = LocalizationManager.GetTermTranslation("pleasewait", false) + "...";
        labelPleaseWait.text = w8String;

        while (true)
        {
            // Shows the text without its three dots, then adds one dot every 0.1 seconds. For a
            // 14-character string that is 11, 12, 13 and 14 characters, repeating until stopped.
            labelPleaseWait.maxVisibleCharacters = w8String.Length - 3;
            yield return new WaitForSeconds(0.1F);
            labelPleaseWait.maxVisibleCharacters = w8String.Length - 2;
            yield return new WaitForSeconds(0.1F);
            labelPleaseWait.maxVisibleCharacters = w8String.Length - 1;
            yield return new WaitForSeconds(0.1F);
            labelPleaseWait.maxVisibleCharacters = w8String.Length;
            yield return new WaitForSeconds(0.1F);
        }
    }
}
