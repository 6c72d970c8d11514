/*
 * Marks a shop item's animator as sold out according to the saved progress for the current stage.
 * Start caches the Animator. Each StageItem0xInit method switches on SceneWorld.StageKind and
 * reads the save value for that slot. It fires sold_out_trigger once a stocked item's count has
 * reached SceneShop.MaxNumber, or once a costume flag is set.
 */
using UnityEngine;

public class ItemList : MonoBehaviour {

	/// <summary>
	/// Assigned in Start; the StageItem init methods call SetTrigger on it, so they need Start to
	/// have run first.
	/// </summary>
	Animator itemAnimator;

	// Use this for initialization
	void Start () {
		this.itemAnimator = this.GetComponent<Animator>();
		
	}
	
	//アイテム01の初期化。既に買っているならsold outの絵にします
	private void StageItem01Init() {
		switch (SceneWorld.StageKind) {
		case 0:
			// Stocked items count as sold out at MaxNumber or above; for example, a saved count of
			// 99 fires the trigger, and 98 does not.
			if(SaveManager.loadUpTDrink() >= SceneShop.MaxNumber) {
				this.itemAnimator.SetTrigger ("sold_out_trigger");
			}
			break;
		case 1:
			if(SaveManager.loadGetCostume(3)) {
				this.itemAnimator.SetTrigger ("sold_out_trigger");
			}
			break;
		case 2:
			if(SaveManager.loadStand() >= SceneShop.MaxNumber) {
				this.itemAnimator.SetTrigger ("sold_out_trigger");
			}
			break;
		default:
			//得に初期化不要
			break;
		}
	}

	//アイテム02の初期化。既に買っているならsold outの絵にします
	private void StageItem02Init() {
		switch (SceneWorld.StageKind) {
		case 0:
			if(SaveManager.loadHopupTimer() >= SceneShop.MaxNumber) {
				this.itemAnimator.SetTrigger ("sold_out_trigger");
			}
			break;
		case 1:
			if(SaveManager.loadGetCostume(10)) {
				this.itemAnimator.SetTrigger ("sold_out_trigger");
			}			
			break;
		case 2:
			if(SaveManager.loadGetCostume(4)) {
				this.itemAnimator.SetTrigger ("sold_out_trigger");
			}			
			break;
		default:
			//得に初期化不要
			break;
		}
	}

	//アイテム03の初期化。既に買っているならsold outの絵にします
	private void StageItem03Init() {
		switch (SceneWorld.StageKind) {
		case 0:
			if(SaveManager.loadGetCostume(2)) {
				this.itemAnimator.SetTrigger ("sold_out_trigger");
			}
			break;
		case 1:
			if(SaveManager.loadGetCostume(11)) {
				this.itemAnimator.SetTrigger ("sold_out_trigger");
			}			
			break;
		case 2:
			if(SaveManager.loadGetCostume(5)) {
				this.itemAnimator.SetTrigger ("sold_out_trigger");
			}			
			break;
		default:
			//得に初期化不要
			break;
		}
	}
}
