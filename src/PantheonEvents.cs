/*
 * Static event hub for the pantheon screen; each Fire method raises its event only when it has
 * subscribers, so callers need no null check. The events are static and outlive scene objects, so
 * the subscribers shown add handlers in Awake and remove them in OnDestroy. ResetEvents drops the
 * subscribers of the events it names in one step. OnActivateGod is the central signal: PantheonGod
 * raises it, and GodsPanel, PantheonGeneralShopArea and the other PantheonGod instances react to
 * it.
 */
using UnityEngine;

public class PantheonEvents : MonoBehaviour {

	/// <summary>
	/// Shared by OnActivateGod and OnDeactivateGod.
	/// </summary>
	public delegate void ActivateGodAction(God god);
	public static event ActivateGodAction OnActivateGod;
	public static event ActivateGodAction OnDeactivateGod;
	
	public delegate void ActivateTierAction(TierDetails tierDetails);
	public static event ActivateTierAction OnActivateTier;
	
	public delegate void ChangeWoolletAction(int newWoolValue);
	public static event ChangeWoolletAction OnChangeWoollet;
	
	/// <summary>
	/// Carries the already localized description, the consumable kind and its price, which the shop
	/// stores for a later purchase.
	/// </summary>
	public delegate void ActivateConsumableAction(string description, ConsumableTypes consumable, int woolCost);
	public static event ActivateConsumableAction OnActivateConsumable;
	
	public delegate void ActivateLockedLevelAction(God god, int level, string lockDescription);
	public static event ActivateLockedLevelAction OnActivateLockedLevel;		

	public delegate void NewLastUnlockedLevelFoundAction(WorldMapLevel worldMapLevel);
	public static event NewLastUnlockedLevelFoundAction OnNewLastUnlockedLevelFound;
	
	public delegate void WoolPackAction(WoolPack woolpack);
	public static event WoolPackAction OnPurchaseWoolpack;

	/// <summary>
	/// Assigning null removes every handler of an event at once, which a static event allows only
	/// inside its declaring class.
	/// </summary>
	public static void ResetEvents(){
		OnActivateGod = null;
		OnDeactivateGod = null;
		OnActivateTier = null;
		OnChangeWoollet = null;
		OnActivateConsumable = null;
		OnActivateLockedLevel = null;
		OnNewLastUnlockedLevelFound = null;		
	}
		
	public static void FireOnActivateGod(God god){
		if (OnActivateGod != null){
			OnActivateGod(god);
		}		
	}

	public static void FireOnDeactivateGod(God god){
		if (OnDeactivateGod != null){
			OnDeactivateGod(god);
		}		
	}	
	
	public static void FireOnActivateTier(TierDetails tierDetails){
		if (OnActivateTier != null){
			OnActivateTier(tierDetails);
		}		
	}
	
	public static void FireOnChangeWoollet(int newWoolValue){
		if (OnChangeWoollet != null){
			OnChangeWoollet(newWoolValue);
		}		
	}

	public static void FireOnActivateConsumable(string description, ConsumableTypes consumable, int woolCost){
		if (OnActivateConsumable != null){
			OnActivateConsumable(description, consumable, woolCost);
		}
	}

	public static void FireOnActivateLockedLevel(God god, int level, string lockDescription){
		if (OnActivateLockedLevel != null){
			OnActivateLockedLevel(god, level, lockDescription);
		}
	}	
	
	public static void FireOnNewLastUnlockedLevelFound(WorldMapLevel worldMapLevel){
		if (OnNewLastUnlockedLevelFound != null){
			OnNewLastUnlockedLevelFound(worldMapLevel);
		}
	}
	
	public static void FireOnPurchaseWoolPack(WoolPack woolpack){
		if (OnPurchaseWoolpack != null){
			OnPurchaseWoolpack(woolpack);
		}
	}
}
