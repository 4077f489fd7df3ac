/*
 * Holds the player's one active and three passive item slots, triggers the active item's effect,
 * pushes passive bonuses onto the player component, spawns dropped item pickups and draws the item
 * bar. UpdatePassives rebuilds passivesNames from the three slots, and ApplyPassives reads only
 * that list, so UpdatePassives has to run after a slot changes before ApplyPassives can see the
 * change. UseActiveItem stores the item's cooldown on the player. OnGUI subtracts the completed
 * rooms from it to choose a cooldown overlay and a number. Effects are picked by exact,
 * case-sensitive itemName matches, so an unmatched name gets the neutral default.
 */
using UnityEngine;
using System.Collections.Generic;

public class scrInventory : MonoBehaviour {
	
	public scrItem activeItem;
	public scrItem passiveItem1;
	public scrItem passiveItem2;
	public scrItem passiveItem3;
	/// <summary>
	/// Tooltip text for each slot, rebuilt in OnGUI as name, newline and description. It is only
	/// read while its slot is filled.
	/// </summary>
	private string activeDescr;
	private string passive1Descr;
	private string passive2Descr;
	private string passive3Descr;
	
	/// <summary>
	/// Names of the filled passive slots in slot order, as rebuilt by UpdatePassives. Duplicates
	/// stay in the list.
	/// </summary>
	public List<string> passivesNames = new List<string>();
	
	public bool slotSelectionActive;
		
	private PlayerScript playerScript;
	
	/// <summary>
	/// Overlays for 1 to 6 remaining rooms of cooldown, chosen in OnGUI by the remaining count.
	/// cooldownDone is used for zero or less.
	/// </summary>
	public Texture2D cooldown1;
	public Texture2D cooldown2;
	public Texture2D cooldown3;
	public Texture2D cooldown4;
	public Texture2D cooldown5;
	public Texture2D cooldown6;
	public Texture2D cooldownDone;
	/// <summary>
	/// If more than 6 rooms remain, no branch in OnGUI assigns this field, so it keeps the image
	/// from the previous frame, or null before any assignment.
	/// </summary>
	private Texture2D actualCooldownIMG;
	
	/// <summary>
	/// OnGUI lays everything out in this 1280x720 reference space and scales it to the real screen
	/// through GUI.matrix.
	/// </summary>
	private float native_width = 1280f;
	private float native_height = 720f;
	
	public GUISkin skin;
	
	public GameObject itemGOactive;
	public GameObject itemGOpassive;

	/// <summary>
	/// DropItem and OnGUI use this cached reference, so they rely on Start having found an object
	/// tagged Player. UseActiveItem and ApplyPassives look it up again themselves.
	/// </summary>
	void Start () {
		playerScript = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
	}

	void Update () {
	}
	
	/// <summary>
	/// The remaining cooldown is not checked here. Whenever the active slot is filled, activeItemCD
	/// is reset to the item's cooldown before the effect, even if the name is unrecognised.
	/// </summary>
	public void UseActiveItem () {
		playerScript = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
		if(activeItem!=null){
			playerScript.activeItemCD = activeItem.activeCooldown;
			// Tiers of one item differ only in the number passed to the PlayerScript method. The
			// meaning of that number is defined by PlayerScript.
			switch(activeItem.itemName){
				case "Heal Self I":
					playerScript.HealSelf(20);
					break;
				case "Heal Self II":
					playerScript.HealSelf(50);
					break;
				case "Heal Self III":
					playerScript.HealSelf(70);
					break;
				case "Bomb":
					playerScript.PlaceBomb();
					break;
				case "Invincibility I":
					playerScript.BecomeInvincible(250);
					break;
				case "Invincibility II":
					playerScript.BecomeInvincible(500);
					break;
				case "Invincibility III":
					playerScript.BecomeInvincible(1000);
					break;
				case "Turret":
					playerScript.PlaceTurret(20);
					break;
				case "Shield I":
					playerScript.ActivateShield(100);
					break;
				case "Shield II":
					playerScript.ActivateShield(250);
					break;
				case "Shield III":
					playerScript.ActivateShield(500);
					break;
				case "Clone I":
					playerScript.PlaceClone(250);
					break;
				case "Clone II":
					playerScript.PlaceClone(500);
					break;
				case "Clone III":
					playerScript.PlaceClone(1000);
					break;
				case "Stun I":
					playerScript.StunEnemies(4, 3);
					break;
				case "Stun II":
					playerScript.StunEnemies(5, 20);
					break;
				case "Stun III":
					playerScript.StunEnemies(10, 3);
					break;
				default:
					Debug.Log("unknown active item");
					break;
			}
		} else {
			Debug.Log("no active item found yet");
		}
	}
	
	
	public void ApplyPassives() {
		playerScript = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
		if(passivesNames.Contains("Minor Health Regeneration")){
			playerScript.regenFactor = 3;
		} else if(passivesNames.Contains("Major Health Regeneration")) {
			playerScript.regenFactor = 5;
		} else {
			playerScript.regenFactor = 1;
		}
		
		if(passivesNames.Contains("Health Drop Strength I")){
			playerScript.healthDropMod = 3;
		} else if(passivesNames.Contains("Health Drop Strength II")) {
			playerScript.healthDropMod = 5;
		} else {
			playerScript.healthDropMod = 1;
		}
		
		if(passivesNames.Contains("Health Drop Chance I")){
			playerScript.healthDropChance = 3;
		} else if(passivesNames.Contains("Health Drop Chance II")) {
			playerScript.healthDropChance = 5;
		} else {
			playerScript.healthDropChance = 1;
		}
				
		if(passivesNames.Contains("Score Drops I")){
			playerScript.scoreDropMod = 3;
		} else if(passivesNames.Contains("Score Drops II")) {
			playerScript.scoreDropMod = 5;
		} else {
			playerScript.scoreDropMod = 1;
		}
		
		if(passivesNames.Contains("Score Drop Chance I")){
			playerScript.scoreDropChance = 3;
		} else if(passivesNames.Contains("Score Drop Chance II")) {
			playerScript.scoreDropChance = 5;
		} else {
			playerScript.scoreDropChance = 1;
		}
		
		if(passivesNames.Contains("Max Health I")){
			playerScript.addedMaxPlayerHealth = 20;
		} else if(passivesNames.Contains("Max Health II")) {
			playerScript.addedMaxPlayerHealth = 40;
		} else if(passivesNames.Contains("Max Health III")) {
			playerScript.addedMaxPlayerHealth = 60;
		} else {
			playerScript.addedMaxPlayerHealth = 0;
		}
		
		if(passivesNames.Contains("Movement Speed")){
			playerScript.speedFactor = 1.5f;
		} else {
			playerScript.speedFactor = 1;
		}
		
		if(passivesNames.Contains("Shotsize I")){
			playerScript.shotScaleFactor = 1.1f;
		} else if(passivesNames.Contains("Shotsize II")) {
			playerScript.shotScaleFactor = 1.3f;
		} else if(passivesNames.Contains("Shotsize III")) {
			playerScript.shotScaleFactor = 1.5f;
		} else {
			playerScript.shotScaleFactor = 1;
		}
		
		// The three bleed fields are always set as a set from one branch. The neutral branch gives
		// 0 added damage, factor 1 and 0 added gap.
		if(passivesNames.Contains("Bleeding DMG")){
			playerScript.bleedDMGAdded = 1;
			playerScript.bleedDurationFactor = 15;
			playerScript.bleedGapAdded = 0.5f;
		} else if(passivesNames.Contains("Fast Bleeding DMG")){
			playerScript.bleedDMGAdded = 1;
			playerScript.bleedDurationFactor = 10;
			playerScript.bleedGapAdded = 0.2f;
		} else if(passivesNames.Contains("Strong Bleeding DMG")){
			playerScript.bleedDMGAdded = 5;
			playerScript.bleedDurationFactor = 5;
			playerScript.bleedGapAdded = 1.5f;
		} else {
			playerScript.bleedDMGAdded = 0;
			playerScript.bleedDurationFactor = 1;
			playerScript.bleedGapAdded = 0.0f;
		}
		
		if(passivesNames.Contains("Shotspeed")){
			playerScript.cdFactor = 0.7f;
		} else {
			playerScript.cdFactor = 1;
		}
		
		if(passivesNames.Contains("Minor Bee-Heal")){
			playerScript.healFactor = 1.5f;
		} else if(passivesNames.Contains("Major Bee-Heal")){
			playerScript.healFactor = 3f;
		} else {
			playerScript.healFactor = 1;
		}
		
		// "No Reinfection" is tested last, so when it is held together with either Slower
		// Reinfection item, the 0.7 or 0.3 value wins over 0.
		if(passivesNames.Contains("Slower Reinfection I")){
			playerScript.reInfectionFactor = 0.7f;
		} else if(passivesNames.Contains("Slower Reinfection II")){
			playerScript.reInfectionFactor = 0.3f;
		} else if(passivesNames.Contains("No Reinfection")){
			playerScript.reInfectionFactor = 0.0f;
		} else {
			playerScript.reInfectionFactor = 1;
		}
		
		if(passivesNames.Contains("Wings of Steel I")){
			playerScript.meleeDMGFactor = 1.5f;
		} else if(passivesNames.Contains("Wings of Steel II")){
			playerScript.meleeDMGFactor = 3f;
		} else {
			playerScript.meleeDMGFactor = 1;
		}
		
		if(passivesNames.Contains("Wings of Awe I")){
			playerScript.meleeRangeFactor = 1.2f;
		} else if(passivesNames.Contains("Wings of Awe II")){
			playerScript.meleeRangeFactor = 2f;
		} else if(passivesNames.Contains("Wings of Awe III")){
			playerScript.meleeRangeFactor = 3f;
		} else {
			playerScript.meleeRangeFactor = 1;
		}
		
		if(passivesNames.Contains("Bomb DMG I")){
			playerScript.bombDMGFactor = 1.5f;
		} else if(passivesNames.Contains("Bomb DMG II")){
			playerScript.bombDMGFactor = 3f;
		} else if(passivesNames.Contains("Bomb DMG III")){
			playerScript.bombDMGFactor = 5f;
		} else {
			playerScript.bombDMGFactor = 1;
		}
		
		if(passivesNames.Contains("Bomb Range I")){
			playerScript.bombRangeFactor = 1.5f;
		} else if(passivesNames.Contains("Bomb Range II")){
			playerScript.bombRangeFactor = 3f;
		} else {
			playerScript.bombRangeFactor = 1;
		}
		
		
		// Neutral factor is 1. Tiers double it each step: 2, 4, 8.
		if(passivesNames.Contains("Guard I")){
			playerScript.roomStartInvincibilityFactor = 2f;
		} else if(passivesNames.Contains("Guard II")){
			playerScript.roomStartInvincibilityFactor = 4f;
		} else if(passivesNames.Contains("Guard III")){
			playerScript.roomStartInvincibilityFactor = 8f;
		} else {
			playerScript.roomStartInvincibilityFactor = 1;
		}
		
		// Unlike most chains here, this one adds an amount, so the neutral value is 0 rather than
		// 1.
		if(passivesNames.Contains("Stun Chance I")){
			playerScript.stunChanceAdded = 0.1f;
		} else if(passivesNames.Contains("Stun Chance II")){
			playerScript.stunChanceAdded = 0.25f;
		} else if(passivesNames.Contains("Stun Chance III")){
			playerScript.stunChanceAdded = 0.5f;
		} else {
			playerScript.stunChanceAdded = 0;
		}
	}

	/// <summary>
	/// Clears the list first so that emptied slots drop out. With all three slots empty, the list
	/// ends up empty and ApplyPassives resets every stat to neutral.
	/// </summary>
	public void UpdatePassives() {
		passivesNames.Clear();
		if(passiveItem1 != null){
			passivesNames.Add(passiveItem1.itemName);
		}
		if(passiveItem2 != null){
			passivesNames.Add(passiveItem2.itemName);
		}
		if(passiveItem3 != null){
			passivesNames.Add(passiveItem3.itemName);
		}
	}
	
	/// <summary>
	/// Picks the prefab by the source item's tag and registers the spawned object with the player
	/// as itemToCollect. It then attaches a new scrItem and copies the name, itemName, description,
	/// icon and tag from the source. Other scrItem fields keep the new component's defaults. This
	/// uses the reference cached in Start.
	/// </summary>
	public void DropItem (scrItem itemToDrop, Vector3 pos) {
		
		GameObject itemGO;
		
		if(itemToDrop.tag == "ActiveItem"){
			itemGO = Instantiate(itemGOactive, pos, Quaternion.identity) as GameObject;
		} else {
			itemGO = Instantiate(itemGOpassive, pos, Quaternion.identity) as GameObject;
		}
		playerScript.itemToCollect = itemGO;
		itemGO.AddComponent<scrItem>();
		
		// Setting a component's name renames its GameObject, so the spawned object takes the
		// source item's name.
		itemGO.GetComponent<scrItem>().name = itemToDrop.name;
		itemGO.GetComponent<scrItem>().itemName = itemToDrop.itemName;
		itemGO.GetComponent<scrItem>().itemDescription = itemToDrop.itemDescription;
		itemGO.GetComponent<scrItem>().itemIcon = itemToDrop.itemIcon;
		itemGO.tag = itemToDrop.tag;
		
	}
	
	
	/// <summary>
	/// The scale matrix maps reference coordinates to the screen. At 1920x1080, rx and ry are 1.5,
	/// so the active icon at x 942 lands at pixel 1413.
	/// </summary>
	void OnGUI() {
		
		float rx = Screen.width / native_width;
		float ry = Screen.height / native_height;
		
		GUI.matrix = Matrix4x4.TRS (new Vector3(0, 0, 0), Quaternion.identity, new Vector3 (rx, ry, 1));
		GUI.skin = skin;
				
		// These skin settings are reset every frame because the active-slot branch below changes
		// the alignment and font size of the same shared skin.
		GUI.skin.label.fontSize = 20;
		GUI.skin.label.alignment = TextAnchor.MiddleLeft;
		
		// A lower depth draws on top. At -5 this bar sits above scrMainGUI, which uses 0 and -2.
		GUI.depth = -5;
		
		// The remaining value is activeItemCD minus completeRoomsSinceItemUse. For example, a
		// cooldown of 3 with 1 room completed gives 2, so cooldown2 is shown and "2" is drawn over
		// the icon.
		if(playerScript.activeItemCD - playerScript.completeRoomsSinceItemUse <= 0){
			actualCooldownIMG = cooldownDone;
		} else if(playerScript.activeItemCD - playerScript.completeRoomsSinceItemUse == 1){
			actualCooldownIMG = cooldown1;
		} else if(playerScript.activeItemCD - playerScript.completeRoomsSinceItemUse == 2){
			actualCooldownIMG = cooldown2;
		} else if(playerScript.activeItemCD - playerScript.completeRoomsSinceItemUse == 3){
			actualCooldownIMG = cooldown3;
		} else if(playerScript.activeItemCD - playerScript.completeRoomsSinceItemUse == 4){
			actualCooldownIMG = cooldown4;
		} else if(playerScript.activeItemCD - playerScript.completeRoomsSinceItemUse == 5){
			actualCooldownIMG = cooldown5;
		} else if(playerScript.activeItemCD - playerScript.completeRoomsSinceItemUse == 6){
			actualCooldownIMG = cooldown6;
		}
		
		if(activeItem != null){
			activeDescr = activeItem.itemName + "\n" + activeItem.itemDescription;
		}
		if(passiveItem1 != null){
			passive1Descr = passiveItem1.itemName + "\n" + passiveItem1.itemDescription;
		}
		if(passiveItem2 != null){
			passive2Descr = passiveItem2.itemName + "\n" + passiveItem2.itemDescription;
		}
		if(passiveItem3 != null){
			passive3Descr = passiveItem3.itemName + "\n" + passiveItem3.itemDescription;
		}
		
		// The icon is drawn first, then an empty label carrying the tooltip, then the larger 76x87
		// cooldown frame over the icon. Order matters for which image ends up on top.
		if(activeItem != null){
			GUI.DrawTexture(new Rect(942, 638, 62, 62), activeItem.itemIcon, ScaleMode.StretchToFill);
			GUI.Label(new Rect(945, 640, 57, 57), new GUIContent(string.Empty, activeDescr));
			GUI.DrawTexture(new Rect(936, 625, 76, 87), actualCooldownIMG, ScaleMode.StretchToFill);
			// Centre alignment and size 30 persist on the skin, so the tooltip label at the end of
			// OnGUI is also drawn with them while a cooldown is running.
			if(playerScript.activeItemCD - playerScript.completeRoomsSinceItemUse > 0){
				GUI.skin.label.alignment = TextAnchor.MiddleCenter;
				GUI.skin.label.fontSize = 30;
				GUI.Label(new Rect(942, 638, 62, 62), (playerScript.activeItemCD - playerScript.completeRoomsSinceItemUse).ToString());
			}
		}
		// Passive slots are spaced 74 reference units apart (x 1034, 1108, 1182). ScaleToFit keeps
		// each icon's aspect ratio, unlike the stretched active icon.
		if(passiveItem1 != null){
			GUI.DrawTexture(new Rect(1034, 638, 62, 62), passiveItem1.itemIcon, ScaleMode.ScaleToFit);
			GUI.Label(new Rect(1036, 640, 57, 57), new GUIContent(string.Empty, passive1Descr));
		}
		if(passiveItem2 != null){
			GUI.DrawTexture(new Rect(1108, 638, 62, 62), passiveItem2.itemIcon, ScaleMode.ScaleToFit);
			GUI.Label(new Rect(1110, 640, 57, 57), new GUIContent(string.Empty, passive2Descr));
		}
		if(passiveItem3 != null){
			GUI.DrawTexture(new Rect(1182, 638, 62, 62), passiveItem3.itemIcon, ScaleMode.ScaleToFit);
			GUI.Label(new Rect(1184, 640, 57, 57), new GUIContent(string.Empty, passive3Descr));
		}
		
		// This draws the item description in the area the tooltip is in, so we can read it.
		GUI.Label(new Rect(1110, 280, 150, 200), GUI.tooltip);
	}
	
}
