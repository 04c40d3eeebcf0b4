 /*
  * Holds the materials, name, skills and price of one selectable player, and reads its level from
  * the product lists in the shared GUIManager.
  */
 using UnityEngine;
 using UnityEngine.UI;
 
 public class CharacterCustomize : MonoBehaviour {
 	public Material UniformMaterial;
 	public Material BootsMaterial;
 	public string PlayerName;
 	public int PlayerLevel;
 	public string ProductID;
 	public string PlayerSkill1;
 	public string PlayerSkill2;
 	public string PlayerSkill3;
 	public string PlayerSkill4;
 	public int PlayerPrice; 
 	public string PlayerCurrency;
 	public int[] SkillASet;
 	public int[] SkillBSet;
 	public int[] SkillCSet;
 	public GameObject UniformObject, BootRObject, BootLObject;
 	public Material AwayUniformMaterial, AwayBootsMaterial;
 
 	private GUIManager guiManager;
 
 	// Use this for initialization
 	void Start () {
 		guiManager = GUIManager.instance;
 	}
 	
 	/// <summary>
 	/// Resets the level to zero, then looks for this ProductID in ProductIDs and parses the entry
 	/// at the same index in ProductLevels. With duplicate IDs the last match wins, and no match
 	/// leaves zero. Start must have run first so that guiManager is set.
 	/// </summary>
 	public void UpdatePlayerLevel () {
 		PlayerLevel = 0;
 		for(int ctr = 0; ctr < guiManager.ProductIDs.Count; ctr++) {
 			if(guiManager.ProductIDs[ctr] == ProductID) {
 				PlayerLevel = int.Parse(guiManager.ProductLevels[ctr]);
 			}
 		}
 	}
 }
