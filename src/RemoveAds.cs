/*
 * RemoveAds is a slide-in button that sells the "unlockalllevels" item through Unibiller. It
 * starts 350 units off to the side; Update slides it in once CanShowUnlockButton is set, and
 * slides it out and deactivates it once SaveData.UnlockedGame is true. Buy and AlreadyBought show
 * an animated please-wait on BlackMessage and, 2 s later, start the purchase or the restore. The
 * store event handlers, subscribed only while the component is enabled, stop the wait and then
 * either set UnlockedGame or show a localized message.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class RemoveAds : MonoBehaviour
{

    public static bool CanShowUnlockButton;

    public bool Visible;
    private void Start()
    {
        // This offset matches the 350-unit slide tweens in Update, which move the button in and
        // back out by the same distance.
        gameObject.transform.Translate(350, 0, 0);

        // If the game is already unlocked, the button is hidden before it can ever slide in.
        if (Main.main.SaveData.UnlockedGame)
        {
            gameObject.SetActive(false);
        }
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

    private void Update()
    {
        // This is checked every frame, so the slide-out starts from the current position and the
        // OnComplete deactivation is what ends these frames.
        if (Main.main.SaveData.UnlockedGame)
        {
            transform.DOMoveX(transform.position.x + 350, 2).SetEase(Ease.InBounce).OnComplete(() =>
            {
                gameObject.SetActive(false);
            });

            Visible = false;
        }

        // Visible latches true, so the slide-in tween, with its 2 s delay, starts only once per
        // hidden state.
        if (!Visible && CanShowUnlockButton)
        {
            transform.DOMoveX(transform.position.x - 350, 2).SetEase(Ease.OutBounce).SetDelay(2);
            Visible = true;
        }
    }

    public void Buy()
    {
        // When the item is already owned, the game is unlocked directly, without calling the
        // store.
        if (Unibiller.GetPurchaseCount("unlockalllevels") <= 0)
        {
            ShowPleaseWait();
            // The call goes by method name, so CompraAgora must keep that name on this component;
            // the 2 s delay lets the please-wait show first.
            Invoke("CompraAgora", 2f);
        }
        else
        {
            Main.main.SaveData.UnlockedGame = true;
        }
    }

    public void AlreadyBought()
    {
        ShowPleaseWait();
        Invoke("RestauraAgora", 2f);
    }

    public void CompraAgora()
    {
        Unibiller.initiatePurchase("unlockalllevels", string.Empty);
    }

    public void RestauraAgora()
    {
        Unibiller.restoreTransactions();
    }

    private void onTransactionsRestored(bool success)
    {
        Debug.Log("Transactions restored.");

        StopPleaseWait();

        // Ownership is decided from the purchase count, not from the success flag.
        if (Unibiller.GetPurchaseCount("unlockalllevels") > 0)
        {
            Main.main.SaveData.UnlockedGame = true;
        }
        else
        {
            Main.main.BlackMessage.Show(I2.Loc.LocalizationManager.GetTermTranslation("nopurchase"));

            // The earlier StopPleaseWait ends the dots animation; this delayed call hides the
            // "nopurchase" message after 3 s.
            Invoke("StopPleaseWait", 3);
        }
    }

    private void onPurchased(PurchaseEvent e)
    {
        StopPleaseWait();

        Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
        Debug.Log("Receipt: " + e.Receipt);

        Debug.Log(string.Format("{0} has now been purchased {1} times.", e.PurchasedItem.name,
            Unibiller.GetPurchaseCount(e.PurchasedItem)));

        Main.main.SaveData.UnlockedGame = true;
    }

    private void onDeferred(PurchasableItem item)
    {
        StopPleaseWait();

        Debug.Log("Purchase deferred blud: " + item.Id);

        Main.main.BlackMessage.Show(I2.Loc.LocalizationManager.GetTermTranslation("waitapproval"));

        // The "waitapproval" message stays up for 2 s before it is hidden.
        Invoke("StopPleaseWait", 2);
    }

    private void onFailed(PurchasableItem item)
    {
        StopPleaseWait();

        Debug.Log("Purchase failed: " + item.Id);

        Main.main.BlackMessage.Show(I2.Loc.LocalizationManager.GetTermTranslation("purchasefailed"));

        Invoke("StopPleaseWait", 3);
    }

    public void ShowPleaseWait()
    {
        Main.main.BlackMessage.Show(string.Empty);
        // The coroutine is started by name so that StopPleaseWait can stop it with the same
        // string.
        StartCoroutine("UpdatePleaseWaitLabel");
    }

    public void StopPleaseWait()
    {
        // This resets the character limit that the dots animation set, before hiding the message.
        Main.main.BlackMessage.labelBlack.maxVisibleCharacters = -1;
        Main.main.BlackMessage.Hide();
        StopCoroutine("UpdatePleaseWaitLabel");
    }

    public IEnumerator UpdatePleaseWaitLabel()
    {
        // The loop shows the text without its three dots, then with one, two and all three, at 0.1
        // s per step; for a 7-character "Wait..." that is 4, 5, 6 and 7 characters.
        string waitText = I2.Loc.LocalizationManager.GetTermTranslation("pleasewait") + "...";

        Main.main.BlackMessage.labelBlack.text = waitText;
        while (true)
        {
            Main.main.BlackMessage.labelBlack.maxVisibleCharacters = waitText.Length - 3;
            yield return new WaitForSeconds(.1f);
            Main.main.BlackMessage.labelBlack.maxVisibleCharacters = waitText.Length - 2;
            yield return new WaitForSeconds(.1f);
            Main.main.BlackMessage.labelBlack.maxVisibleCharacters = waitText.Length - 1;
            yield return new WaitForSeconds(.1f);
            Main.main.BlackMessage.labelBlack.maxVisibleCharacters = waitText.Length;
            yield return new WaitForSeconds(.1f);;
        }
    }
}
