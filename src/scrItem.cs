/*
 * Handles picking up an item. An ActiveItem replaces the inventory's active item. A PassiveItem
 * goes into slot 1, 2 or 3, and then the inventory recomputes and applies its passives. The item
 * is hidden and its collider disabled instead of being destroyed, and it is kept across scene
 * loads because the inventory holds it by reference. Whatever item was in the slot before is
 * handed to the inventory to drop at pos. Start must have run first, since it finds the mesh child
 * and the inventory.
 */
using UnityEngine;

public class scrItem : MonoBehaviour {
	
	public string itemDescription;
	public string itemName;
	public int activeCooldown;
	public Texture2D itemIcon;
	public float coolDown;
	private GameObject meshChild;
	
	private scrInventory scrInventory;
	private AudioController audioscript;
	
	
	public scrItem itemToDrop;
	
	
	// Use this for initialization
	void Start () {
		scrInventory = GameObject.Find ("GameLogic").GetComponent<scrInventory>();
		audioscript = GameObject.Find ("SoundObject").GetComponent<AudioController>();
		meshChild = transform.FindChild ("ItemMesh").transform.FindChild ("ItemMeshChild").gameObject;
	}
	
	public void CollectItem(int slot, Vector3 pos){
		
		// Cleared so an item displaced by an earlier pickup is not dropped again.
		itemToDrop = null;
		
		if (this.gameObject.tag == "ActiveItem"){
			if (scrInventory.activeItem != null){
				itemToDrop = scrInventory.activeItem;
			}
			scrInventory.activeItem = this;
			audioscript.Pickup("Active");
			
			meshChild.renderer.enabled = false;
			this.collider.enabled = false;
		}else if (this.gameObject.tag == "PassiveItem"){
			audioscript.Pickup("Passive");
			
			// For slot values other than 1 to 3, nothing is stored and the item stays visible and
			// collidable.
			switch (slot){
				case 1:
				
					if (scrInventory.passiveItem1 != null){
						itemToDrop = scrInventory.passiveItem1;
					}
					
					scrInventory.passiveItem1 = this;
					scrInventory.UpdatePassives();
					scrInventory.ApplyPassives();
					
					meshChild.renderer.enabled = false;
					this.collider.enabled = false;
					break;
				case 2:
				
					if (scrInventory.passiveItem2 != null){
						itemToDrop = scrInventory.passiveItem2;
					}
					
					scrInventory.passiveItem2 = this;
					scrInventory.UpdatePassives();
					scrInventory.ApplyPassives();
					
					meshChild.renderer.enabled = false;
					this.collider.enabled = false;
					break;
				case 3:
				
					if (scrInventory.passiveItem3 != null){
						itemToDrop = scrInventory.passiveItem3;
					}
					
					scrInventory.passiveItem3 = this;
					scrInventory.UpdatePassives();
					scrInventory.ApplyPassives();
					
					meshChild.renderer.enabled = false;
					this.collider.enabled = false;
					break;
				default:
					break;
			}
		}
		
		// Runs for every tag and slot, including pickups that stored nothing.
		DontDestroyOnLoad (this.gameObject);
		
		// Only an item that actually occupied the slot is dropped, at the pickup's position.
		if(itemToDrop != null){
			Debug.Log ("item to drop: " + itemToDrop.name);
			scrInventory.DropItem(itemToDrop, pos);
		}
		
	}
}
