/*
 * Drives one entry in a character picker. Each frame it shows the character's sprite and fades it
 * by whether it is selected or next, and it shows a lock and a purchase button only for a
 * selected, still-locked character. Pressing the button sends the purchase request up the
 * hierarchy and blocks further purchases, and the store's success, cancel and failure events allow
 * purchasing again. The block is a static flag, so one pending purchase hides the button on every
 * node.
 */
using UnityEngine;

public class CharacterSliderNode : MonoBehaviour 
{	
	public tk2dSprite sprite;
	public tk2dSprite lockSprite;
	
	public ButtonController purchaseButton;
	
	public int characterID;
	
	public bool isSelected;
	public bool isNext;
	
	/// <summary>
	/// Shared by every node; false while a purchase is pending or when the store is unsupported.
	/// </summary>
	static bool purchaseAllowed;
	
	// Use this for initialization
	void Start () {
		/// Initialize purchases..
		if (!StoreManager.IsStoreSupported){
			purchaseAllowed = false;
		}else{
			purchaseAllowed = true;
		}
		
		// Handlers are static, so each is removed before it is added: one copy stays however many
		// nodes start.
		StoreManager.PurchaseSuccess 		-= CharacterBundlePurchased;
		StoreManager.PurchaseCancelled 		-= CharacterBundlePurchaseCancelled;
		StoreManager.PurchaseFailed 		-= CharacterBundlePurchaseFailed;
		StoreManager.PurchaseSuccess 		+= CharacterBundlePurchased;
		StoreManager.PurchaseCancelled 		+= CharacterBundlePurchaseCancelled;
		StoreManager.PurchaseFailed 		+= CharacterBundlePurchaseFailed;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Reassigned every frame, so a changed characterID shows at once.
		sprite.spriteId = characterID;
		lockSprite.renderer.enabled = !PlayerData.IsCharacterUnlocked(characterID) && isSelected;
		Vector3 p = lockSprite.transform.localPosition;
		p.z = -2f;
		lockSprite.transform.localPosition = p;
		
		// This runs every frame, so the button comes back as soon as the shared flag turns true
		// again.
		purchaseButton.gameObject.SetActiveRecursively(!PlayerData.IsCharacterUnlocked(characterID) && isSelected && purchaseAllowed);
		// Update alpha
		Color targetColor = isSelected?Color.white: isNext?new Color(0.4f, 0.4f, 0.4f, 1f): new Color(1f,1f,1f,0f);
		// Covers 12.5% of the remaining gap per frame, so colour changes fade in over several
		// frames instead of snapping.
		sprite.color = Color.Lerp(sprite.color, targetColor, 0.125f);
		
		purchaseButton.Caption = "Claim " + PlayerData.getCharacterBundleName(characterID) + "_" + PlayerData.getCharacterBundlePrice(characterID);
		// Points the button at this object's InitiatePurchase by name with no parameters; the ID
		// comes from characterID instead.
		purchaseButton.Command = "InitiatePurchase";
		purchaseButton.Parameters = string.Empty;
		purchaseButton.TargetObject = gameObject;
	}
	
	void InitiatePurchase ()
	{
		if (purchaseAllowed){
			Logger.Log("Initiating character bundle purchase.." + characterID);
			// The request goes three parents up as a message carrying the ID as text, and the flag
			// then stays false until a store callback sets it back.
			transform.parent.parent.parent.gameObject.SendMessage("purchaseCharacter", characterID.ToString());
			purchaseAllowed = false;
		}
	}
	
	static void CharacterBundlePurchased (StoreKitTransaction t){
		Logger.Log("Character bundle " + t.productIdentifier + " purchased");
		purchaseAllowed = true;
	}

	static void CharacterBundlePurchaseCancelled (string t){
		Logger.Log("Character bundle purchase cancelled: " + t);
		purchaseAllowed = true;
	}

	static void CharacterBundlePurchaseFailed (string t){		
		Logger.Log("Character bundle purchase failed: " + t);
		purchaseAllowed = true;
	}
}
