/*
 * Runs the prize-reveal sequence with DOTween animations and then applies its reward.
 * JumpandExpand bobs a prize until GameController.hasOpenedPrize becomes true. PrizeOpen grows,
 * shakes and enlarges the object tagged "Prize", destroys it, and then, depending on the
 * prize-screen flags, pays coins through OpenCoinPrize or unlocks a random shop item through
 * UnlockPrize. Coins and unlocks are written to PlayerPrefs as soon as they are granted. The
 * manager references are looked up in Start, so these methods depend on Start having already run.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TweenManager : MonoBehaviour
{
    UIManager uiManager;

    public List<ShopItem> unlockables;

    public ShopItemPrefab shopItemPrefab;
    ShopController shopController;

    /// <summary>
    /// Static, so other classes can read the most recently unlocked item without a reference to
    /// this instance.
    /// </summary>
    public static ShopItem pickedItem;

    /// <summary>
    /// Holds the last amount rolled by AddCoins, and the doubling branch of OpenCoinPrize reuses
    /// it.
    /// </summary>
    public int coins;

    SoundManager sManager;

    // Start is called before the first frame update
    void Start()
    {
        uiManager = FindObjectOfType<UIManager>();
        shopController = FindObjectOfType<ShopController>();
        sManager = FindObjectOfType<SoundManager>();

    }

    public IEnumerator JumpandExpand(GameObject prize)
    {
        // The loop checks the flag once every 2.5 seconds and stops only after OpenCoinPrize sets
        // hasOpenedPrize at the end of its animation.
        while(GameController.hasOpenedPrize == false)
        {
            if(prize != null)
            {
                // Each cycle rises 1 unit over 0.1s, punches the scale for 0.5s, then drops 1 unit
                // from wherever it is at that point, so about 0.7s of motion falls inside each
                // 2.5s wait.
                prize.transform.DOMoveY(prize.transform.position.y + 1, 0.1f).OnComplete(delegate
                {
                    prize.transform.DOPunchScale(new Vector3(0.02f, 0.02f, 0.02f), 0.5f, 1, 0f).OnComplete(delegate
                    {
                        prize.transform.DOMoveY(prize.transform.position.y - 1, 0.1f);
                    });
                });

            }

            yield return new WaitForSeconds(2.5f);

        }

        
    }

    public IEnumerator PrizeOpen()
    {
        // The coroutine returns after one frame, while the reward code inside the nested callbacks
        // runs about 1.5s later (0.25 + 1 + 0.25).
        GameObject prize = GameObject.FindGameObjectWithTag("Prize");

        prize.transform.DOScale(new Vector3(0.12f, 0.12f, 0.12f), 0.25f).OnComplete(delegate
        {
            prize.transform.DOShakePosition(1f, 0.25f, 100, 45f, false, false).OnComplete(delegate
        {
            prize.transform.DOScale(new Vector3(2f, 2f, 2f), 0.25f).OnComplete(delegate
            {
                //check sounds on

                if (GameController.soundOn == 1)
                {
               
                    sManager.GetComponent<AudioSource>().PlayOneShot(sManager.clips[3], 10);
                }

                if (prize)
                {
                    Destroy(prize);
                }

                // The two flags are checked separately, so if both are set, both rewards are
                // granted.
                if (GameController.onPrizeScreen)
                {
                    OpenCoinPrize();
                    Debug.Log("opened coin prize");
                }

                if (GameController.onUnlockPrizeScreen)
                {
                    UnlockPrize();
                    Debug.Log("unlocked a prize");
             
                }


            });
        });
        });
        yield return null;
    }

    public int AddCoins()
    {
        // The float roll is truncated by the cast, so 49.7 becomes 49 and the result falls between
        // 30 and 50.
        coins = (int)Random.Range(30f, 50f);

        GameController.money += coins;

		PlayerPrefs.SetInt("Money", GameController.money);
		PlayerPrefs.Save();

        return coins;
    }

    public void OpenCoinPrize()
    {
        // With doubling, the stored coins are added to money a second time. For example, 40 from
        // an earlier roll adds another 40 to the balance, and the text shows 80.
        if (uiManager.gotDoubleCoins)
        {
            GameController.money += coins;
            coins *= 2;
            uiManager.prizeText.text = coins.ToString();
            PlayerPrefs.SetInt("Money", GameController.money);
            PlayerPrefs.Save();

            uiManager.doubleBar.SetActive(false);
        }

        else
        {
            int payout = AddCoins();

            // One flying coin is spawned for every three coins won. A payout of 40 gives
            // floor(13.33), which is 13 coins, each appearing at the screen centre.
            float flyingCoins = Mathf.Floor(payout/3f);

            for (int i = 0; i < flyingCoins; i++)
            {
                Instantiate(uiManager.coin, new Vector3(UIManager.cam.pixelWidth / 2f, UIManager.cam.pixelHeight / 2f, 0), Quaternion.identity, uiManager.GetComponentInChildren<Canvas>().transform);
            }

  
            uiManager.prizeTextContainer.SetActive(true);
            uiManager.prizeText.text = payout.ToString();
            uiManager.mMoney.transform.DOScale(new Vector3(2, 2, 2), 1);
            uiManager.prizeText.transform.DOScale(new Vector3(3.5f, 3.5f, 3.5f), 0.5f).OnComplete(delegate
                {
                    uiManager.prizeText.transform.DOScale(new Vector3(2.5f, 2.5f, 2.5f), 1).OnComplete(delegate 
                    
                    {
                        // Setting this about 1.5s after the text animation starts ends the
                        // JumpandExpand loop.
                        GameController.hasOpenedPrize = true;

                        uiManager.mMoney.transform.DOScale(new Vector3(1, 1, 1), 0.75f);
                        uiManager.MoveBars();
                        uiManager.RestoreButton(uiManager.playButton);
                    });

                }
            );
        }

    }

    public void UnlockPrize()
    {
        // Subtracts 100 as the unlock cost, and the new balance is saved only after an item has
        // been picked.
        GameController.money -= 100;

        PickItemToUnlock();
        PlayerPrefs.SetInt("Money", GameController.money);
		PlayerPrefs.Save();
		
    

    }


    public void PickItemToUnlock()
    {
        ShopItemPrefab unlockedItem = Instantiate(shopItemPrefab, new Vector3(2.6f, 16f, -5.6f), Quaternion.identity);
        uiManager.ballSelectTextContainer.SetActive(true);
        // The integer Range excludes the upper bound, so any index from 0 to Count-1 can be
        // chosen. An empty list gives 0, and indexing it throws.
        int rand = Random.Range(0, unlockables.Count);
        pickedItem = unlockables[rand];
        // A shop item's ID is its index in items.
        shopController.items[pickedItem.ID].IsLocked = false;
        uiManager.ballSelectText.text = pickedItem.name;
        unlockedItem.GetComponent<MeshRenderer>().material = pickedItem.material;
        uiManager.MoveBars();
        uiManager.RestoreButton(uiManager.playButton); //make sure to restore play button after closing

        shopController.RefreshUnlockableList();

        //saving 
        PlayerPrefs.SetInt(pickedItem.ID.ToString(), 1);
        PlayerPrefs.Save();





    }






}
