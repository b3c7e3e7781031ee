/*
 * Ball skin shop. MakeShop builds one ball per ShopItem under ballContainer, one unit apart, and
 * BackFromShop destroys them. While inShop is set, Update clamps the container, steps it with the
 * arrow keys, works out focusedItem from its position and enables the play button only for
 * unlocked items. ChooseSkin applies and saves the focused material, and RefreshUnlockableList
 * gives TweenManager the locked items. The chosen skin is kept in PlayerPrefs under "FocusedItem",
 * and each unlock under the item's index as the key.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopController : MonoBehaviour {

    public List<ShopItem> items;
    public ShopItemPrefab shopItemPrefab;
    public GameObject shopCam;
    public Camera mainCam;
    public UIManager uiManager;
    [HideInInspector]
    public int focusedItem;

    
    public GameObject ballContainer;
    public Player player;
    public AdManager adManager;
    private ShopItemPrefab[] balls;
    public TweenManager tweenManager;
    private AudioSource source;
    public Light light;
    
	void Awake () {
        

    }

    void Start () {
        // Restores the last chosen skin at launch; the saved index has to be valid in items.
        focusedItem = PlayerPrefs.GetInt("FocusedItem", 0);
        player.GetComponent<MeshRenderer>().material = items[focusedItem].material;

        source = GetComponent<AudioSource>();
	}

	void Update () {
		
        if (GameController.inShop)
        {
            if (focusedItem < items.Count && focusedItem >= 0)
            {
                uiManager.ballSelectText.text = items[focusedItem].name;
            }
            // The container's local x runs from 0, which shows item 0, to -(Count - 1), which
            // shows the last item: with 6 items, -5 to 0.
            if (ballContainer.transform.localPosition.x < -(items.Count - 1))
                {
                    ballContainer.transform.localPosition = new Vector3(-(items.Count - 1), ballContainer.transform.localPosition.y, ballContainer.transform.localPosition.z);
                }
                else if (ballContainer.transform.localPosition.x > 0)
                {
                    ballContainer.transform.localPosition = new Vector3(0, ballContainer.transform.localPosition.y, ballContainer.transform.localPosition.z);
                }
            if (Input.GetKeyDown(KeyCode.LeftArrow) && focusedItem > 0)
            {
                
                // World x is a whole number only when the container rests on a slot, so a new step
                // is refused while the previous 0.5 s move is still running.
                if (ballContainer.transform.position.x % 1 == 0 && GameController.inShop)
                {
                    
                    // Moving the container one unit right brings the previous item under the
                    // camera.
                    ballContainer.transform.DOMoveX((ballContainer.transform.position.x) + 1, 0.5f);
                items[focusedItem].IsFocused = false;
                focusedItem--;
                items[focusedItem].IsFocused = true;

                }
                
            }

            else if (Input.GetKeyDown(KeyCode.RightArrow) && focusedItem < items.Count-1)
            {
                if (ballContainer.transform.position.x % 1 == 0  && GameController.inShop)
                {
                    ballContainer.transform.DOMoveX((ballContainer.transform.position.x) - 1, 0.5f);
                items[focusedItem].IsFocused = false;
                focusedItem++;
                items[focusedItem].IsFocused = true;
                }
                
                
            }

        

        // focusedItem is worked out from the container's position every frame, so it overrides the
        // arrow key changes above. Example: local x -2.4 rounds to -2, giving item 2.
        focusedItem = (int)(Mathf.Round(ballContainer.transform.localPosition.x) * -1);
                if (focusedItem < items.Count && focusedItem >= 0)
                {
                    items[focusedItem].IsFocused = true;
                }
         
        // Every other item is cleared so only one item is focused at a time.
        for (int i = 0; i < items.Count; i++)
        {
            if (i != focusedItem)
            {
                items[i].IsFocused = false;
            }
        }

        // The clamp earlier in this frame keeps the rounded index within 0 to Count - 1, so this
        // lookup needs no bounds check.
        if (items[focusedItem].IsLocked)
        {
            uiManager.playButton.GetComponent<Button>().interactable = false;
        }else
        {
            uiManager.playButton.GetComponent<Button>().interactable = true;
        }
        }
        
	}

    public void MakeShop()
    {
        if (GameController.isNoAds == 0)
        {
            // The banner is shown only when no-ads has not been bought, the same test AdManager
            // uses before it creates bannerView.
            adManager.bannerView.Show();    
        }
        // BackFromShop turns the light back by +90.
        light.transform.Rotate(new Vector3(0, -90, 0));
        focusedItem = PlayerPrefs.GetInt("FocusedItem", 0);
        // Ball i is placed at the container's x plus i, so this offset puts the saved item at this
        // object's x.
        ballContainer.transform.position = transform.position + new Vector3(-focusedItem, 0, 0);
        if (!GameController.inShop)
        {
            GameController.inShop = true;
            shopCam.SetActive(true);
            uiManager.ballSelectTextContainer.SetActive(true);
            
            items[focusedItem].IsFocused = true;
            
            
            for (int i = 0; i < items.Count; i++)
            {
                // An item is unlocked when its index key holds 1; item 0 is set unlocked on every
                // pass, so it is always available.
                if (PlayerPrefs.GetInt(i.ToString(), 0) == 1)
                {
                items[i].IsLocked = false;
                } else
                {
                items[i].IsLocked = true;
                }
                items[0].IsLocked = false;
                float shopXpos = ballContainer.transform.position.x;
                // Parenting each ball to the container makes moving the container scroll all the
                // balls together.
                var item = Instantiate(shopItemPrefab, new Vector3(shopXpos + i, 600, 6), Quaternion.identity, ballContainer.transform);
                if (!items[i].IsLocked)
                {
                    item.GetComponent<MeshRenderer>().material = items[i].material;
                } 
                else
                {
                    // Locked balls show their locked material instead of the skin.
                    item.GetComponent<MeshRenderer>().material = items[i].lockedMat;
                }
                item.item = items[i];
                
            }
        }
    }

    public void RoundShopPosition()
    {
        ballContainer.transform.localPosition = new Vector3(Mathf.Round(ballContainer.transform.localPosition.x), Mathf.Round(ballContainer.transform.localPosition.y), ballContainer.transform.localPosition.z);
    }

    public void BackFromShop()
    {
        if (GameController.inShop)
        {
            light.transform.Rotate(new Vector3(0, 90, 0));
        GameController.inShop = false;
       
        // MakeShop builds the balls anew on each visit, so this visit's balls go.
        foreach (ShopItemPrefab ball in ballContainer.GetComponentsInChildren<ShopItemPrefab>())
        {
            Destroy(ball.gameObject);
        }
        uiManager.ballSelectTextContainer.SetActive(false);
        shopCam.SetActive(false);
        }
        
    }

    public void ChooseSkin()
    {
        if (GameController.onUnlockPrizeScreen)
        {
            // On the unlock prize screen the item picked by TweenManager is saved right away,
            // before the lock check below.
            focusedItem = TweenManager.pickedItem.ID;
            PlayerPrefs.SetInt("FocusedItem", focusedItem);
                PlayerPrefs.Save();
        }
        // Choosing a locked item changes nothing and the shop stays open.
        if (!items[focusedItem].IsLocked) 
        {

        if (GameController.inShop || GameController.onUnlockPrizeScreen)
        {
            player.GetComponent<MeshRenderer>().material = items[focusedItem].material;
            PlayerPrefs.SetInt("FocusedItem", focusedItem);
            PlayerPrefs.Save();
            // BackFromShop does nothing unless inShop is set, so from the prize screen this call
            // only applies the skin.
            BackFromShop();
        }
        }
        
        
    }

    public void RefreshUnlockableList()
    {
        Debug.Log("refreshing unlockables");
        // The list is cleared and rebuilt, so it matches the IsLocked flags as they stand at this
        // call.
        tweenManager.unlockables.Clear();
            foreach (ShopItem item in items)
        {
            if (item.IsLocked)
            {
                tweenManager.unlockables.Add(item);
            }
        }
        Debug.Log("number of balls unlockable: " + tweenManager.unlockables.Count );
    }
}
