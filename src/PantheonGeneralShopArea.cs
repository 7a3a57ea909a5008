/*
 * Runs the pantheon shop: one shop panel per god, a shared description panel for the selected tier
 * upgrade or consumable, and the purchase itself. A god's activation arrives through
 * PantheonEvents.OnActivateGod and opens that god's panel. A tier or consumable selection arrives
 * through OnActivateTier or OnActivateConsumable and stores the price, the purchase kind and the
 * consumable for BuySelectedItem, so one of those events must come before a purchase. Deactivation
 * events close the matching panel and the description panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;
using SmartLocalization;

public class PantheonGeneralShopArea : MonoBehaviour {

	public GameObject zeusShopPanel;
	public GameObject hermesShopPanel;
	public GameObject aphroditeShopPanel;
	public GameObject apolloShopPanel;
	public GameObject aresShopPanel;
	public GameObject artemisShopPanel;
	public GameObject athenaShopPanel;
	public GameObject demeterShopPanel;
	public GameObject dionysusShopPanel;
	public GameObject hadesShopPanel;
	public GameObject poseidonShopPanel;
	public GameObject hephaestusShopPanel;

	public GameObject tierDescriptionPanel;
	public GameObject tierDescriptionLabel;
	public GameObject tierDescriptionBuyLabel;
	public GameObject tierDescriptionBuyButton;
	public GameObject tierDescriptionBuyCostLabel;

    public AudioClip purchaseSound;

    public OutOfWool outOfWoolPanel;
	
	/// <summary>
	/// The shop panel currently shown; ActivatePanel hides the previous one, so only one is open
	/// through it at a time.
	/// </summary>
	private GameObject activePanel;

	/// <summary>
	/// Set by the last tier or consumable selection and read by BuySelectedItem. A non-buyable tier
	/// sets isBuyingTierUpgrade but keeps the previous price, and its buy button is hidden then.
	/// </summary>
	private int priceOfSelectedBuyable;
	private bool isBuyingTierUpgrade;
	private ConsumableTypes selectedConsumable;

    public GameObject zeusPopupPanel;
	
	public void Awake(){
		PantheonEvents.OnActivateGod += HandleOnActivateGod;
		PantheonEvents.OnDeactivateGod += HandleOnDeactivateGod;
		PantheonEvents.OnActivateTier += HandleOnActivateTier;
		PantheonEvents.OnActivateConsumable += HandleOnActivateConsumable;
    }

    public void OnDestroy(){
       	PantheonEvents.OnActivateGod -= HandleOnActivateGod;
       	PantheonEvents.OnDeactivateGod -= HandleOnDeactivateGod;
       	PantheonEvents.OnActivateTier -= HandleOnActivateTier;
	   	PantheonEvents.OnActivateConsumable -= HandleOnActivateConsumable;
    }
	
	public void DeactivatePanel(GameObject panel){		
		if (panel.activeSelf){
			panel.SetActive(false);
		}
		
		// activePanel is cleared only when it is the shop panel just hidden.
		if (activePanel == panel && (activePanel == zeusShopPanel || activePanel == hermesShopPanel || activePanel == aphroditeShopPanel || 
		    activePanel == apolloShopPanel || activePanel == aresShopPanel || activePanel == artemisShopPanel ||
		    activePanel == athenaShopPanel || activePanel == demeterShopPanel || activePanel == dionysusShopPanel ||
		    activePanel == hadesShopPanel || activePanel == poseidonShopPanel || activePanel == hephaestusShopPanel )){
			activePanel = null;
		}
	}
	
	public void ActivatePanel(GameObject panel){
		ActivatePanel(panel, true);
	}
	
	/// <summary>
	/// The fireOnActivateOnGod flag lets the event handler reuse this method without raising
	/// OnActivateGod again, which would call back into HandleOnActivateGod.
	/// </summary>
	public void ActivatePanel(GameObject panel, bool fireOnActivateOnGod){
	    if (!gameObject.activeSelf){
			gameObject.SetActive(true);
		}
		
		// Asking again for the panel already open returns at once, and no event is fired.
		if (activePanel != null){	
			if (activePanel == panel){
				return;
			}
			else{
				activePanel.SetActive(false);
			}
		}
		
		panel.SetActive(true);
		activePanel = panel;
	
		if (fireOnActivateOnGod){
			// The panel must carry a PantheonGodShopArea, whose god is sent to the other
			// listeners.
			PantheonEvents.FireOnActivateGod(panel.GetComponent<PantheonGodShopArea>().god);
		}
	}
	
	/// <summary>
	/// Maps the open shop panel back to its god, falling back to Zeus when no shop panel is open.
	/// </summary>
	public God GetSelectedGod(){
		if (activePanel == zeusShopPanel){
			return God.Zeus;
		}
		else if (activePanel == hermesShopPanel){
			return God.Hermes;
		}	
		else if (activePanel == aphroditeShopPanel){
			return God.Aphrodite;
		}	
		else if (activePanel == apolloShopPanel){
			return God.Apollo;
		}	
		else if (activePanel == aresShopPanel){
			return God.Ares;
		}	
		else if (activePanel == artemisShopPanel){
			return God.Artemis;
		}	
		else if (activePanel == athenaShopPanel){
			return God.Athena;
		}	
		else if (activePanel == demeterShopPanel){
			return God.Demeter;
		}	
		else if (activePanel == dionysusShopPanel){
			return God.Dionysus;
		}	
		else if (activePanel == hadesShopPanel){
			return God.Hades;
		}	
		else if (activePanel == poseidonShopPanel){
			return God.Poseidon;
		}	
		else if (activePanel == hephaestusShopPanel){
			return God.Hephaestus;
		}
		else{
			return God.Zeus;
		}
	}
	
	public void BuySelectedItem(){
		// A balance equal to the price is enough; only a strictly smaller one opens the
		// out-of-wool panel, without pausing.
		if (IOManager.PlayerStatistics.Wool < priceOfSelectedBuyable) {
			outOfWoolPanel.Open(true);
		}
		else{

            if (purchaseSound != null)
            {
                AudioSource.PlayClipAtPoint(purchaseSound, new Vector3());
            }
            
			if (isBuyingTierUpgrade){
				GodPower godPower = IOManager.PlayerStatistics.GetGodPower(GetSelectedGod());
				IOManager.PlayerStatistics.UnlockNextGodTier(GetSelectedGod());
                //if its a first level tier upgrade, display the zeus monitor popup.
                if (godPower.Level == 1)
                {
                    // Turning the popup off and on makes Unity run its OnEnable again even if it
                    // was already showing. The PlayerPrefs flag is written in between, before it
                    // is re-enabled.
                    zeusPopupPanel.SetActive(false);
                    PlayerPrefs.SetInt(Unlockables.GetPlayerPrefsKey(UnlockableType.ZeusPopup), 1);
                    zeusPopupPanel.SetActive(true);
                }                
			}
			else{
				IOManager.PlayerStatistics.AddConsumable(selectedConsumable, 1);
			}
			// Wool is deducted after the item is granted, then the new balance is broadcast and
			// everything saved.
			IOManager.PlayerStatistics.Wool -= priceOfSelectedBuyable;
			PantheonEvents.FireOnChangeWoollet(IOManager.PlayerStatistics.Wool);
            IOManager.Save();

			// Refreshes each active object tagged PantheonTier; one may hold a tier, a consumable
			// or neither, so both components are checked.
			GameObject[] tierButtons = GameObject.FindGameObjectsWithTag("PantheonTier");		
			foreach(GameObject go in tierButtons){
				if (go.activeSelf){
                    PantheonGodTier godTier = go.GetComponent<PantheonGodTier>();
                    PantheonGodConsumable godConsumable = go.GetComponent<PantheonGodConsumable>();
                    
                    if (godTier){
                        godTier.UpdateIconBackground();
                    }
                    
                    if (godConsumable){
                        godConsumable.UpdateDetails();
                    }
				}
			}
			
			// A tier purchase closes the description panel, while a consumable purchase leaves it
			// open with its buy button.
			if (isBuyingTierUpgrade){
				tierDescriptionPanel.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Shows the tier's description and cost; the buy button and label appear only for buyable
	/// tiers, and the price is stored only then.
	/// </summary>
	private void HandleOnActivateTier(TierDetails tierDetails){
		isBuyingTierUpgrade = true;
		
		if (tierDetails.isBuyable){
			tierDescriptionBuyLabel.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("PantheonBuy?");
			tierDescriptionBuyButton.SetActive(true);
			tierDescriptionBuyLabel.SetActive(true);
			priceOfSelectedBuyable = tierDetails.woolCost;
		}
		else{
			tierDescriptionBuyButton.SetActive(false);
			tierDescriptionBuyLabel.SetActive(false);
		}
		
		// The cost is formatted with the culture of the currently loaded language.
		tierDescriptionBuyCostLabel.GetComponent<Text>().text = string.Format(CultureInfo.GetCultureInfo(LanguageManager.Instance.CurrentlyLoadedCulture.languageCode), 
		"{0:}", tierDetails.woolCost);
		tierDescriptionLabel.GetComponent<Text>().text = tierDetails.description;		
		tierDescriptionPanel.SetActive(true);
	}

	/// <summary>
	/// Consumables always get the buy controls, so they are shown with no buyable check.
	/// </summary>
	private void HandleOnActivateConsumable(string description, ConsumableTypes consumable, int woolCost){
		isBuyingTierUpgrade = false;
		selectedConsumable = consumable;
		tierDescriptionBuyLabel.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("PantheonBuy?");
		tierDescriptionBuyButton.SetActive(true);
		tierDescriptionBuyLabel.SetActive(true);
		priceOfSelectedBuyable = woolCost;
		tierDescriptionBuyCostLabel.GetComponent<Text>().text = string.Format(CultureInfo.GetCultureInfo(LanguageManager.Instance.CurrentlyLoadedCulture.languageCode),
		"{0:}", woolCost);
		tierDescriptionLabel.GetComponent<Text>().text = description;
		tierDescriptionPanel.SetActive(true);
	}	
	
	/// <summary>
	/// Hides the description panel first, then the god's shop panel; a value outside the listed
	/// cases only hides the description.
	/// </summary>
	private void HandleOnDeactivateGod(God god){
		tierDescriptionPanel.SetActive(false);
		
		switch (god){
		case God.Zeus:
			DeactivatePanel(zeusShopPanel);
			break;
		case God.Hermes:
			DeactivatePanel(hermesShopPanel);
			break;
		case God.Aphrodite:
			DeactivatePanel(aphroditeShopPanel);
			break;
		case God.Apollo:
			DeactivatePanel(apolloShopPanel);
			break;
		case God.Ares:
			DeactivatePanel(aresShopPanel);
			break;
		case God.Artemis:
			DeactivatePanel(artemisShopPanel);
			break;
		case God.Athena:
			DeactivatePanel(athenaShopPanel);
			break;
		case God.Demeter:
			DeactivatePanel(demeterShopPanel);
			break;
		case God.Dionysus:
			DeactivatePanel(dionysusShopPanel);
			break;
		case God.Hades:
			DeactivatePanel(hadesShopPanel);
			break;
		case God.Poseidon:
			DeactivatePanel(poseidonShopPanel);
			break;
		case God.Hephaestus:
			DeactivatePanel(hephaestusShopPanel);
			break;
		}
	}
	
	/// <summary>
	/// Opens the panel without firing, since this handler already runs inside OnActivateGod.
	/// </summary>
	private void HandleOnActivateGod(God god){		
		if (!gameObject.activeSelf){
			gameObject.SetActive(true);
		}
		
		switch (god){
		case God.Zeus:
			ActivatePanel(zeusShopPanel, false);
			break;
		case God.Hermes:
			ActivatePanel(hermesShopPanel, false);
			break;
		case God.Aphrodite:
			ActivatePanel(aphroditeShopPanel, false);
			break;
		case God.Apollo:
			ActivatePanel(apolloShopPanel, false);
			break;
		case God.Ares:
			ActivatePanel(aresShopPanel, false);
			break;
		case God.Artemis:
			ActivatePanel(artemisShopPanel, false);
			break;
		case God.Athena:
			ActivatePanel(athenaShopPanel, false);
			break;
		case God.Demeter:
			ActivatePanel(demeterShopPanel, false);
			break;
		case God.Dionysus:
			ActivatePanel(dionysusShopPanel, false);
			break;
		case God.Hades:
			ActivatePanel(hadesShopPanel, false);
			break;
		case God.Poseidon:
			ActivatePanel(poseidonShopPanel, false);
			break;
		case God.Hephaestus:
			ActivatePanel(hephaestusShopPanel, false);
			break;
		}
	}
}
