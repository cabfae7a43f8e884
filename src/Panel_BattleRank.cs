/*
 * Shows a battle leaderboard panel. The local player's row starts at rank 0, and viewRank toggles
 * the list open or closed, asking Vars.gpgManager for the ranking until one has loaded.
 * rankingListLoaded reads the all-time global scores, builds one row per entry under the grid, and
 * copies the local player's rank into that player's own row. The isRankLoaded flag links the two
 * methods, so loading and row building stop once a non-empty list has arrived.
 */
using UnityEngine;
using System;

public class Panel_BattleRank : MonoBehaviour {

	public BattleRankList myList;
	public GameObject grid;
	public GameObject listPrefabs;
	public GameObject loader;

	public GameObject arrow;

	/// <summary>
	/// Looked up once in Start. If the manager has no record for the signed-in id, this stays null
	/// and the player's own row keeps an empty id and name.
	/// </summary>
	GooglePlayerTemplate playerMe;

	// Use this for initialization
	void Start () {
		playerMe = GooglePlayManager.instance.GetPlayerById(GooglePlayManager.instance.player.playerId);
		transform.localPosition = new Vector3 (0, 812, 0);
		
		setMyRank ();
	}
	
	void setMyRank(){
		
		string id = string.Empty;
		// The text "null" is passed to setRank whenever no icon image is available, both here and
		// for every leaderboard row.
		string iconUrl = "null";
		string name = string.Empty;


		if(playerMe != null){
			id = playerMe.playerId;
			name = playerMe.name;
			if(playerMe.hasIconImage){
				iconUrl = playerMe.iconImageUrl;
			}
		}
		
		myList.setRank (0, id, iconUrl, Vars.myCountry, name, Vars.multy_score);
	}
	
	// Update is called once per frame
	void Update () {
	}

	bool isView = false;
	bool isRankLoaded = false;
	void viewRank(){	
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED && Vars.gpgManager != null && isRankLoaded == false){
			Vars.gpgManager.LoadRanking();
		}
		
		if(isView == true){
			isView = false;	
			animation.Play("BattleRankHide");
			// The arrow sits at 180 degrees while the list is shown and returns to 0 when it is
			// hidden.
			arrow.transform.localEulerAngles = new Vector3 (
				0,
				0,
				0
				);
		} else {
			isView = true;	
			animation.Play("BattleRankShow");
			arrow.transform.localEulerAngles = new Vector3 (
				0,
				0,
				180
				);
		}	
	}
	
	void rankingListLoaded(){
		Debug.Log ("================================================================================================================================================================");
		Debug.Log ("rankingListLoaded");
		GPLeaderBoard board = GooglePlayManager.instance.GetLeaderBoard(Vars.leaderBoard_battle);
		GPBoardTimeSpan span = GPBoardTimeSpan.ALL_TIME;
		GPCollectionType collection = GPCollectionType.GLOBAL;
		
		var list = board.GetScoresList(span,collection);

		if(isRankLoaded == true){
			return;	
		} else {
			// Rows are built once scores have arrived; an empty list returns without touching the
			// loader, so the loader keeps showing.
			if(list.Count > 0){
				isRankLoaded = true;	
				loader.SetActive (false);
			} else {
				return;
			}
		}
		for(int i = 0; i < list.Count; i++){
			var scoreItem = list[i];
			if (scoreItem != null) {
				isRankLoaded = true;
				loader.SetActive (false);
				
				GooglePlayerTemplate player = GooglePlayManager.instance.GetPlayerById(scoreItem.playerId);
				// Each score packs two numbers in its decimal digits. The last five digits are
				// turned into binary, zero-padded to an even length and passed to
				// Vars.BinaryToString to get the country. The leading digits are the battle score:
				// 1234567890 gives a country value of 67890 and a battle score of 12345. The split
				// expects more than five digits.
				int packedScore = (int)scoreItem.score;
				
				int countryValue = int.Parse(packedScore.ToString().Substring(packedScore.ToString().Length - 5,5));
				string countryCode = Convert.ToString(countryValue, 2);
				if(countryCode.Length % 2 != 0){
					countryCode = "0" + countryCode;	
				}
				
				int battleScore = int.Parse(packedScore.ToString().Substring(0,packedScore.ToString().Length - 5));
				
				var country = Vars.BinaryToString(countryCode);
				
				var rank = scoreItem.rank;
				var id = scoreItem.playerId;
				var name = player != null ? player.name : string.Empty;

				string iconUrl = "null";
				
				if(player != null && player.hasIconImage){
					iconUrl = player.iconImageUrl;
				}
				GameObject row = Instantiate(listPrefabs,grid.transform.localPosition,Quaternion.identity) as GameObject;
				row.name = "BattleRanking_" + rank;
				row.transform.parent = grid.transform;
				row.transform.localScale = new Vector3 (1,1,1);
				row.GetComponent<BattleRankList>().setRank(rank, id, iconUrl, country, name, battleScore);

				if(playerMe != null && id == playerMe.playerId){
					// The player's own row takes the real rank but keeps the local country and
					// Vars.multy_score rather than the decoded values.
					myList.setRank (rank, id, iconUrl, Vars.myCountry, name, Vars.multy_score);	
				}
			}
		}

		grid.GetComponent<UIGrid>().repositionNow = true;	
		Debug.Log ("ScoreList count:" + list.Count);
		
		Debug.Log ("================================================================================================================================================================");
	}
}
