/*
 * Drives one player's character picker. It steps through CharacterNames with wrap-around and
 * writes the choice into GameController.Players at this PlayerIndex. It also refreshes the name
 * label, mugshot sprite and lock icon, plus a header with both players' names outside tournament
 * menus. The name pair is static and so is shared by both pickers.
 */
using UnityEngine;

public class CharacterListController : MonoBehaviour
{
		public int PlayerIndex;
		
	public Color[] PlayerColors;
		
		public int SelectedCharacterID;

		public string[] CharacterNames;

		public static int UnlockedCharacters = 2;
		public tk2dTextMesh HeaderText;
		public tk2dTextMesh NameView;
		
		private static string[] playerCharNames;
		
		public tk2dSprite mugShot;
		public tk2dSprite lockSymbol;
	public bool tournamentMenu;
		private ButtonController[] buttons;
		// Use this for initialization
		void Start()
		{
				// Applies the player's stored choice first, then steps forward until the
				// inspector's SelectedCharacterID is reached again, so that value ends up selected
				// and written into Players.
				int s = SelectedCharacterID;
			
				playerCharNames = new string[]{ CharacterNames[GameController.Players[0]],
												CharacterNames[GameController.Players[1]] };

				SelectCharacter(GameController.Players[PlayerIndex]);
			
				while (s != SelectedCharacterID)
				{
						ChangeCharacter(1);
				}
				
				
		}
		
		// Update is called once per frame
		void Update()
		{
				// The character id is used directly as the sprite id.
				mugShot.spriteId = SelectedCharacterID;
		}
		
		public void SelectCharacter (object i)
		{
				SelectedCharacterID = System.Convert.ToInt32(i);
			
				if (!tournamentMenu)
				{
						playerCharNames[PlayerIndex] = CharacterNames[SelectedCharacterID];
						// Player two's name is shown first, then player one's.
						HeaderText.text = playerCharNames[1].ToUpper() + " vs " + playerCharNames[0].ToUpper();
						HeaderText.Commit();
				}
								
									
				GameController.Players[PlayerIndex] = System.Convert.ToInt32(i);
			
				playerCharNames[PlayerIndex] = CharacterNames[SelectedCharacterID];
				
				
				NameView.text = playerCharNames[PlayerIndex];
				NameView.Commit();
						
				lockSymbol.renderer.enabled = !PlayerData.IsCharacterUnlocked(SelectedCharacterID);
				


		}

		public void ChangeCharacter (object i)
		{
				int index = System.Convert.ToInt32(i);

				SelectedCharacterID += index;

				// Wraps past either end: with five names, 4 + 1 becomes 0 and 0 - 1 becomes 4. Any
				// step beyond the range goes to the opposite end rather than wrapping by modulo.
				SelectedCharacterID = (SelectedCharacterID > CharacterNames.Length - 1) ? 0 : (SelectedCharacterID < 0 ? CharacterNames.Length - 1 : SelectedCharacterID);
			
				SelectCharacter(SelectedCharacterID);
		}
}
