/*
 * Shows one candy shop offer. InitCell caches the child UI, writes the description and price,
 * hooks the buy button and subscribes the cell to the global "UpdateCellInfo" event, so every
 * dispatch of that event re-evaluates it against the shared hallowData. Pressing buy only
 * dispatches "ShopItemBuy" with the item id; the bought state is read back from
 * ShopItemIsAlreadyBuy on the next refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using CommonWorkFlow;

public class HallowShopItem : MonoBehaviour
{
    Button Buy_Btn;
    Text ShopDex_Tex;
    Text btnText;

    Text Text_Finish;
    Text Text_Claim;
  
    GameObject CandyImgTr;


    HallowGoodsInfo _info;

    CEventObj ceobj = new CEventObj();


    public void InitCell(HallowGoodsInfo info)
    {
        _info = info;

         Buy_Btn = transform.Find("Buy_Btn").GetComponent<Button>();
         ShopDex_Tex = transform.Find("ShopDex_Tex").GetComponent<Text>();
         btnText = transform.Find("Buy_Btn/Text").GetComponent<Text>();

        CommonFlowEventMonitor._ins.AddDBEventListener("UpdateCellInfo", UpdateCellInfo);

        Text_Finish  = transform.Find("Buy_Btn/Text_Finish").GetComponent<Text>();

        CandyImgTr = transform.Find("Buy_Btn/Candy").gameObject;

        ShopDex_Tex.text = _info.Des;
        btnText.text = _info.Price.ToString();

        Text_Claim = transform.Find("Buy_Btn/Text_Claim").GetComponent<Text>();
        
        Buy_Btn.onClick.AddListener(BuyItem);

        // Runs only after all four objects it toggles have been found; calling it earlier would
        // hit unassigned fields.
        UiShowIsHad(false);
    }
    

    public void UpdateCellInfo(string key, CEventObj cEvent)
    {
        // Bought state is indexed by item Id, so Id must be a valid index into
        // ShopItemIsAlreadyBuy.
        if (GameAlgorithm.hallowData.ShopItemIsAlreadyBuy[_info.Id]==false)
        {

            // Compares current candy with the price; an equal amount counts as affordable.
            if (GameAlgorithm.hallowData.currentCandyNum >= _info.Price)
            {
                Buy_Btn.image.material = null;
                Buy_Btn.interactable = true;

                Text_Claim.color = new Color(0.98f, 0.77f, 0.35f);
            }
            else
            {
                Text_Claim.color = Color.black;
                Buy_Btn.interactable = false;

                ImageGrey.OnImageGrey(Buy_Btn.image);

                Text_Finish.gameObject.SetActive(true);
            }

            UiShowIsHad(false);
        }
        else
        {
            // Bought items swap the price, candy icon and claim text for the finished label and
            // stay disabled.
            UiShowIsHad(true);
            Buy_Btn.interactable = false;
            ImageGrey.OnImageGrey(Buy_Btn.image);
        }
    }

    /// <summary>
    /// True shows only the finished label; false shows the price, candy icon and claim text
    /// instead.
    /// </summary>
    public void UiShowIsHad(bool isHad)
    {
        Text_Finish.gameObject.SetActive(isHad);
        btnText.gameObject.SetActive(!isHad);

        CandyImgTr.gameObject.SetActive(!isHad);

        Text_Claim.gameObject.SetActive(!isHad);
    }


    public void BuyItem()
    {
        SoundManager.MSoundManager.PlaySound("se", 1f);

        ceobj.ShopitemId = _info.Id;

        CommonFlowEventMonitor._ins.DispatchDBEvent("ShopItemBuy", ceobj);
    }

}
